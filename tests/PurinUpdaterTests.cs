/*
 * Runs the Purin updater against a small archive and checks both its output and its form buttons.
 * Each test gets a fresh temporary working folder and a new UpdateStatusForm. Dispose undoes this
 * setup and deletes the folder. Load writes a text file of tab-separated node type, number and
 * path lines for BrawlFileLoader to read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BrawlLib.Modeling;
using BrawlLib.SSBB.ResourceNodes;
using PurinUpdater;
using Xunit;

public class PurinUpdaterTests : IDisposable
{
    private const string Folder = "FitPurinMotion/AnimationData[0]/AnmTexPat(NW4R)";
    private readonly string workingFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly string previousFolder = Directory.GetCurrentDirectory();

    public PurinUpdaterTests()
    {
        Directory.CreateDirectory(workingFolder);
        Directory.SetCurrentDirectory(workingFolder);
        // UpdateAnimations reports progress through this static form, so it has to exist before
        // any update runs.
        MainForm.updateStatusForm = new UpdateStatusForm();
    }

    public void Dispose()
    {
        MainForm.updateStatusForm.Dispose();
        Directory.SetCurrentDirectory(previousFolder);
        // Restoring the working folder first is what lets the temporary folder be deleted.
        Directory.Delete(workingFolder, true);
    }

    private BrawlFileLoader Load(params string[] lines)
    {
        string path = Path.Combine(workingFolder, "FitPurinMotionEtc.pac");
        // Each line ends with a newline, including the last one.
        File.WriteAllText(path, string.Join("\n", lines) + "\n");
        return new BrawlFileLoader(path);
    }

    [Fact]
    public void UpdatesTheFaceAnimations()
    {
        // AppealHiL has 40 frames, Wait1 has 0 and OldOnly has 7. The CHR0 node sits outside the
        // texture pattern folder.
        Load("ARC\t0\tFitPurinMotionEtc",
            "ARC\t0\tFitPurinMotion",
            "ARC\t0\tFitPurinMotion/AnimationData[0]",
            "ARC\t0\t" + Folder,
            "PAT0\t40\t" + Folder + "/AppealHiL",
            "PAT0\t0\t" + Folder + "/Wait1",
            "PAT0\t7\t" + Folder + "/OldOnly",
            "CHR0\t0\tFitPurinMotion/AnimationData[0]/AnmChr(NW4R)").UpdateAnimations();

        // Only the archive and the new one stay: no temp file is left.
        Assert.Equal(2, Directory.GetFiles(workingFolder).Length);
        // The bar ends full, with Value equal to Maximum.
        Assert.Equal(159, MainForm.updateStatusForm.progressbar.Maximum);
        Assert.Equal(159, MainForm.updateStatusForm.progressbar.Value);
        ResourceNode output = NodeFactory.FromFile(null, Path.Combine(workingFolder, "New FitPurinMotionEtc (Rename Me!).pac"), FileOptions.None);
        Assert.Equal(40, ((PAT0Node)output.FindChild(Folder + "/AppealHiL", false)).FrameCount);
        // Wait1 goes from 0 frames to 1, and Win3Wait is added with 1 frame. AppealHiL and OldOnly
        // keep their counts.
        Assert.Equal(1, ((PAT0Node)output.FindChild(Folder + "/Wait1", false)).FrameCount);
        Assert.Equal(1, ((PAT0Node)output.FindChild(Folder + "/Win3Wait", false)).FrameCount);
        Assert.Equal(7, ((PAT0Node)output.FindChild(Folder + "/OldOnly", false)).FrameCount);
        Assert.NotNull(output.FindChild("FitPurinMotion/AnimationData[0]/AnmChr(NW4R)", false));
    }

    private static string Click(MainForm form, string button, Func<Form, string> read)
    {
        // The button is found by name among the form's direct controls. Modal cancels whatever
        // window the click opens.
        return Modal.ReadAndCancel(() => ((Button)form.Controls.Find(button, false)[0]).PerformClick(), read);
    }

    [Fact]
    public void AnswersTheButtons()
    {
        var form = new MainForm();
        // Program is looked up by name in MainForm's assembly, and its static mainForm field is
        // set to this instance.
        typeof(MainForm).Assembly.GetType("PurinUpdater.Program").GetField("mainForm").SetValue(null, form);
        form.Show();
        Assert.Equal("InfoForm", Click(form, "InfoButton", f => f.GetType().Name));
        // Pressing Update with no file loaded shows a status window, and the main form stays open.
        Assert.Equal("Please Select a file!", Click(form, "UpdateButton", f => f.Controls.Find("StatusLabel", false)[0].Text));
        Assert.False(form.IsDisposed);

        // A failure during the update: the popup shows the message and the trace, and cancelling closes the program.
        typeof(MainForm).GetField("brawlFileLoader", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, Load("ARC\t0\tFitPurinMotionEtc"));
        // This loader's archive holds only its root node, so the update fails.
        string error = Click(form, "UpdateButton", f => ((ErrorPopupForm)f).OkButton.Enabled + " " + ((ErrorPopupForm)f).ErrorText.Text);
        // The popup's OK button is disabled, and its text starts with the exception message.
        Assert.StartsWith("False Object reference not set", error);
        Assert.Contains("BrawlFileLoader.UpdateAnimations", error);
        Assert.True(form.IsDisposed);
    }
}
