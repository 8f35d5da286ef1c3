/*
 * Tags each FacePoint enum field with the point group it belongs to, and reads those tags once, by
 * reflection, into a lookup that GetPointType answers from. The lookup is built when
 * FacePointExtensions is first used, from FacePoint's public static fields, and fields without the
 * attribute are left out of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SpriteLib
{
    /// <summary>
    /// The group (<see cref="PointType"/>) a <see cref="FacePoint"/> belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FacePointTypeAttribute : Attribute
    {
        public FacePointTypeAttribute(PointType type)
        {
            Type = type;
        }

        public PointType Type { get; }
    }

    public static class FacePointExtensions
    {
        private static readonly Dictionary<FacePoint, PointType> types = typeof(FacePoint)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (point: (FacePoint)f.GetValue(null), attribute: f.GetCustomAttribute<FacePointTypeAttribute>()))
            .Where(x => x.attribute != null)
            .ToDictionary(x => x.point, x => x.attribute.Type);

        public static PointType GetPointType(this FacePoint point)
        {
            // A point whose field has no attribute, or a number that names no field, is not in the
            // lookup, so it throws ArgumentException instead of getting a default group.
            return types.TryGetValue(point, out var type)
                ? type
                : throw new ArgumentException($"Unknown face point: {point}", nameof(point));
        }
    }
}
