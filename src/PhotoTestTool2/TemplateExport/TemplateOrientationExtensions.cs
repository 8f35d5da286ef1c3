/*
 * Converts between TemplateOrientation values and their localized names, file suffixes and
 * width-to-height proportions. The static constructor loads each orientation's name in Russian and
 * English once. FromLayerSetName and FromOrientationName then match a name against both languages,
 * ignoring case. Suffixes feed file names (ExportFileName, AddSuffix, the orientation form), and
 * the four traditional orientations, without Universal, drive IsTraditionalOrientation and suffix
 * detection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.TemplateExport
{
    public static class TemplateOrientationExtensions
    {
        /// <summary>
        /// Russian names have no suffix and English names end in En; every lookup and parse below
        /// reads these fields.
        /// </summary>
        private static readonly string verticalOrientation;
        private static readonly string verticalOrientationEn;
        private static readonly string horizontalOrientation;
        private static readonly string horizontalOrientationEn;
        private static readonly string squareOrientation;
        private static readonly string squareOrientationEn;
        private static readonly string storiesOrientation;
        private static readonly string storiesOrientationEn;
        private static readonly string universalOrientation;
        private static readonly string universalOrientationEn;

        /// <summary>
        /// This shared instance is handed out by GetTraditionalOrientations. Its order (v, h, sq,
        /// st) is the order in which suffixes are tried when detecting them in file names.
        /// </summary>
        private static readonly IReadOnlyCollection<TemplateOrientation> traditionalOrientations = new List<TemplateOrientation>()
        {
            TemplateOrientation.Vertical, TemplateOrientation.Horizontal, TemplateOrientation.Square, TemplateOrientation.Stories
        };

        /// <summary>
        /// ResourceManager lookups with an explicit culture take each name from the ru-RU or en-US
        /// resources, whatever the current UI culture is.
        /// </summary>
        static TemplateOrientationExtensions()
        {
            var enCulture = new CultureInfo("en-US");
            var ruCulture = new CultureInfo("ru-RU");
            verticalOrientation = StringResources.ResourceManager.GetString("OrientationNameVertical", ruCulture)!;
            verticalOrientationEn = StringResources.ResourceManager.GetString("OrientationNameVertical", enCulture)!;
            horizontalOrientation = StringResources.ResourceManager.GetString("OrientationNameHorizontal", ruCulture)!;
            horizontalOrientationEn = StringResources.ResourceManager.GetString("OrientationNameHorizontal", enCulture)!;
            squareOrientation = StringResources.ResourceManager.GetString("OrientationNameSquare", ruCulture)!;
            squareOrientationEn = StringResources.ResourceManager.GetString("OrientationNameSquare", enCulture)!;
            storiesOrientation = StringResources.ResourceManager.GetString("OrientationNameStories", ruCulture)!;
            storiesOrientationEn = StringResources.ResourceManager.GetString("OrientationNameStories", enCulture)!;
            universalOrientation = StringResources.ResourceManager.GetString("OrientationNameUniversal", ruCulture)!;
            universalOrientationEn = StringResources.ResourceManager.GetString("OrientationNameUniversal", enCulture)!;
        }

        /// <summary>
        /// Any value without its own case, such as Empty or a combination of flags, gets the
        /// Universal name.
        /// </summary>
        public static string GetRussianName(this TemplateOrientation orientation)
        {
            return orientation switch
            {
                TemplateOrientation.Horizontal => horizontalOrientation,
                TemplateOrientation.Vertical => verticalOrientation,
                TemplateOrientation.Square => squareOrientation,
                TemplateOrientation.Stories => storiesOrientation,
                TemplateOrientation.Universal => universalOrientation,
                _ => universalOrientation
            };
        }

        /// <summary>
        /// Uses the same fallback to the Universal name as GetRussianName, but returns the English
        /// names.
        /// </summary>
        public static string GetEnglishName(this TemplateOrientation orientation)
        {
            return orientation switch
            {
                TemplateOrientation.Horizontal => horizontalOrientationEn,
                TemplateOrientation.Vertical => verticalOrientationEn,
                TemplateOrientation.Square => squareOrientationEn,
                TemplateOrientation.Stories => storiesOrientationEn,
                TemplateOrientation.Universal => universalOrientationEn,
                _ => universalOrientationEn
            };
        }

        /// <summary>
        /// Gives the short code appended to file names. Anything other than the five named
        /// orientations, for example Vertical | Horizontal (value 3), falls back to "uv".
        /// </summary>
        public static string GetSuffix(this TemplateOrientation orientation)
        {
            return orientation switch
            {
                TemplateOrientation.Horizontal => "h",
                TemplateOrientation.Vertical => "v",
                TemplateOrientation.Square => "sq",
                TemplateOrientation.Stories => "st",
                TemplateOrientation.Universal => "uv",
                _ => "uv"
            };
        }

        /// <summary>
        /// Recognizes only the four traditional orientations, checked in order against both
        /// languages and ignoring case. A Universal name, an unknown name or null returns null.
        /// </summary>
        public static TemplateOrientation? FromLayerSetName(this string name)
        {
            if (verticalOrientation.Equals(name, StringComparison.OrdinalIgnoreCase)
                || verticalOrientationEn.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return TemplateOrientation.Vertical;
            }

            if (horizontalOrientation.Equals(name, StringComparison.OrdinalIgnoreCase)
                || horizontalOrientationEn.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return TemplateOrientation.Horizontal;
            }

            if (squareOrientation.Equals(name, StringComparison.OrdinalIgnoreCase)
                || squareOrientationEn.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return TemplateOrientation.Square;
            }

            if (storiesOrientation.Equals(name, StringComparison.OrdinalIgnoreCase)
                || storiesOrientationEn.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return TemplateOrientation.Stories;
            }
            
            return null;
        }

        public static bool IsUniversalOrientationName(string name)
        {
            return universalOrientation.Equals(name, StringComparison.OrdinalIgnoreCase)
                   || universalOrientationEn.Equals(name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks Universal first, then falls through to FromLayerSetName.
        /// </summary>
        public static TemplateOrientation? FromOrientationName(string name)
        {
            if (IsUniversalOrientationName(name))
            {
                return TemplateOrientation.Universal;
            }

            return FromLayerSetName(name);
        }

        public static IReadOnlyCollection<TemplateOrientation> GetTraditionalOrientations()
        {
            return traditionalOrientations;
        }

        /// <summary>
        /// Relies on the list's equality check, so combined flags or Universal give false.
        /// </summary>
        public static bool IsTraditionalOrientation(this TemplateOrientation orientation)
        {
            return GetTraditionalOrientations().Contains(orientation);
        }

        /// <summary>
        /// Returns width over height: Horizontal 1.33, Vertical 0.75, Square 1, Stories 9/16 =
        /// 0.5625. Universal and any other value give 0.
        /// </summary>
        public static float GetProportion(this TemplateOrientation orientation)
        {
            return orientation switch
            {
                TemplateOrientation.Horizontal => 1.33f,
                TemplateOrientation.Vertical => 0.75f,
                TemplateOrientation.Square => 1f,
                TemplateOrientation.Stories => 9f / 16f,
                _ => 0f
            };
        }

        /// <summary>
        /// Matches exact float constants, so only values produced by GetProportion map back. For
        /// example, 4f/3f (1.3333…) is not 1.33f and throws ArgumentOutOfRangeException. Because 0
        /// maps to Universal, any orientation without a proportion round-trips to Universal.
        /// </summary>
        public static TemplateOrientation FromProportion(float proportions)
        {
            return proportions switch
            {
                1.33f => TemplateOrientation.Horizontal,
                0.75f => TemplateOrientation.Vertical,
                1f => TemplateOrientation.Square,
                9f / 16f => TemplateOrientation.Stories,
                0f => TemplateOrientation.Universal,
                _ => throw new ArgumentOutOfRangeException(nameof(proportions), proportions,
                    "Unsupported proportions value")
            };
        }

        /// <summary>
        /// For example, Vertical with "dir/proj.psd" builds the name "proj_v" and passes it to
        /// ChangeFileNameWithoutExtension to rebuild the path.
        /// </summary>
        public static string AddSuffix(this TemplateOrientation orientation, string filepath)
        {
            var newFileName = Path.GetFileNameWithoutExtension(filepath) + '_' + orientation.GetSuffix();
            return IOLib.FilePathUtils.ChangeFileNameWithoutExtension(filepath, newFileName);
        }
    }
}
