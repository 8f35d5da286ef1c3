/*
 * Computes blocked intervals around slider locations and moves a position out of them.
 * CalculateBlockedArea turns a sequence of locations into merged ranges.
 * FindClosestUnblockedLocation takes that list and a requested position. It clamps the position to
 * 0..maxValue and, if the position falls inside a range, returns one of that range's bounds.
 * MoveDirection picks which bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ControlLibrary.Slider
{
    public class Commons
    {
        /// <summary>
        /// A closed interval on the slider axis. Nothing keeps Begin at or below End;
        /// CalculateBlockedArea produces that order only when its input is ascending.
        /// </summary>
        public class Range
        {
            public float Begin;
            public float End;
        }

        /// <summary>
        /// Для каждой точки location вычисляет интервал [location - distance, location + distance].
        /// Склеивает перекрывающиеся интервалы.
        /// </summary>
        public static List<Range> CalculateBlockedArea(IEnumerable<float> locations, float distance)
        {
            var blockedArea = new List<Range>();

            Range current = null;

            foreach (var location in locations)
            {
                var begin = location - distance;
                var end = location + distance;

                // A new range starts when the previous End is not past this begin, so intervals
                // that only touch stay separate. With distance 2, locations 10 and 14 give [8,12]
                // and [12,16], not one range.
                if (current == null || current.End - begin < float.Epsilon)
                {
                    current = new Range() { Begin = begin, End = end };
                    blockedArea.Add(current);
                }
                else
                {
                    current.End = end;
                }
            }

            return blockedArea;
        }

        /// <summary>
        /// Nearest and Rigth share the values of None and Right, so either name passes the equality
        /// checks in FindClosestUnblockedLocation.
        /// </summary>
        public enum MoveDirection
        {
            Left,
            Right,
            None,
            // other names used by callers
            Nearest = None,
            Rigth = Right,
        }

        /// <summary>
        /// Если заданная позиция попала в заблокированный интервал, 
        /// то в зависимости от направления движения
        /// вернём либо ближайшую левую, либо ближайшую правую границу.
        /// </summary>
        public static float FindClosestUnblockedLocation(List<Range> blockedArea, float location, float maxValue, MoveDirection moveDirection = MoveDirection.None)
        {
            // The position is clamped to 0..maxValue before the lookup. For example, -5 becomes 0.
            location = Math.Min(location, maxValue);
            location = Math.Max(location, 0);

            // The comparisons are strict, so a position exactly on a Begin or End counts as
            // unblocked and is returned unchanged.
            var range = blockedArea.FirstOrDefault(x => location > x.Begin && location < x.End);
            if (range == null)
                return location;

            var beginIsOk = range.Begin >= 0;
            var endIsOk = range.End <= maxValue;

            // None chooses the nearer bound, and a tie goes to End. Example with range [8,15]:
            // location 10 gives 2 < 5, so Begin is taken. Location 12 gives 4 > 3, so End is
            // taken.
            var takeBegin =  (moveDirection == MoveDirection.Left) || 
                            (moveDirection == MoveDirection.None && Math.Abs(location - range.Begin) < Math.Abs(location - range.End));

            // If End lies beyond maxValue, Begin is returned whatever the direction. With range
            // [8,15] and maxValue 14, location 12 returns 8.
            if (beginIsOk && takeBegin || !endIsOk)
                return range.Begin;

            return range.End;
        }
    }
}
