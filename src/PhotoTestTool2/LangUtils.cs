/*
 * General helpers for wrapping a value as a one-item sequence, random strings and picks, invariant
 * number formatting, suffixing, swapping, list identity comparison, capitalisation and array
 * copying. None of them keeps state beyond the shared Random instance.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PhotoTestTool2
{
    public static class LangUtils
    {
        public static IEnumerable<T> EnumerableFromItem<T>(this T item)
        {
            // An iterator, so the item is yielded lazily each time the sequence is enumerated.
            yield return item;
        }

        public static readonly char[] AlphaNumericChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".ToCharArray();
        public static string CreateRandomAlphaNumericString(int length)
        {
            // Each of the length positions draws independently from the 62 letters and digits via
            // Random.Shared. Length 0 gives an empty string, and a negative length makes
            // Enumerable.Repeat throw.
            return new string(Enumerable.Repeat(AlphaNumericChars, length).Select(s => s[Random.Shared.Next(s.Length)]).ToArray());
        }

        public static T RandomElement<T>(T[] array)
        {
            // For an empty array, Next(0) returns 0, so the indexing then throws
            // IndexOutOfRangeException.
            var index = Random.Shared.Next(array.Length);
            return array[index];
        }

        public static string Int2Str(int i) => i.ToString(CultureInfo.InvariantCulture);

        public static string AddSuffixIfRequired(string str, string suffix)
        {
            // EndsWith without a comparison argument is culture-sensitive; a.png with suffix .png
            // is returned unchanged, while a gets .png appended.
            if (!str.EndsWith(suffix))
            {
                str = str + suffix;
            }
            return str;
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            (b, a) = (a, b);
        }

        public static void Swap<T>(this IList<T> a, int i, int j)
        {
            (a[j], a[i]) = (a[i], a[j]);
        }

        public static void Swap<T>(T[] a, int i, int j)
        {
            (a[j], a[i]) = (a[i], a[j]);
        }

        /// <summary>
        /// Equal only when both lists are the same instance, or when they have the same count and
        /// hold the very same references at each index; element Equals is never used.
        /// </summary>
        public static bool IsStructureEqual<T>(List<T> a, List<T> b)
        {
            if (a == b)
                return true;

            if (a == null || b == null || a.Count != b.Count)
                return false;

            for (int i = 0; i < a.Count; i++)
            {
                if (!ReferenceEquals(a[i], b[i]))
                    return false;
            }

            return true;
        }

        public static string CapitalizeFirstLetter(this string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            // Upper-cases the first character using the current culture and keeps the rest as it
            // is; null and empty strings are returned unchanged.
            return char.ToUpper(input.First()) + input[1..];
        }

        /// <summary>
        /// Shallow copy: a new array holding the same string references, or null for null input.
        /// </summary>
        public static string?[]? Copy(string?[]? a)
        {
            if (a == null)
                return null;

            var b = new string?[a.Length];
            Array.Copy(a, b, a.Length);
            return b;
        }

        
    }
}
