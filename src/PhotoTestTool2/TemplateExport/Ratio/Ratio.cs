/*
 * Value type holding either a positive aspect ratio or no value; the no-value case is the default
 * instance, exposed as Auto.
 */
using System;

namespace PhotoTestTool2.TemplateExport.Ratio
{
    public struct Ratio : IEquatable<Ratio>
    {
        /// <summary>
        /// Never assigned, so it is default(Ratio) with a null value, and it equals any other
        /// default Ratio.
        /// </summary>
        public static readonly Ratio Auto;

        private readonly double? ratio;

        public Ratio(double ratio)
        {
            // Zero and negative values throw here, so a stored value is never 0 or below.
            if (ratio <= 0)
                throw new ArgumentOutOfRangeException("ratio", "ratio should be positive");
            this.ratio = ratio;
        }

        public bool HasValue => ratio != null;

        public double Value
        {
            get
            {
                if (!HasValue)
                    throw new InvalidOperationException();
                return ratio.Value;
            }
        }

        /// <summary>
        /// Two values match only when their difference is below double.Epsilon, the smallest
        /// positive double, which in practice means exact equality.
        /// </summary>
        public bool DoubleEquals(Ratio other)
        {
            return (ratio == null && other.ratio == null) ||
                   (ratio != null && other.ratio != null && Math.Abs(ratio.Value - other.ratio.Value) < double.Epsilon);
        }

        /// <summary>
        /// Two Auto values are equal, and Auto never equals a Ratio that has a value.
        /// </summary>
        public bool Equals(Ratio other)
        {
            return Nullable.Equals(ratio, other.ratio);
        }

        public override bool Equals(object obj)
        {
            if (obj is Ratio)
            {
                var other = (Ratio) obj;
                return Equals(other);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ratio.GetHashCode();
        }


        public static bool operator ==(Ratio left, Ratio right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Ratio left, Ratio right)
        {
            return !left.Equals(right);
        }
    }
}
