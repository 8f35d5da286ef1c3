/*
 * Holds an ordered list of slider locations, copied in by each constructor and exposed only as a
 * read-only wrapper. Equality compares the lists element by element with a near-zero tolerance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ControlLibrary.Slider
{
    public class SliderState
    {
        private readonly List<float> locations = new List<float>();

        public ReadOnlyCollection<float> Locations
        {
            get { return this.locations.AsReadOnly(); }
        }

        public SliderState()
        {
        }

        /// <summary>
        /// The values are copied into this instance's own list, so later changes to the source list
        /// do not reach this state.
        /// </summary>
        public SliderState(SliderState copying)
        {
            this.locations.AddRange(copying.locations);
        }

        public SliderState(IEnumerable<float> values)
        {
            this.locations.AddRange(values);
        }

        /// <summary>
        /// This value sits at the very bottom of the float range. For ordinary values, two
        /// locations must therefore be equal to compare equal.
        /// </summary>
        private const float floatCompareDelta = 3e-45f;

        public bool Equals(SliderState other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Lists of different lengths are never equal. Order matters, so [1, 2] and [2, 1]
            // differ.
            if (other.Locations.Count != this.Locations.Count)
                return false;
            for (var i = 0; i < this.Locations.Count; i++)
            {
                if (Math.Abs(other.Locations[i] - this.Locations[i]) > floatCompareDelta)
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as SliderState);
        }

        /// <summary>
        /// Each element's hash is multiplied by a growing weight, 17, 37, 57 and so on, so the
        /// result depends on order. For example, [1, 2] gives hash(1)*17 + hash(2)*37. An empty
        /// state hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            var mul = 17;
            var result = 0;
            foreach (var location in this.Locations)
            {
                result += location.GetHashCode() * mul;
                mul += 20;
            }
            return result;
        }
    }
}
