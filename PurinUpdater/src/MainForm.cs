/*
 * Provides the main window where the user picks a .pac archive and runs an animation update on it.
 * Choosing a file through Browse creates a BrawlFileLoader for that path, which Update later uses.
 * Clicking Update before any file is chosen shows a prompt instead. During the update a non-modal
 * UpdateStatusForm is shown, and any exception is reported in an ErrorPopupForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PurinUpdater
{
    public class MainForm : Form
    {
        private OpenFileDialog openAnimationFile;
        private BrawlFileLoader brawlFileLoader;
        private InfoForm infoForm;
        /// <summary>
        /// Public and static so other code can reach the current status form; each Update click
        /// replaces it with a new instance.
        /// </summary>
        public static UpdateStatusForm updateStatusForm;
        private IContainer components;
        private Button InfoButton;
        private TextBox InputDirectory;
        private Label InputLabel;
        private Button BrowseButton;
        private Button UpdateButton;

        public MainForm()
        {
            InitializeComponent();
        }

        public void openError(Exception e)
        {
            var epf = new ErrorPopupForm();

            epf.ErrorText.Text = e.Message + "\n";
            epf.ErrorText.Text += (e.InnerException == null) ? "\n" : e.InnerException.Message + "\n";
            epf.ErrorText.Text += "\n";
            epf.ErrorText.Text += e.StackTrace;
            // With OK disabled, the check below decides whether a Cancel result closes the main
            // form.
            epf.OkButton.Enabled = false;

            epf.ShowDialog();

            if (epf.DialogResult == DialogResult.Cancel) {
                Program.mainForm.Close();
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
        }

        private void InfoButton_Click(object sender, EventArgs e)
        {
            infoForm = new InfoForm();
            infoForm.ShowDialog();
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            openAnimationFile = new OpenFileDialog();
            openAnimationFile.Filter = "PAC File Archive (*.pac) | *.pac";
            if (openAnimationFile.ShowDialog() == DialogResult.OK)
            {
                InputDirectory.Text = openAnimationFile.FileName;
                // Each confirmed pick replaces the previous loader, so Update always works on the
                // last chosen file.
                brawlFileLoader = new BrawlFileLoader(openAnimationFile.FileName);
            }
        }

        private void UpdateButton_Click(object sender, EventArgs e)
        {
            updateStatusForm = new UpdateStatusForm();
            // Stays null until Browse has completed with OK at least once.
            if (brawlFileLoader == null)
            {
                updateStatusForm.setText("Please Select a file!");
                updateStatusForm.progressbar.Visible = false;
                updateStatusForm.ShowDialog();
                return;
            }

            updateStatusForm.setText("Updating Animations...");
            updateStatusForm.progressbar.Visible = true;
            updateStatusForm.OKButton.Visible = false;
            updateStatusForm.OKButton.Enabled = false;

            // Show rather than ShowDialog, so execution continues into the update while the status
            // window stays open.
            updateStatusForm.Show();

            try
            {
                brawlFileLoader.UpdateAnimations();
            }
            catch (Exception exception)
            {
                this.openError(exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// InputDirectory is read-only, so its path text changes only through Browse.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            InfoButton = new Button();
            InputDirectory = new TextBox();
            InputLabel = new Label();
            BrowseButton = new Button();
            UpdateButton = new Button();
            SuspendLayout();
            //
            // InfoButton
            //
            InfoButton.AutoSize = true;
            InfoButton.Location = new Point(651, 73);
            InfoButton.Name = "InfoButton";
            InfoButton.Size = new Size(174, 27);
            InfoButton.TabIndex = 0;
            InfoButton.Text = "Info";
            InfoButton.UseVisualStyleBackColor = true;
            InfoButton.Click += new EventHandler(InfoButton_Click);
            //
            // InputDirectory
            //
            InputDirectory.Cursor = Cursors.IBeam;
            InputDirectory.Location = new Point(12, 45);
            InputDirectory.Name = "InputDirectory";
            InputDirectory.ReadOnly = true;
            InputDirectory.Size = new Size(881, 22);
            InputDirectory.TabIndex = 2;
            //
            // InputLabel
            //
            InputLabel.AutoSize = true;
            InputLabel.Location = new Point(12, 25);
            InputLabel.Name = "InputLabel";
            InputLabel.Size = new Size(308, 17);
            InputLabel.TabIndex = 3;
            InputLabel.Text = "Load the animation file you want to update here";
            InputLabel.TextAlign = ContentAlignment.TopCenter;
            //
            // BrowseButton
            //
            BrowseButton.Location = new Point(92, 73);
            BrowseButton.Name = "BrowseButton";
            BrowseButton.Size = new Size(154, 27);
            BrowseButton.TabIndex = 4;
            BrowseButton.Text = "Browse";
            BrowseButton.UseVisualStyleBackColor = true;
            BrowseButton.Click += new EventHandler(BrowseButton_Click);
            //
            // UpdateButton
            //
            UpdateButton.Location = new Point(385, 73);
            UpdateButton.Name = "UpdateButton";
            UpdateButton.Size = new Size(150, 27);
            UpdateButton.TabIndex = 5;
            UpdateButton.Text = "Update!";
            UpdateButton.TextAlign = ContentAlignment.BottomCenter;
            UpdateButton.UseVisualStyleBackColor = true;
            UpdateButton.Click += new EventHandler(UpdateButton_Click);
            //
            // MainForm
            //
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(905, 302);
            Controls.Add(UpdateButton);
            Controls.Add(BrowseButton);
            Controls.Add(InputLabel);
            Controls.Add(InputDirectory);
            Controls.Add(InfoButton);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "MainForm";
            Text = "Update Jigglypuff Animations Project Plus";
            Load += new EventHandler(MainForm_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
