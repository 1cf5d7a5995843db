/*
 * Checks how Hitbox unpacks its parameter words, how it describes them as text, and what it draws.
 * Bones builds bones with known positions. Draw builds a hitbox on a chosen bone and returns the
 * drawing calls as text lines. It gets them by sending Console.Out to a buffer while the hitbox
 * draws with a GLContext.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrawlBoxBubbles;
using BrawlLib.OpenGL;
using BrawlLib.SSBB.ResourceNodes;
using Xunit;

// The tests share the console, the working folder and the forms.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HitboxTests
{
    // Bone 2, id 5; 12% at 45; 80 WBK / 100 growth; 3 shield damage / 0 base; size 2 at [1,0,-0.5];
    // 25% trip, 0.5x freeze frames, 1.5x SDI; flags: Body (2), Electric (3), aerial only, no clang.
    private static readonly int[] Packed = { 0x00020005, 12, 45, (80 << 16) | 100, 3 << 16, 120000, 60000, 0, -30000, 15000, 30000, 90000, (2 << 22) | 0x00020003 };

    [Fact]
    public void DescribesPackedParameters()
    {
        // Packed is read as 13 words. The high and low halves hold paired values, and lengths are
        // scaled by 60000, so 120000 is size 2 and 15000 is a 25% trip chance.
        var hitbox = new Hitbox(Packed);
        Assert.Equal("Hitbox 5: 12% damage (+3 on shield), angle of 45, 80/100 fixed knockback, attached to bone 2 (size 2 at [1,0,-0.5]), Body/Electric, only hits aerial targets, cannot clang, 1.5x SDI ability, 0.5x freeze frames, 25% trip chance", hitbox.ToString());
        Assert.Equal("Hitbox: bone 2, id 5, damage 12, angle 45, wbk 80, kg 100, sd 3, bk 0, size 120000, pos [60000,0,-30000], trip 15000, ff 30000, sdi 90000, flags " + Packed[12], hitbox.getDebugString());
        // The thirteen separate words must describe the hitbox exactly as the array form does.
        Assert.Equal(hitbox.ToString(), new Hitbox(Packed[0], Packed[1], Packed[2], Packed[3], Packed[4], Packed[5], Packed[6], Packed[7], Packed[8], Packed[9], Packed[10], Packed[11], Packed[12]).getPrintString());
    }

    [Fact]
    public void DescribesUnpackedAndDefaultValues()
    {
        // The flags give type 10 (Sword) at bit 22 and effect 5 (Flame) in the low bits. Bit
        // 0x08000000 lets the hitbox clang, and bit 0x00010000 limits it to grounded targets.
        var unpacked = new Hitbox(1, 3, 10, 361, 20, 90, 40, 0, 0x08010000 | (10 << 22) | 5, 60000, 0, 0, 0, 60000, 60000, 0);
        Assert.Equal("Hitbox 1: 10% damage, angle of 361, 20/90 (40 WBK), attached to bone 3 (size 1 at [0,0,0]), Sword/Flame, only hits grounded targets", unpacked.getPrintString());
        // With no arguments, the knockback still reads 100/0.
        Assert.Equal("Hitbox 0: 0% damage, angle of 0, 100/0 fixed knockback, attached to bone 0 (size 0 at [0,0,0]), Typeless/Normal, cannot clang", new Hitbox().ToString());
    }

    [Fact]
    public void SplitsPackedWordsAndFlagBits()
    {
        // A high half of 0xFFFF comes back as bone -1, so that half is read as signed. Bits 6 and
        // up hold the SFX (255) without spilling into the effect (24).
        var hitbox = new Hitbox(unchecked((int)0xFFFF0007), 0, 0, (1 << 16) | 2, (3 << 16) | 4, 0, 0, 0, 0, 0, 0, 0, 0x38000000 | (25 << 22) | (255 << 6) | 24);
        Assert.Equal(new[] { -1, 7, 1, 2, 3, 4 }, new[] { hitbox.getBone(), hitbox.getID(), hitbox.getWeightBasedKnockback(), hitbox.getKnockbackGrowth(), hitbox.getShieldDamage(), hitbox.getBaseKnockback() });
        Assert.Equal(new[] { 25, 255, 24 }, new[] { hitbox.getType(), hitbox.getSFX(), hitbox.getEffect() });
        Assert.True(hitbox.isDirect() && hitbox.isMystery2() && hitbox.canClang());
        Assert.False(hitbox.hitsAerial() || hitbox.hitsGrounded());
        Assert.Contains("Energy/Flinchless", hitbox.ToString());
    }

    private static List<MDL0BoneNode> Bones(params string[] names)
    {
        var bones = names.Select(n => new MDL0BoneNode(n)).ToList();
        for (int i = 0; i < bones.Count; i++)
            bones[i]._frameMatrix = Matrix.TransformMatrix(new Vector3(1), new Vector3(0), new Vector3(0, 10 * i, 0));
        return bones;
    }

    private static string[] Draw(int bone, int angle, int flags, DrawStyle style, List<MDL0BoneNode> bones)
    {
        // Shifting bone left by 16 puts it in the high half of the first word with id 0. The size
        // 60000 scales to one unit.
        var hitbox = new Hitbox(bone << 16, 10, angle, 100, 0, 60000, 0, 0, 0, 0, 60000, 60000, flags);
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // The output is restored in finally, so a failing draw can't leave later tests writing
        // into this buffer.
        Console.SetOut(output);
        try { hitbox.draw(bones, new GLContext(), new Vector3(0, 0, 50), style); }
        finally { Console.SetOut(console); }
        return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void DrawsOnTheLookedUpBone()
    {
        var bones = Bones("TopN", "HipN", "TransN");
        // In Plain style, bone 401 resolves to the same bone as index 1, HipN at height 10.
        string[] plain = Draw(401, 0, 0, DrawStyle.Plain, bones);
        Assert.Equal("glMultMatrix 1 0 0 0 0 1 0 0 0 0 1 0 0 10 0 1", plain[1]);
        Assert.Equal(plain, Draw(1, 0, 0, DrawStyle.Plain, bones));
        // The unit-size hitbox gets a faint white inverted cube slightly larger and a red cube
        // slightly smaller.
        Assert.Equal(new[] { "glColor 1 1 1 0.25", "DrawInvertedCube 0 0 0 1.025", "glColor 1 0 0 0.5", "DrawCube 0 0 0 0.975" }, plain.Skip(2).Take(4));
        // In Melee style, bone 0 lands on TransN at height 20.
        Assert.Equal("glMultMatrix 1 0 0 0 0 1 0 0 0 0 1 0 0 20 0 1", Draw(0, 0, 0, DrawStyle.Melee, bones)[1]);
        // With TransN missing, or with an index out of range (3 or -1), Melee draws nothing.
        Assert.Empty(Draw(0, 0, 0, DrawStyle.Melee, Bones("TopN", "HipN")));
        Assert.Empty(Draw(3, 0, 0, DrawStyle.Melee, bones));
        Assert.Empty(Draw(-1, 0, 0, DrawStyle.Melee, bones));
    }

    [Fact]
    public void DrawsBrawlColoursPointerAndRing()
    {
        var bones = Bones("TransN");
        // Body (255, 192, 64) and Electric (255, 255, 0), can clang, angle 45: a pointer and a solid ring.
        string[] solid = Draw(0, 45, 0x08000000 | (2 << 22) | 3, DrawStyle.Brawl, bones);
        // The Body colour divided by 255 gives 1, 0.7529 and 0.251.
        Assert.Contains("glColor 1 0.7529 0.251 0.5", solid);
        Assert.Contains("glColor 1 1 0 0.75", solid);
        // The 45° pointer takes 24 vertices, and the ring is 11 calls to a display list.
        Assert.Equal(24, solid.Count(l => l.StartsWith("glVertex")));
        Assert.Equal(11, solid.Count(l => l == "glCallList ring"));
        Assert.DoesNotContain("glBegin LineStrip", solid);
        // Angle 361 and no clang: the star and a dashed ring.
        string[] dashed = Draw(0, 361, 0, DrawStyle.Brawl, bones);
        // Angle 361 draws a 32-vertex star. The dashed ring has 11 circles of 16 dashes, each a
        // two-vertex line strip, so 32 + 352 = 384 vertices.
        Assert.Equal(32 + 11 * 16 * 2, dashed.Count(l => l.StartsWith("glVertex")));
        Assert.Equal(11 * 16, dashed.Count(l => l == "glBegin LineStrip"));
        Assert.DoesNotContain("glCallList ring", dashed);
        // The caller's matrix is left as it was.
        Assert.Equal(dashed.Count(l => l == "glPushMatrix"), dashed.Count(l => l == "glPopMatrix"));
    }
}
