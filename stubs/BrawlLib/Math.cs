// Stand-in for the outside library's vector and matrix math: only the members that the parts
// call, with the work handed to System.Numerics. Angles are in degrees unless a member says
// otherwise; rotations turn about X, then Y, then Z.
using System;
using System.Numerics;
using NVector3 = System.Numerics.Vector3;

namespace BrawlLib.OpenGL
{
    public struct Vector3
    {
        public float _x, _y, _z;

        public Vector3(float s) : this(s, s, s) { }

        public Vector3(float x, float y, float z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        internal Vector3(NVector3 v) : this(v.X, v.Y, v.Z) { }

        internal NVector3 ToNumerics() { return new NVector3(_x, _y, _z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.ToNumerics() + b.ToNumerics()); }

        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.ToNumerics() * f); }

        /// <summary>The X and Y rotation, in radians, that turns +Z from this point towards the target.</summary>
        public Vector3 LookatAngles(Vector3 target)
        {
            NVector3 d = target.ToNumerics() - ToNumerics();
            return new Vector3((float)Math.Atan2(-d.Y, Math.Sqrt(d.X * d.X + d.Z * d.Z)), (float)Math.Atan2(d.X, d.Z), 0);
        }
    }

    /// <summary>16 floats in order, for row vectors: 12, 13 and 14 hold the translation.</summary>
    public unsafe struct Matrix
    {
        private Matrix4x4 _m;

        private Matrix(Matrix4x4 m) { _m = m; }

        public float this[int index]
        {
            get { fixed (Matrix4x4* p = &_m) return ((float*)p)[index]; }
        }

        public static Matrix TransformMatrix(Vector3 scale, Vector3 rotate, Vector3 translate)
        {
            const float rad = (float)(Math.PI / 180);
            return new Matrix(Matrix4x4.CreateScale(scale.ToNumerics())
                * Matrix4x4.CreateRotationX(rotate._x * rad) * Matrix4x4.CreateRotationY(rotate._y * rad) * Matrix4x4.CreateRotationZ(rotate._z * rad)
                * Matrix4x4.CreateTranslation(translate.ToNumerics()));
        }

        public Vector3 GetPoint() { return new Vector3(_m.Translation); }

        public Matrix GetRotationMatrix()
        {
            Matrix4x4.Decompose(_m, out _, out Quaternion rotation, out _);
            return new Matrix(Matrix4x4.CreateFromQuaternion(rotation));
        }

        public Vector3 GetAngles()
        {
            Matrix4x4 r = GetRotationMatrix()._m;
            const double deg = 180 / Math.PI;
            double y = Math.Asin(Math.Max(-1, Math.Min(1, -r.M13)));
            if (Math.Abs(r.M13) > 0.9999f)
                return new Vector3((float)(Math.Atan2(-r.M32, r.M22) * deg), (float)(y * deg), 0);
            return new Vector3((float)(Math.Atan2(r.M23, r.M33) * deg), (float)(y * deg), (float)(Math.Atan2(r.M12, r.M11) * deg));
        }

        public Vector3 Multiply(Vector3 v) { return new Vector3(NVector3.Transform(v.ToNumerics(), _m)); }
    }
}
