/*
 * Describes one light, with defaults for a new source, a Clone that also clones its Position and
 * Direction points, and an equality comparer over its six properties.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
namespace PhotoTestTool2.Methods
{
    public class LightSource
    {
        public LightSource()
        {
                Type = LightSourceType.OMNI;
                Color = Color.White;
                Position = new(0.5F, 0.5f, 0.1f);
                // Each component is about -1/√3, giving a unit-length direction that points
                // equally along the three negative axes.
                Direction = new(-0.57735026F, -0.57735026F, -0.57735026F);
                Divergence = 30;
                Intensity = 50;
        }
        public LightSourceType Type { get; set; }
        public int Intensity { get; set; }
        public int Divergence { get; set; }
        public Color Color { get; set; }
        public Point3F Position { get; set; }
        public Point3F Direction { get; set; }
        public LightSource Clone()
        {
            var ret = (LightSource) MemberwiseClone();
            // Position and Direction get their Clone() results instead of keeping what
            // MemberwiseClone copied.
            ret.Position = Position.Clone();
            ret.Direction = Direction.Clone();
            return ret;
        }
    }
    public class LightSourceComparer : IEqualityComparer<LightSource>
    {
        public bool Equals(LightSource x, LightSource y)
        {
            // A null on either side, even on both, counts as unequal.
            if (x == null)
            {
                return false;
            }
            if (y == null)
            {
                return false;
            }
            // The same reference skips the property comparison.
            if (x == y)
            {
                return true;
            }
            if (x.Type == y.Type && x.Divergence == y.Divergence && x.Intensity == y.Intensity &&
                x.Direction == y.Direction && x.Color == y.Color && x.Position == y.Position)
            {
                return true;
            }
            return false;
        }
        public int GetHashCode([DisallowNull] LightSource obj)
        {
            // XORs the hashes of the same six properties that Equals compares.
            return obj.Type.GetHashCode() ^
                obj.Color.GetHashCode() ^
                obj.Position.GetHashCode() ^
                obj.Direction.GetHashCode() ^
                obj.Divergence.GetHashCode() ^
                obj.Intensity.GetHashCode();
        }
    }
}
