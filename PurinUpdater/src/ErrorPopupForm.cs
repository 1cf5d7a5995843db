/*
 * A fixed-size error dialog whose public text box holds the message. OK or Enter answers OK, and
 * Cancel or Escape answers Cancel.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PurinUpdater
{
    public class ErrorPopupForm : Form
    {
        public TextBox ErrorText;
        public Button OkButton;
        private Button ErrorCancelButton;

        public ErrorPopupForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ErrorText = new TextBox();
            OkButton = new Button();
            ErrorCancelButton = new Button();
            SuspendLayout();
            //
            // ErrorText
            //
            ErrorText.Location = new Point(12, 12);
            ErrorText.Multiline = true;
            ErrorText.Name = "ErrorText";
            ErrorText.ReadOnly = true;
            ErrorText.ScrollBars = ScrollBars.Both;
            ErrorText.Size = new Size(560, 250);
            ErrorText.TabIndex = 0;
            //
            // OkButton
            //
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Location = new Point(416, 270);
            OkButton.Name = "OkButton";
            OkButton.Size = new Size(75, 23);
            OkButton.TabIndex = 1;
            OkButton.Text = "OK";
            OkButton.UseVisualStyleBackColor = true;
            //
            // ErrorCancelButton
            //
            ErrorCancelButton.DialogResult = DialogResult.Cancel;
            ErrorCancelButton.Location = new Point(497, 270);
            ErrorCancelButton.Name = "ErrorCancelButton";
            ErrorCancelButton.Size = new Size(75, 23);
            ErrorCancelButton.TabIndex = 2;
            ErrorCancelButton.Text = "Cancel";
            ErrorCancelButton.UseVisualStyleBackColor = true;
            //
            // ErrorPopupForm
            //
            AcceptButton = OkButton;
            CancelButton = ErrorCancelButton;
            ClientSize = new Size(584, 305);
            Controls.Add(ErrorText);
            Controls.Add(OkButton);
            Controls.Add(ErrorCancelButton);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ErrorPopupForm";
            Text = "Error";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
