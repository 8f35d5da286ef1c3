/*
 * Immutable description of a mask a method relates to: its type, read-only flag, required flag and
 * usage.
 */
using PhotoTestTool2.TemplateExport;
using System;

namespace PhotoTestTool2.Methods.Reflection
{
    public class RelatedMaskInfo
    {
        /// <summary>
        /// Leaves every property at its default, so Required is false here, while the other
        /// constructors default it to true.
        /// </summary>
        public RelatedMaskInfo() { }

        /// <summary>
        /// Pairs the kind with FaceSegments.None, so passing FACE_SEGMENTS here always throws in
        /// the constructor it chains to.
        /// </summary>
        public RelatedMaskInfo(DynamicMaskKind maskKind, bool readOnly = false, bool required = true, RelatedMaskUsage usage = RelatedMaskUsage.All)
            : this(new DynamicMaskType(maskKind, FaceSegments.None), readOnly, required, usage)
        {
        }

        public RelatedMaskInfo(DynamicMaskType maskType, bool readOnly = false, bool required = true, RelatedMaskUsage usage = RelatedMaskUsage.All)
        {
            if (maskType.MaskKind == DynamicMaskKind.FACE_SEGMENTS && maskType.MaskParts == FaceSegments.None)
                throw new ArgumentException($"For {nameof(DynamicMaskType.MaskKind)}=={DynamicMaskKind.FACE_SEGMENTS} you need to set {nameof(DynamicMaskType.MaskParts)}.");

            MaskType = maskType;
            ReadOnly = readOnly;
            Required = required;
            Usage = usage;
        }

        public DynamicMaskType MaskType { get; }

        public bool ReadOnly { get; }

        public bool Required { get; }

        public RelatedMaskUsage Usage { get; }
    }
}
