/*
 * An empty main window, titled with the builder program's TITLE constant.
 */
using System.Drawing;
using System.Windows.Forms;

namespace StandaloneBRSTMBuilder {
	public class Form1 : Form {
		public Form1() {
			Text = StandaloneBrstmBuilder.Program.TITLE;
			ClientSize = new Size(284, 62);
		}
	}
}
