using System;
using System.Linq;
using System.Windows.Forms;

static class Modal
{
    // Runs what opens a modal window, reads that window, then cancels it; null when none opened.
    public static string ReadAndCancel(Action open, Func<Form, string> read)
    {
        string seen = null;
        using (var timer = new Timer { Interval = 50 })
        {
            timer.Tick += (sender, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (modal == null)
                    return;
                timer.Stop();
                seen = read(modal);
                modal.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            open();
        }
        return seen;
    }
}
