/*
 * Loads a character .pac archive into a BrawlLib node tree, swaps a fixed list of texture-pattern
 * (PAT0) animations in its AnmTexPat(NW4R) folder for copies bundled as resources, and exports the
 * edited tree under a new name in the working directory. The constructor parses and renames the
 * archive. UpdateAnimations then calls loadPAT0 once per animation name while it advances a
 * progress bar on MainForm's shared status form, then exports and deletes the temp files. loadPAT0
 * writes each resource's bytes to a temp file, parses that file into a node, matches its frame
 * count to the animation it replaces, and swaps it into the tree. The two methods share the list
 * of temp-file paths, and those files have to outlive the export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BrawlLib.Modeling;
using BrawlLib.SSBB.ResourceNodes;

namespace PurinUpdater
{
    /// <summary>
    /// Holds one loaded .pac archive and the bookkeeping for its temp files. The expected sequence
    /// is construction, which parses the archive, followed by UpdateAnimations, which swaps the
    /// animations, writes the result out and cleans up. loadPAT0 is only reached through
    /// UpdateAnimations.
    /// </summary>
    public class BrawlFileLoader
    {
        /// <summary>
        /// Root of the node tree parsed from the archive given to the constructor. loadPAT0 edits
        /// it in place by removing and adding children under
        /// FitPurinMotion/AnimationData[0]/AnmTexPat(NW4R). UpdateAnimations exports the whole
        /// edited tree, so every change made through loadPAT0 ends up in the exported file.
        /// </summary>
        private ResourceNode outputPacFile;
        /// <summary>
        /// Each loadPAT0 call writes its animation to a scratch file of its own in the working
        /// directory, this path followed by the animation's name and ".pat0". The files are
        /// listed here and deleted at the end of UpdateAnimations.
        /// </summary>
        string tempfilepath = Directory.GetCurrentDirectory() + "\\temp.";
        /// <summary>
        /// Grows by one entry per loadPAT0 call, including for names whose animation was not in the
        /// archive before. A name loaded twice adds the same path twice. File.Delete does not throw
        /// for a path that no longer exists, so the second delete of such a path does nothing.
        /// </summary>
        List<string> tempfilepaths = new List<string>();

        /// <summary>
        /// Parses the archive with random access and renames the root node. The filename is echoed
        /// to the console first, so the path being opened is visible even if parsing then throws.
        /// </summary>
        public BrawlFileLoader(string filename)
        {
            Console.WriteLine(filename);
            outputPacFile = NodeFactory.FromFile(null, filename, FileOptions.RandomAccess);
            // The new name only changes the in-memory root, and the input file on disk keeps its
            // name. UpdateAnimations later builds the export path from this Name, so the result is
            // written to the working directory under this name rather than to the path that was
            // opened.
            outputPacFile.Name = "New FitPurinMotionEtc (Rename Me!).pac";
        }

        // Animation Features

        public void UpdateAnimations()
        {
            // The status form is a shared static on MainForm. Its OK button is hidden and disabled
            // for the whole run and only shown again after the export and temp-file cleanup. Until
            // the new archive has been written, the form offers no OK button to press.
            MainForm.updateStatusForm.setText("Updating...");
            MainForm.updateStatusForm.OKButton.Visible = false;
            MainForm.updateStatusForm.OKButton.Enabled = false;
            MainForm.updateStatusForm.progressbar.Update();
            // Maximum must equal the number of loadPAT0 calls below. There are 159, each followed
            // by a single increment, so from a starting Value of 0 the bar ends at exactly 159. If
            // a name is added without raising Maximum, the last increment sets Value above
            // Maximum, and a WinForms ProgressBar rejects that with ArgumentOutOfRangeException.
            MainForm.updateStatusForm.progressbar.Maximum = 159;

            // Each name below is both the resource key of a bundled PAT0 and the child name looked
            // up in the archive's AnmTexPat(NW4R) folder, so it has to match both. The calls do
            // not depend on each other. A failure in any of them throws out of this method before
            // the export, so no new output file is written and the temp files created so far stay
            // on disk.
            loadPAT0(ref outputPacFile, "AppealHiL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AppealHiR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AppealLw");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AppealSL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AppealSR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Attack11");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Attack12");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackAirB");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackAirF");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackAirHi");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackAirLw");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackAirN");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackDash");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackHi4");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackHi4Hold");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackHi4Start");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackLw4");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackLw4Hold");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackS4Hold");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackS4S");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "AttackS4Start");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CaptureDamageHi");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CaptureDamageLw");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CapturePulledHi");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CapturePulledLw");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CaptureWaitHi");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CaptureWaitLw");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Catch");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CatchAttack");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CatchCut");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CatchDash");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CatchTurn");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "CatchWait");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"CliffWait");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageAir1");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageAir2");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageAir3");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageElec");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageFace");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageFall");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageFlyHi");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageFlyLw");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageFlyN");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageFlyRoll");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageFlyTop");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageHi1");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageHi2");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageHi3");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageLw1");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageLw2");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageLw3");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageN1");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageN2");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DamageN3");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"Dash");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownBoundD");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownBoundU");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownDamageD");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownDamageD3");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownDamageU");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownDamageU3");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownEatD");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownEatU");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownSpotU");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownWaitD");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "DownWaitU");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "EntryL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "EntryR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"EscapeAir");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FallSpecial");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FallSpecialB");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FallSpecialF");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Final");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FinalAir");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FinalAirEndL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FinalAirEndR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FinalEndL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FinalEndR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FuraFura");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FuraFuraEnd");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FuraFuraStartD");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FuraFuraStartU");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FuraSleepEnd");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FuraSleepLoop");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "FuraSleepStart");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "GekikaraWait");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "GuardDamage");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "HeavyGet");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"ItemScopeAirFire");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "ItemScopeAirRapid");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"ItemScrew");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "ItemScrewFall");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"ItemShoot");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "ItemShootAir");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"ItemSmall");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"JumpAerialF");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"JumpAerialF2");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"JumpAerialF3");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"JumpAerialF4");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"JumpAerialF5");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "LandingAirB");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "LandingAirF");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "LandingAirHi");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "LandingAirLw");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "LandingAirN");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"LandingFallSpecial");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "LandingHeavy");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"Lose");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"MissFoot");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Ottotto");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "OttottoWait");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile,"Pass");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Passive");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "RunBrake");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Slip");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SlipAttack");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SlipDash");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SlipDown");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SlipWait");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialAirHiL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialAirHiR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialAirLwL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialAirLwR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialAirNHold");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialAirS");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialHiL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialHiR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialLwL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialLwR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialN");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialNHold");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialNStartL");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialNStartR");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SpecialS");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "StepAirPose");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "StepBack");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "StepFall");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "StepPose");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "StopCeil");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Swallowed");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SwimDrownOut");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "SwimUpDamage");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "ThrowB");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "ThrowF");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "ThrowHi");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "ThrowLw");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "TurnRun");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Wait1");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Wait2");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Wait3");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "WaitItem");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "WalkBrake");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "WallDamage");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Win1");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Win1Wait");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Win2");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Win2Wait");
            MainForm.updateStatusForm.progressbar.Value += 1;
            loadPAT0(ref outputPacFile, "Win3");
            MainForm.updateStatusForm.progressbar.Value += 1;
            // The 159th and last call. After the increment that follows it, Value equals Maximum.
            loadPAT0(ref outputPacFile, "Win3Wait");
            MainForm.updateStatusForm.progressbar.Value += 1;

            // The path combines the working directory with the Name assigned in the constructor.
            // Every run from the same directory therefore targets the same output path.
            outputPacFile.Export(Directory.GetCurrentDirectory() + "\\" + outputPacFile.Name);

            // The temp files are deleted only after the export, because the replacement nodes are
            // read from them on demand until then.
            foreach (string path in tempfilepaths)
                File.Delete(path);

            // Update repaints the bar so it shows its final value before the completion text
            // appears. The OK button is then shown and enabled again, the first point in the run
            // at which it can be used.
            MainForm.updateStatusForm.progressbar.Update();
            MainForm.updateStatusForm.setText("Update complete!");
            MainForm.updateStatusForm.OKButton.Visible = true;
            MainForm.updateStatusForm.OKButton.Enabled = true;
        }

        /// <summary>
        /// Replaces one texture-pattern animation, named by pat0name, with the bundled copy of the
        /// same name. The result is a new PAT0Node built from a temp file. It is given the old
        /// node's frame count when an old node existed, and it is placed in the AnmTexPat(NW4R)
        /// folder in place of that node. output is only read and changed through its children,
        /// never reassigned.
        /// </summary>
        private void loadPAT0(ref ResourceNode output,string pat0name)
        {
            // Read before anything is changed, so the original frame count survives the removal
            // further down. Because the cast is direct, a child at this path that is not a
            // PAT0Node throws InvalidCastException, while a missing child just leaves oldPat0
            // null.
            var oldPat0 = (PAT0Node)output.FindChild("FitPurinMotion/AnimationData[0]/AnmTexPat(NW4R)/" + pat0name, false);
            // Looks up the bundled animation whose resource name equals pat0name. A name with no
            // resource yields null, and File.WriteAllBytes then throws ArgumentNullException.
            // Every name listed in UpdateAnimations therefore needs a matching entry in
            // BrawlFileLoaderData.
            var pat0data = (byte[])BrawlFileLoaderData.ResourceManager.GetObject(pat0name);

            // The bundled bytes are written to a file because the node is created through
            // NodeFactory.FromFile. Each animation gets a temp file of its own, because the node
            // keeps reading from it and must not see the next animation's bytes.
            string pat0path = tempfilepath + pat0name + ".pat0";
            // For pat0name "Wait1" the path is the working directory followed by
            // "\temp.Wait1.pat0". It is recorded before the bytes are written, so the cleanup in
            // UpdateAnimations covers the file from the moment it exists.
            tempfilepaths.Add(pat0path);
            // File.WriteAllBytes creates the file, or overwrites one already at that path. A file
            // left behind by an interrupted earlier run is therefore replaced rather than appended
            // to.
            File.WriteAllBytes(pat0path, pat0data);
            using (var filestr = new FileStream(pat0path, FileMode.OpenOrCreate))
            {
                // The parsed node must be a PAT0Node for the direct cast to succeed. Bytes that
                // parse as another node type throw InvalidCastException here, before the archive
                // has been changed for this name.
                var replacement = (PAT0Node)NodeFactory.FromFile(null, pat0path, FileOptions.RandomAccess);

                // A missing old animation counts as 0 frames, which the test below treats as
                // having no target length. Worked example: old 40 frames and bundled 32 gives a
                // resize to 40. Old 40 and bundled 40 leaves the node alone. No old node gives 0,
                // so the bundled 32 frames are kept.
                int oldFrameCount = oldPat0 != null ? oldPat0.FrameCount : 0;
                int newFrameCount = replacement.FrameCount;
                // Both conditions are needed. Without the second one, a missing or zero-length old
                // animation would ask Resize for 0 frames.
                if (oldFrameCount != newFrameCount && oldFrameCount > 0)
                {
                    // Matching the old length keeps the exported animation as long as the one it
                    // replaces.
                    replacement.Resize(oldFrameCount);
                }

                // The existing entry is removed before the replacement is added, so the folder
                // never holds two animations with the same name. The path is looked up again here,
                // not reused from oldPat0, so the node removed is the one currently in the tree.
                if (output.FindChild("FitPurinMotion/AnimationData[0]/AnmTexPat(NW4R)/" + pat0name, false) != null)
                { output.FindChild("FitPurinMotion/AnimationData[0]/AnmTexPat(NW4R)/" + pat0name, false).Remove(); }
                // The folder lookup must succeed. If the archive has no
                // FitPurinMotion/AnimationData[0]/AnmTexPat(NW4R) folder, FindChild returns null
                // and this line throws NullReferenceException.
                output.FindChild("FitPurinMotion/AnimationData[0]/AnmTexPat(NW4R)", false).AddChild(replacement, true);

                filestr.Close();
            }
        }

    }
}
