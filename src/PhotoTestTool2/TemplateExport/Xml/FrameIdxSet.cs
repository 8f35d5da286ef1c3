/*
 * Mutable set of frame indices backed by a BitArray that starts with 64 bits and grows when a
 * higher index is added; the add and remove methods return the same instance so calls can be
 * chained. ToString gives the empty string, a single index, one range "a-b", or a comma list of
 * every index when the set has gaps. Equals and GetHashCode look only at set bits, so two sets
 * with different capacities but the same members compare equal and hash alike.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    [Serializable]
    public class FrameIdxSet
    {
        /// <summary>
        /// Separator between indices in the list form produced by ToString.
        /// </summary>
        public const char RangesDelimeter = ',';
        
        /// <summary>
        /// Used by Clone; copying the BitArray makes the clone independent of the source.
        /// </summary>
        private FrameIdxSet(FrameIdxSet another)
        {
            bitArray = new BitArray(another.bitArray);
        }
        private readonly BitArray bitArray = new BitArray(64);

        public FrameIdxSet()
        {
        }
        
        public FrameIdxSet(int initialIdx)
        {
            Add(initialIdx);
        }
        
        public FrameIdxSet(int from, int count)
        {
            AddRange(from, count);
        }

        public FrameIdxSet Add(int frameIdx)
        {
            // Grows to exactly frameIdx + 1 bits, so Add(100) on a new set gives a length of 101;
            // a negative index makes Set throw.
            if (frameIdx >= bitArray.Length)
            {
                bitArray.Length = frameIdx + 1;
            }

            bitArray.Set(frameIdx, true);

            return this;
        }
        
        public FrameIdxSet Remove( int frameIdx )
        {
            // An index beyond the current length is already absent, so it is ignored instead of
            // growing the array.
            if ( frameIdx < bitArray.Length )
            {
                bitArray.Set( frameIdx, false );
            }

            return this;
        }

        public FrameIdxSet AddRange(int from, int count)
        {
            // Adding from the highest index down grows the array once, on the first call, to its
            // final size; a count of 0 or less adds nothing.
            for (var i = count - 1; i >= 0; i--)
            {
                Add(from + i);
            }

            return this;
        }
        
        public FrameIdxSet AddSet(FrameIdxSet anotherSet)
        {
            // This set is first grown to at least the other set's length, then the other set's
            // bits are ORed in.
            if (anotherSet.bitArray.Length > bitArray.Length)
            {
                bitArray.Length = anotherSet.bitArray.Length;
            }
            
            bitArray.Or(anotherSet.bitArray);
            return this;
        }

        public FrameIdxSet RemoveRange( int from, int count )
        {
            // Removing from the highest index down mirrors AddRange; a count of 0 or less removes
            // nothing.
            for (var i = count - 1; i >= 0; i--)
            {
                Remove(from + i);
            }

            return this;
        }

        public override string ToString()
        {
            // Finds the lowest member; with none, the result is the empty string.
            int firstIdx = -1;
            for (var i = 0; i < bitArray.Count; i++)
            {
                if (bitArray.Get(i))
                {
                    firstIdx = i;
                    break;
                }
            }

            if (firstIdx == -1)
            {
                return string.Empty;
            }

            int lastIdx = -1;
            // The first clear bit after that member ends the first run and is kept as an exclusive
            // end.
            for (var i = firstIdx + 1; i < bitArray.Count; i++)
            {
                if (!bitArray.Get(i))
                {
                    lastIdx = i;
                    break;
                }
            }

            // The run reaches the end of the array: bits 3 to 63 in a 64-bit array give "3-63",
            // and only bit 63 gives "63".
            if (lastIdx == -1)
            {
                lastIdx = bitArray.Count;
                return lastIdx - 1 == firstIdx
                    ? firstIdx.ToString(CultureInfo.InvariantCulture)
                    : string.Format(CultureInfo.InvariantCulture, "{0}-{1}", firstIdx, lastIdx - 1);
            }

            int secondFirstIdx = -1;
            // Looks for any member after the gap that ended the first run.
            for (var i = lastIdx + 1; i < bitArray.Count; i++)
            {
                if (bitArray.Get(i))
                {
                    secondFirstIdx = i;
                    break;
                }
            }

            // Any second run switches to listing every index separately, so {1,2,3,7} gives
            // "1,2,3,7" and never "1-3,7".
            if (secondFirstIdx != -1)
            {
                var list = new StringBuilder();
                list.Append(firstIdx.ToString(CultureInfo.InvariantCulture));
                
                for (var i = firstIdx + 1; i < bitArray.Count; i++)
                {
                    if (bitArray.Get(i))
                    {
                        list.Append(RangesDelimeter);
                        list.Append(i.ToString(CultureInfo.InvariantCulture));
                    }
                }

                return list.ToString();
            }

            // A single run ending before the array does: {4,5,6} gives firstIdx 4 and lastIdx 7,
            // hence "4-6", while {4} gives "4".
            return lastIdx - 1 == firstIdx
                ? firstIdx.ToString(CultureInfo.InvariantCulture)
                : string.Format(CultureInfo.InvariantCulture, "{0}-{1}", firstIdx, lastIdx - 1);
        }
        
        public override int GetHashCode()
        {
            // Only the indices of set bits enter the hash, so capacity has no effect, which keeps
            // it consistent with Equals.
            var hash = 17;
            for (var i = 0; i < bitArray.Length; i++)
            {
                if (bitArray.Get(i))
                {
                    hash = unchecked(hash * 31 + i);
                }
            }

            return hash;  //consider it as okay for a mutable structure
        }
        
        public override bool Equals( object obj )
        {
            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a FrameIdxSet.
            return obj != null && obj.GetType() == GetType() && 
                   SameBits(((FrameIdxSet)obj).bitArray, bitArray);
        }

        private static bool SameBits(BitArray a, BitArray b)
        {
            // Bits past the end of the shorter array count as clear, so a 64-bit and a 101-bit
            // array holding the same members match.
            var length = Math.Max(a.Length, b.Length);
            for (var i = 0; i < length; i++)
            {
                if ((i < a.Length && a.Get(i)) != (i < b.Length && b.Get(i)))
                {
                    return false;
                }
            }

            return true;
        }

        public FrameIdxSet Clone()
        {
            // Returns an independent copy whose later changes do not affect this set.
            return new FrameIdxSet(this);
        }
    }
}
