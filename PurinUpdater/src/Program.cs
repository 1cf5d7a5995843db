using System;
using System.Windows.Forms;

namespace PurinUpdater
{
    static class Program
    {
        /// <summary>
        /// The main window, through which the other windows close the program.
        /// </summary>
        public static MainForm mainForm;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            mainForm = new MainForm();
            Application.Run(mainForm);
        }
    }
}
