using System;
using System.IO;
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
        MainForm.updateStatusForm = new UpdateStatusForm();
    }

    public void Dispose()
    {
        MainForm.updateStatusForm.Dispose();
        Directory.SetCurrentDirectory(previousFolder);
        Directory.Delete(workingFolder, true);
    }

    private BrawlFileLoader Load(params string[] lines)
    {
        string path = Path.Combine(workingFolder, "FitPurinMotionEtc.pac");
        File.WriteAllText(path, string.Join("\n", lines) + "\n");
        return new BrawlFileLoader(path);
    }

    [Fact]
    public void UpdatesTheFaceAnimations()
    {
        Load("ARC\t0\tFitPurinMotionEtc",
            "ARC\t0\tFitPurinMotion",
            "ARC\t0\tFitPurinMotion/AnimationData[0]",
            "ARC\t0\t" + Folder,
            "PAT0\t40\t" + Folder + "/AppealHiL",
            "PAT0\t0\t" + Folder + "/Wait1",
            "PAT0\t7\t" + Folder + "/OldOnly",
            "CHR0\t0\tFitPurinMotion/AnimationData[0]/AnmChr(NW4R)").UpdateAnimations();

        Assert.False(File.Exists(Path.Combine(workingFolder, "temp.pat0")));
        Assert.Equal(159, MainForm.updateStatusForm.progressbar.Maximum);
        Assert.Equal(159, MainForm.updateStatusForm.progressbar.Value);
        ResourceNode output = NodeFactory.FromFile(null, Path.Combine(workingFolder, "New FitPurinMotionEtc (Rename Me!).pac"), FileOptions.None);
        Assert.Equal(40, ((PAT0Node)output.FindChild(Folder + "/AppealHiL", false)).FrameCount);
        Assert.Equal(1, ((PAT0Node)output.FindChild(Folder + "/Wait1", false)).FrameCount);
        Assert.Equal(1, ((PAT0Node)output.FindChild(Folder + "/Win3Wait", false)).FrameCount);
        Assert.Equal(7, ((PAT0Node)output.FindChild(Folder + "/OldOnly", false)).FrameCount);
        Assert.NotNull(output.FindChild("FitPurinMotion/AnimationData[0]/AnmChr(NW4R)", false));
    }

    [Fact]
    public void FailsWithoutTheAnimationFolder()
    {
        BrawlFileLoader loader = Load("ARC\t0\tFitPurinMotionEtc", "ARC\t0\tFitPurinMotion");
        Assert.Throws<NullReferenceException>(() => loader.UpdateAnimations());
    }
}
