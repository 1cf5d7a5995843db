/*
 * A fixed-size window with a single label explaining how to use the updater.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PurinUpdater
{
    public class InfoForm : Form
    {
        private Label InfoLabel;

        public InfoForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            InfoLabel = new Label();
            SuspendLayout();
            //
            // InfoLabel
            //
            InfoLabel.Location = new Point(12, 12);
            InfoLabel.Name = "InfoLabel";
            InfoLabel.Size = new Size(400, 100);
            InfoLabel.TabIndex = 0;
            InfoLabel.Text = "Replaces the face animations (texture patterns) in a Jigglypuff animation archive " +
                "with the updated ones bundled in this tool.\n\n" +
                "Pick the animation archive (.pac) with Browse, then press Update!. The result is written " +
                "to the working folder as \"New FitPurinMotionEtc (Rename Me!).pac\".";
            //
            // InfoForm
            //
            ClientSize = new Size(424, 124);
            Controls.Add(InfoLabel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InfoForm";
            Text = "Info";
            ResumeLayout(false);
        }
    }
}
