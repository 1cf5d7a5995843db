// Stand-ins for the outside library's two dialogs: plain windows with no progress bar or
// encoding options. BrstmConverterDialog encodes the whole song, looping from start to end.
using System.Audio;
using System.Drawing;
using System.IO;
using BrawlLib.IO;
using BrawlLib.Wii.Audio;

namespace System.Windows.Forms
{
    public class ProgressWindow : Form
    {
        /// <summary>
        /// owner and canCancel are ignored in this stub, whereas BrawlLib's progress window uses
        /// canCancel to offer cancelling.
        /// </summary>
        public ProgressWindow(IWin32Window owner, string title, string caption, bool canCancel)
        {
            Text = title;
            Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill });
        }
    }

    public class BrstmConverterDialog : Form
    {
        private readonly Label fileLabel = new Label { Location = new Point(12, 12), Size = new Size(260, 20) };

        public string AudioSource { get; set; }
        public FileMap AudioData { get; private set; }

        public BrstmConverterDialog()
        {
            Button okButton = new Button { Text = "OK", Location = new Point(116, 40) };
            Button cancelButton = new Button { Text = "Cancel", Location = new Point(197, 40), DialogResult = DialogResult.Cancel };
            okButton.Click += (sender, e) =>
            {
                using (IAudioStream source = WAV.FromFile(AudioSource))
                {
                    source.IsLooping = true;
                    source.LoopEndSample = source.Samples;
                    AudioData = RSTMConverter.Encode(source, null);
                }
                DialogResult = DialogResult.OK;
            };
            Text = "Brstm Converter";
            ClientSize = new Size(284, 75);
            Controls.AddRange(new Control[] { fileLabel, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        protected override void OnLoad(EventArgs e)
        {
            fileLabel.Text = Path.GetFileName(AudioSource);
            base.OnLoad(e);
        }
    }
}
