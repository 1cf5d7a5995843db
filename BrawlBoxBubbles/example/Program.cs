using System;
using System.Collections.Generic;
using BrawlLib.OpenGL;
using BrawlLib.SSBB.ResourceNodes;

namespace BrawlBoxBubbles.Example
{
    /// <summary>
    /// Does a model viewer's part: builds a few bones, describes some hitboxes and draws each in
    /// every style through the renderer stand-in, which prints the calls it receives.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            List<MDL0BoneNode> bones = new List<MDL0BoneNode>();
            foreach (string name in new[] { "TopN", "TransN", "HipN", "HeadN" })
                bones.Add(new MDL0BoneNode(name));
            bones[0]._frameMatrix = Matrix.TransformMatrix(new Vector3(1), new Vector3(0), new Vector3(0));
            bones[1]._frameMatrix = Matrix.TransformMatrix(new Vector3(1), new Vector3(0), new Vector3(0, 1, 0));
            bones[2]._frameMatrix = Matrix.TransformMatrix(new Vector3(1), new Vector3(0, 90, 0), new Vector3(0, 8, 0));
            bones[3]._frameMatrix = Matrix.TransformMatrix(new Vector3(2), new Vector3(0), new Vector3(0, 14, 1));
            bones[1].AddChild(bones[3], false);
            bones[3]._scale = new Vector3(2);

            List<Hitbox> hitboxes = new List<Hitbox>
            {
                // Bone 0 and id 0, 12% at angle 361, 100 growth and 20 base knockback, size 3.5
                // at [0,2,4], a punch that can clang.
                new Hitbox(new[] { 0x00000000, 12, 361, 100, 20, 210000, 0, 120000, 240000, 0, 60000, 60000, 0x08030000 | (4 << 22) }),
                // Bone 403 and id 1, 9% at 45 with 80/100 fixed knockback, electric, cannot clang.
                new Hitbox(0x01930001, 9, 45, (80 << 16) | 100, 0, 120000, 60000, 0, 0, 15000, 30000, 90000, 0x00030003 | (2 << 22)),
                // The unpacked form: id 2 on bone 2, aerial only, with shield damage.
                new Hitbox(2, 2, 15, 80, 30, 90, 0, 5, 0x08020005 | (10 << 22), 180000, 0, 60000, 0, 60000, 60000, 0)
            };

            Vector3 camera = new Vector3(0, 10, 50);
            foreach (Hitbox hitbox in hitboxes)
            {
                Console.WriteLine(hitbox);
                Console.WriteLine(hitbox.getDebugString());
                foreach (DrawStyle style in Enum.GetValues(typeof(DrawStyle)))
                {
                    Console.WriteLine("-- " + style);
                    hitbox.draw(bones, new GLContext(), camera, style);
                }
            }
        }
    }
}
