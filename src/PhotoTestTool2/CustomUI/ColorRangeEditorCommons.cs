/*
 * Converts color-range slider states to and from a compact text of parenthesised integer pairs,
 * checks that ranges do not overlap, and computes a 0 to 1 weight for a hue inside a range.
 * ParseData reads the pairs with a Sprache grammar and folds each two consecutive pairs into one
 * four-point state. SerializeValue writes the same layout back, so its output parses again, apart
 * from integer truncation. ValidateIntersections and GetSaturation read only the four location
 * properties of ColorRangeSliderState.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ControlLibrary.Slider;
using Sprache;

namespace PhotoTestTool2.CustomUI
{
    public static class ColorRangeEditorCommons
    {
        /// <summary>
        /// Culture-independent format: "." as the decimal separator, no grouping, and three decimal
        /// digits for formats that use NumberDecimalDigits.
        /// </summary>
        public static readonly NumberFormatInfo FloatFormat = GetFloat3NumberFormat();

        /// <summary>
        /// Pairs are taken two at a time as (StrictLeft, FuzzyLeft),(FuzzyRight, StrictRight), so
        /// "(10,20),(30,40)" yields one state 10, 20, 30, 40. An odd pair count cannot form whole
        /// states and throws before any state is built.
        /// </summary>
        public static List<ColorRangeSliderState> ParseData(string serializedList)
        {
            var pairs = ParseDataPairs(serializedList);

            if (pairs.Count % 2 == 1) throw new Exception("Invalid value");

            var result = new List<ColorRangeSliderState>(pairs.Count / 2);
            for (int i = 0, n = pairs.Count; i < n; i += 2)
            {
                var pair1 = pairs[i];
                var pair2 = pairs[i + 1];

                var state = new ColorRangeSliderState(pair1.Item1, pair1.Item2, pair2.Item1, pair2.Item2);
                result.Add(state);
            }

            return result;
        }

        /// <summary>
        /// The grammar is one "(digits,digits)" pair followed by any number of ",(digits,digits)"
        /// tails, with no whitespace or sign. Input that does not start with a pair makes Parse
        /// throw.
        /// </summary>
        private static List<Tuple<int, int>> ParseDataPairs(string serializedList)
        {
            var pairParser =
                from _1 in Parse.Char('(')
                from num1 in Parse.Text(Parse.Digit.Many())
                from _2 in Parse.Char(',')
                from num2 in Parse.Text(Parse.Digit.Many())
                from _3 in Parse.Char(')')
                select new Tuple<int, int>(int.Parse(num1), int.Parse(num2));

            var pairsTail =
                from _ in Parse.Char(',')
                from pair in pairParser
                select pair;

            // Once wraps the first pair in a one-item sequence so it can be concatenated with the
            // tails, which requires at least one pair.
            var rangeSlider = Parse.Once(pairParser).Then(first => Parse.Many(pairsTail).Select(others => first.Concat(others)));
            var parsed = rangeSlider.Parse(serializedList);

            return parsed.ToList();
        }

        /// <summary>
        /// Compares strict bounds only. Ranges that merely touch do not count: left 0..10 and right
        /// 10..20 fail all four tests, because each test is strict at the shared end. Identical
        /// ranges match the last two tests.
        /// </summary>
        private static bool HaveIntersection(ColorRangeSliderState left, ColorRangeSliderState right)
        {
            return left.StrictRight > right.StrictLeft && left.StrictRight < right.StrictRight
                   || left.StrictLeft > right.StrictLeft && left.StrictLeft < right.StrictRight
                   || left.StrictLeft <= right.StrictLeft && left.StrictRight >= right.StrictRight
                   || left.StrictLeft >= right.StrictLeft && left.StrictRight <= right.StrictRight;
        }

        /// <summary>
        /// Checks every pair i&lt;j and stops at the first overlap, putting both indexes into
        /// errorMessage. Empty or single-item lists pass with an empty message.
        /// </summary>
        public static bool ValidateIntersections(List<ColorRangeSliderState> states, out String errorMessage)
        {
            errorMessage = string.Empty;
            var count = states.Count;
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    if (HaveIntersection(states[i], states[j]))
                    {
                        errorMessage = string.Format(PhotoTestTool2.Properties.StringResources.ColorRangeEditor_OverlapErrorFmt2, i, j);
                        return false;
                    }
                }
            }

            return true;
        }

        public static string SerializeValue(IEnumerable<ColorRangeSliderState> states)
        {
            var sb = new StringBuilder();
            bool hasValues = false;
            foreach (var state in states)
            {
                if (hasValues)
                {
                    sb.Append(',');
                }

                // The casts truncate toward zero, so 12.9 is written as 12. Each state writes two
                // pairs in the order ParseData reads them.
                sb.Append('(').Append((int)state.StrictLeft).Append(',').Append((int)state.FuzzyLeft).Append("),")
                    .Append('(').Append((int)state.FuzzyRight).Append(',').Append((int)state.StrictRight).Append(')');

                hasValues = true;
            }

            return sb.ToString();
        }

        /// <summary>
        /// The numbering matches the Locations index that each ColorRangeSliderState property
        /// reads.
        /// </summary>
        public enum NubType
        {
            LeftStrict = 0,
            LeftFuzzy = 1,
            RightFuzzy = 2,
            RightStrict = 3
        }

        /// <summary>
        /// Trapezoid weight, with 10, 20, 30, 40 as an example. h=15 gives (15-10)/(20-10)=0.5, and
        /// h=35 gives (30-35)/(40-30)+1=0.5. If a strict point equals its fuzzy point, that ramp's
        /// interval is empty, so its division is never reached.
        /// </summary>
        public static double GetSaturation(double h, ColorRangeSliderState state)
        {
            if (h < state.StrictLeft || h > state.StrictRight) return 0;
            if (h >= state.StrictLeft && h < state.FuzzyLeft) 
                return (h - state.StrictLeft) / (state.FuzzyLeft - state.StrictLeft);
            if (h > state.FuzzyRight && h <= state.StrictRight) 
                return (state.FuzzyRight - h) / (state.StrictRight - state.FuzzyRight) + 1;

            return 1;
        }


        private static NumberFormatInfo GetFloat3NumberFormat()
        {
            return new NumberFormatInfo()
            {
                NumberDecimalSeparator = ".",
                NumberGroupSeparator = "",
                NumberDecimalDigits = 3
            };
        }

        /// <summary>
        /// The properties assume Locations holds at least four entries in strict-left, fuzzy-left,
        /// fuzzy-right, strict-right order.
        /// </summary>
        public class ColorRangeSliderState : SliderState
        {
            public float StrictLeft => Locations[0];
            public float FuzzyLeft => Locations[1];
            public float FuzzyRight => Locations[2];
            public float StrictRight => Locations[3];

            public ColorRangeSliderState(float strictLeft, float fuzzyLeft, float fuzzyRight, float strictRight)
                : base(new float[] { strictLeft, fuzzyLeft, fuzzyRight, strictRight })
            { }

            public ColorRangeSliderState(SliderState state)
                : base(state)
            { }
        }

        public class ColorRangeSliderStateChangedEventArgs : SliderStateChangedEventArgs
        {
            /// <summary>
            /// Typed access to the same state object that is passed to the base constructor.
            /// </summary>
            public readonly ColorRangeSliderState State;

            public ColorRangeSliderStateChangedEventArgs(ColorRangeSliderState state)
                : base(state)
            {
                State = state;
            }
        }
    }
}
