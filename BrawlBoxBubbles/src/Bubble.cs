using System;
using System.Collections.Generic;
using BrawlLib.SSBB.ResourceNodes;
using BrawlLib.OpenGL;

namespace BrawlBoxBubbles
{
    /// <summary>
    /// A collision bubble on a bone. Size and position are kept as the raw event values, in
    /// which 60000 stands for 1.0.
    /// </summary>
    public abstract class Bubble
    {
        protected int size;
        protected int xpos;
        protected int ypos;
        protected int zpos;

        public Bubble(Int32 s, Int32 x, Int32 y, Int32 z)
        {
            size = s;
            xpos = x;
            ypos = y;
            zpos = z;
        }

        public Int32 getSize()
        {
            return size;
        }

        public Int32 getXPos()
        {
            return xpos;
        }

        public Int32 getYPos()
        {
            return ypos;
        }

        public Int32 getZPos()
        {
            return zpos;
        }

        public static Single intToScalar(Int32 i)
        {
            return i / 60000.0f;
        }

        public abstract string getPrintString();

        public abstract void draw(List<MDL0BoneNode> bl, GLContext c, Vector3 cam, DrawStyle style);
    }
}
