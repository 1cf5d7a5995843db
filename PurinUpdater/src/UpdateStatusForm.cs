/*
 * A fixed-size dialog that reports update progress. Callers change its message through setText and
 * drive the public progressbar directly. Its OK button closes Program.mainForm as well as itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PurinUpdater
{
    public class UpdateStatusForm : Form
    {
        private Label StatusLabel;
        /// <summary>
        /// Public so callers can move it themselves; with Step set to 1, each PerformStep call
        /// advances it by one.
        /// </summary>
        public System.Windows.Forms.ProgressBar progressbar;
        public Button OKButton;

        public UpdateStatusForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateStatusForm));
            StatusLabel = new Label();
            OKButton = new Button();
            progressbar = new System.Windows.Forms.ProgressBar();
            SuspendLayout();
            //
            // StatusLabel
            //
            StatusLabel.Anchor = AnchorStyles.None;
            StatusLabel.AutoSize = true;
            StatusLabel.Location = new Point(73, 19);
            StatusLabel.Name = "StatusLabel";
            StatusLabel.Size = new Size(86, 17);
            StatusLabel.TabIndex = 0;
            StatusLabel.Text = "Updating...";
            StatusLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // OKButton
            //
            OKButton.Location = new Point(76, 86);
            OKButton.Name = "OKButton";
            OKButton.Size = new Size(75, 23);
            OKButton.TabIndex = 1;
            OKButton.Text = "OK";
            OKButton.UseVisualStyleBackColor = true;
            OKButton.Click += new EventHandler(OKButton_Click);
            //
            // progressbar
            //
            progressbar.Location = new Point(12, 57);
            progressbar.Name = "progressbar";
            progressbar.Size = new Size(200, 23);
            progressbar.Step = 1;
            progressbar.Style = ProgressBarStyle.Continuous;
            progressbar.TabIndex = 2;
            progressbar.Click += new EventHandler(progressBar1_Click);
            //
            // UpdateStatusForm
            //
            ClientSize = new Size(224, 121);
            Controls.Add(progressbar);
            Controls.Add(OKButton);
            Controls.Add(StatusLabel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UpdateStatusForm";
            Text = "Update Status";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Lays the form out again after the text changes, since the AutoSize label resizes to fit
        /// the new message.
        /// </summary>
        public void setText(string text) {
            StatusLabel.Text = text;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// OK closes the main window as well as this one, so confirming a status message ends the
        /// application.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            Program.mainForm.Close();
            Close();
        }

        private void progressBar1_Click(object sender, EventArgs e)
        {

        }
    }
}
