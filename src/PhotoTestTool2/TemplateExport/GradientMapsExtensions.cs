/*
 * Rates how well a gradient map can be exported and turns its stops into color points.
 * IsFullSupportedGradient sorts a map into full, partial or no support and builds the reason text
 * with FormatBulletList. GetColorPoints maps each stop to an RGB point and mirrors locations when
 * the map is reversed.
 */
namespace PhotoTestTool2.TemplateExport;

using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Properties;

public static class GradientMapsExtensions
{
    public static (GradientSupport supportLevel, string Message) IsFullSupportedGradient(this GradientMap gradientMap)
    {
        bool hasUnsupportedMidpoints = gradientMap.ColorStops.Any(x => x.Midpoint != 50); //50 is a default value

        bool classicInterpolationMethod = gradientMap.InterMethod == InterpolationMethod.Classic;
        bool linearInterpolationMethod = gradientMap.InterMethod == InterpolationMethod.Linear;
        bool solidTypeIsUsed = gradientMap.Mode == GradientMapMode.Solid;
        bool ditherIsDisabled = !gradientMap.Dither;

        // Full support needs all four conditions together: no dither, classic interpolation, solid
        // mode and every midpoint at its default.
        if (ditherIsDisabled && classicInterpolationMethod && solidTypeIsUsed && !hasUnsupportedMidpoints)
        {
            return (GradientSupport.FullSupport, string.Empty);
        }

        // Any one of these makes the map unsupported: a non-solid mode, interpolation other than
        // classic or linear, or dither turned on. The message then lists all three reason strings,
        // not only the ones that apply.
        if (!solidTypeIsUsed || (!linearInterpolationMethod && !classicInterpolationMethod) || !ditherIsDisabled)
        {
            string allReasons = FormatBulletList(new[]
            {
                StringResources.GradientColorEditorGradientMapUnsupportedType,
                StringResources.GradientColorEditorGradientMapUnsupportedInterpolationMethod,
                StringResources.GradientColorEditorGradientMapUnsupportedMidpoints
            });

            return (GradientSupport.Unsupported, string.Format(StringResources.GradientColorEditorGradientMapUnSupport, allReasons));
        }

        // Собираем причины, почему не полная поддержка
        var reasons = new List<string>();

        // Reaching here means solid mode, no dither and classic or linear interpolation, without
        // full support. So linear interpolation, odd midpoints or both hold, and the list is never
        // empty.
        if (linearInterpolationMethod)
        {
            reasons.Add(StringResources.GradientColorEditorGradientMapUnsupportedInterpolationMethod);
        }

        if (hasUnsupportedMidpoints)
        {
            reasons.Add(StringResources.GradientColorEditorGradientMapUnsupportedMidpoints);
        }

        string causes = FormatBulletList(reasons);
        string message = string.Format(StringResources.GradientColorEditorGradientMapPartitialySupportFmt, causes);

        return (GradientSupport.PartiallySupported, message);
    }

    private static string FormatBulletList(IEnumerable<string> items)
    {
        var itemsList = items.ToList();
        // Every item but the last ends with a comma and the last ends with a period, so ["A","B"]
        // gives "- A,\n- B.". An empty input yields an empty string.
        IEnumerable<string> formattedItems = itemsList.Select((item, i) => i < itemsList.Count - 1 ? $"- {item}," : $"- {item}.");
        return string.Join('\n', formattedItems);
    }

    public static List<SQMethodGradientMap.ColorPoint> GetColorPoints(this GradientMap gradientMap)
    {
        // With Reverse set, a stop at location 30 becomes 70; otherwise locations pass through
        // unchanged.
        Func<uint, uint> reverser = gradientMap.Reverse ? (uint x) => 100 - x : (uint x) => x;

        return gradientMap.ColorStops
            .Select(x => new SQMethodGradientMap.ColorPoint(x.Color.ToRgb(), (int)reverser(x.Location)))
            .ToList();
    }
}
