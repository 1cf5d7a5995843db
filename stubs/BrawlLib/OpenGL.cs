// Stand-in for the outside library's renderer: no drawing is done. GLContext and its display
// lists print each call they receive to the console, one line each, so a host or a test can
// read what would have been drawn.
using System;
using System.Globalization;

namespace BrawlLib.OpenGL
{
    public enum GLPrimitiveType
    {
        LineStrip = 3,
        Quads = 7
    }

    public class GLDisplayList
    {
        private readonly string name;

        public GLDisplayList(string name) { this.name = name; }

        public void Call() { Console.WriteLine("glCallList " + name); }
    }

    public unsafe class GLContext
    {
        private static string Format(params double[] values)
        {
            return string.Join(" ", Array.ConvertAll(values, v => v.ToString("0.####", CultureInfo.InvariantCulture)));
        }

        public void glPushMatrix() { Console.WriteLine("glPushMatrix"); }

        public void glPopMatrix() { Console.WriteLine("glPopMatrix"); }

        public void glMultMatrix(float* m)
        {
            double[] values = new double[16];
            for (int i = 0; i < 16; i++)
                values[i] = m[i];
            Console.WriteLine("glMultMatrix " + Format(values));
        }

        public void glColor(float r, float g, float b, float a) { Console.WriteLine("glColor " + Format(r, g, b, a)); }

        public void glBegin(GLPrimitiveType mode) { Console.WriteLine("glBegin " + mode); }

        public void glVertex(double x, double y, double z) { Console.WriteLine("glVertex " + Format(x, y, z)); }

        public void glEnd() { Console.WriteLine("glEnd"); }

        public void DrawCube(Vector3 center, float radius) { Console.WriteLine("DrawCube " + Format(center._x, center._y, center._z, radius)); }

        public void DrawInvertedCube(Vector3 center, float radius) { Console.WriteLine("DrawInvertedCube " + Format(center._x, center._y, center._z, radius)); }

        public GLDisplayList GetSphereList() { return new GLDisplayList("sphere"); }

        public GLDisplayList GetRingList() { return new GLDisplayList("ring"); }
    }
}
