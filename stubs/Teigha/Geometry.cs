// Stand-in for the Teigha CAD engine: Teigha.Geometry (points, vectors, 4x4 affine matrices;
// only the members this project calls).
using System;
using System.Collections.ObjectModel;

namespace Teigha.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }

        public override string ToString()
        {
            return "(" + X + "," + Y + ")";
        }
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public Point3d TransformBy(Matrix3d m)
        {
            return new Point3d(
                m[0, 0] * X + m[0, 1] * Y + m[0, 2] * Z + m[0, 3],
                m[1, 0] * X + m[1, 1] * Y + m[1, 2] * Z + m[1, 3],
                m[2, 0] * X + m[2, 1] * Y + m[2, 2] * Z + m[2, 3]);
        }

        public override string ToString()
        {
            return "(" + X + "," + Y + "," + Z + ")";
        }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        /// <summary>Applies the linear part only: a vector has no position.</summary>
        public Vector3d TransformBy(Matrix3d m)
        {
            return new Vector3d(
                m[0, 0] * X + m[0, 1] * Y + m[0, 2] * Z,
                m[1, 0] * X + m[1, 1] * Y + m[1, 2] * Z,
                m[2, 0] * X + m[2, 1] * Y + m[2, 2] * Z);
        }

        public override string ToString()
        {
            return "(" + X + "," + Y + "," + Z + ")";
        }
    }

    /// <summary>A 4x4 matrix, row-major, acting on column vectors; default is the identity.</summary>
    public struct Matrix3d
    {
        readonly double[] m;

        internal Matrix3d(double[] values)
        {
            m = values;
        }

        public static Matrix3d Identity
        {
            get { return new Matrix3d(null); }
        }

        internal double this[int row, int col]
        {
            get { return m == null ? (row == col ? 1.0 : 0.0) : m[row * 4 + col]; }
        }

        /// <summary>x' = sx * x + tx, y' = sy * y + ty, z' = sz * z + tz.</summary>
        internal static Matrix3d ScaleMove(double sx, double sy, double sz, double tx, double ty, double tz)
        {
            return new Matrix3d(new double[] { sx, 0, 0, tx, 0, sy, 0, ty, 0, 0, sz, tz, 0, 0, 0, 1 });
        }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            double[] r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++)
                        sum += a[i, k] * b[k, j];
                    r[i * 4 + j] = sum;
                }
            return new Matrix3d(r);
        }

        /// <summary>Gauss-Jordan inverse; a singular matrix throws.</summary>
        public Matrix3d Inverse()
        {
            double[,] a = new double[4, 8];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                    a[i, j] = this[i, j];
                a[i, 4 + i] = 1;
            }
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++)
                    if (Math.Abs(a[r, c]) > Math.Abs(a[p, c]))
                        p = r;
                if (Math.Abs(a[p, c]) < 1e-300)
                    throw new Teigha.Runtime.Exception("eNotInvertible");
                for (int j = 0; j < 8; j++)
                {
                    double t = a[c, j];
                    a[c, j] = a[p, j];
                    a[p, j] = t;
                }
                double d = a[c, c];
                for (int j = 0; j < 8; j++)
                    a[c, j] /= d;
                for (int r = 0; r < 4; r++)
                {
                    if (r == c || a[r, c] == 0)
                        continue;
                    double f = a[r, c];
                    for (int j = 0; j < 8; j++)
                        a[r, j] -= f * a[c, j];
                }
            }
            double[] res = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    res[i * 4 + j] = a[i, 4 + j];
            return new Matrix3d(res);
        }
    }

    public class Point3dCollection : Collection<Point3d>
    {
        public Point3dCollection()
        {
        }
    }
}
