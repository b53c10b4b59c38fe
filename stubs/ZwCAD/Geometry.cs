// Stand-in of ZWCAD's geometry types, written from what the plug-in calls: not ZWCAD itself.
using System;

namespace ZwSoft.ZwCAD.Geometry
{
    public struct Point2d
    {
        public double X { get; }
        public double Y { get; }

        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double GetDistanceTo(Point2d p)
        {
            return Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y));
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"{X},{Y}");
        }
    }

    public struct Point3d
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Point3d Origin => new Point3d(0, 0, 0);

        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point3d TransformBy(Matrix3d m)
        {
            return m.Apply(X, Y, Z, 1);
        }

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        /// <summary>
        /// Compares coordinates exactly, while ZWCAD's operator applies its global tolerance, so
        /// points that differ only by rounding are unequal here.
        /// </summary>
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public override bool Equals(object o) => o is Point3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
    }

    public struct Vector3d
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Vector3d ZAxis => new Vector3d(0, 0, 1);

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3d TransformBy(Matrix3d m)
        {
            Point3d p = m.Apply(X, Y, Z, 0);
            return new Vector3d(p.X, p.Y, p.Z);
        }

        internal double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>
        /// Exact as well, unlike ZWCAD's tolerance-based comparison of vectors.
        /// </summary>
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public override bool Equals(object o) => o is Vector3d v && v == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
    }

    public struct Scale3d
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public Scale3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public struct Matrix3d
    {
        double[] _m;

        Matrix3d(double[] m)
        {
            _m = m;
        }

        double[] M => _m ?? new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

        public static Matrix3d Displacement(Vector3d v)
        {
            return new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });
        }

        /// <summary>rotation by angle about axis through center (Rodrigues)</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            double l = axis.Length, x = axis.X / l, y = axis.Y / l, z = axis.Z / l;
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            Matrix3d r = new Matrix3d(new double[] {
                t * x * x + c, t * x * y - s * z, t * x * z + s * y, 0,
                t * x * y + s * z, t * y * y + c, t * y * z - s * x, 0,
                t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0,
                0, 0, 0, 1 });
            Vector3d toCenter = center - Point3d.Origin;
            return Displacement(toCenter) * r * Displacement(new Vector3d(-toCenter.X, -toCenter.Y, -toCenter.Z));
        }

        internal static Matrix3d Scaling(Scale3d s)
        {
            return new Matrix3d(new double[] { s.X, 0, 0, 0, 0, s.Y, 0, 0, 0, 0, s.Z, 0, 0, 0, 0, 1 });
        }

        /// <summary>angle by which the matrix turns the X axis in the XY plane</summary>
        internal double RotationAngle => Math.Atan2(M[4], M[0]);

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            double[] r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += a.M[i * 4 + k] * b.M[k * 4 + j];
            return new Matrix3d(r);
        }

        /// <summary>w is 1 for a point, 0 for a vector</summary>
        internal Point3d Apply(double x, double y, double z, double w)
        {
            double[] m = M;
            return new Point3d(
                m[0] * x + m[1] * y + m[2] * z + m[3] * w,
                m[4] * x + m[5] * y + m[6] * z + m[7] * w,
                m[8] * x + m[9] * y + m[10] * z + m[11] * w);
        }
    }

    public class Point3dCollection : System.Collections.Generic.List<Point3d>
    {
    }
}
