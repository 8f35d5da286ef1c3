/*
 * A mutable three-component float vector with value equality over X, Y and Z and in-place
 * normalisation.
 */
using System;

namespace PhotoTestTool2.Methods
{
    public class Point3F
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public Point3F()
        {
        }
        public Point3F(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public Point3F Clone()
        {
            // A shallow copy is enough because the class holds only three float values.
            return (Point3F)this.MemberwiseClone();
        }

        /// <summary>
        /// Divides each component by the Euclidean length. For example, (3, 0, 4) has length 5 and
        /// becomes (0.6, 0, 0.8). A zero vector divides 0 by 0 and yields NaN in every component.
        /// </summary>
        public void Normalize()
        {
            var norm = (float)Math.Sqrt(X * X + Y * Y + Z * Z);
            X /= norm;
            Y /= norm;
            Z /= norm;
        }

        public bool Equals(Point3F another)
        {
            if (another is null)
                return false;
            if (ReferenceEquals(this, another))
                return true;
            // Components are compared exactly, so values that differ by any rounding are unequal.
            if (this.X == another.X && this.Y == another.Y && this.Z == another.Z)
                return true;
            return false;
        }
        public override bool Equals(object obj)
        {
            return (obj is Point3F) && this.Equals(obj as Point3F);
        }

        public override int GetHashCode()
        {
            // XOR of the component hashes gives equal points equal hashes, but permutations such
            // as (1, 2, 3) and (3, 2, 1) collide.
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }

        public static bool operator ==(Point3F one, Point3F another)
        {
            // Two null operands are equal, and a null left side equals only null.
            if (one is null)
                return another is null;
            return one.Equals(another);
        }
        public static bool operator !=(Point3F one, Point3F another)
        {
            return !(one == another);
        }
    }
}
