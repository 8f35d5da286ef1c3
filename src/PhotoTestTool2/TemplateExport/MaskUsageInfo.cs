/*
 * Value object that records which dynamic mask is used for which image index and whether detection
 * errors are ignored, with equality defined over all three values.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;

namespace PhotoTestTool2.TemplateExport
{
    [DebuggerDisplay("MaskType={MaskType}, IgnoreErrors={IgnoreDetectionErrors}, ImageIdx={ImageIndex}")]
    public class MaskUsageInfo
    {
        public MaskUsageInfo(DynamicMaskType maskType, short imageIndex, bool ignoreDetectionErrors = true)
        {
            // FACE_SEGMENTS needs at least one part chosen, while other kinds accept MaskParts
            // NONE.
            if (maskType.MaskKind == DynamicMaskKind.FACE_SEGMENTS && maskType.MaskParts == DynamicMaskParts.NONE)
                throw new ArgumentException($"For {nameof(DynamicMaskType.MaskKind)}=={DynamicMaskKind.FACE_SEGMENTS} you need to set {nameof(DynamicMaskType.MaskParts)}.");
            MaskType = maskType;
            ImageIndex = imageIndex;
            IgnoreDetectionErrors = ignoreDetectionErrors;
        }

        public DynamicMaskType MaskType { get; }
        public bool IgnoreDetectionErrors { get; set; }
        public short ImageIndex { get; }


        /// <summary>
        /// Equality compares MaskType with ==, along with the error flag and the image index.
        /// GetHashCode combines the same three values, so equal instances hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is MaskUsageInfo info &&
                   MaskType == info.MaskType &&
                   IgnoreDetectionErrors == info.IgnoreDetectionErrors &&
                   ImageIndex == info.ImageIndex;
        }

        public override int GetHashCode()
        {
            int hashCode = -1149647556;
            hashCode = hashCode * -1521134295 + EqualityComparer<DynamicMaskType>.Default.GetHashCode(MaskType);
            hashCode = hashCode * -1521134295 + IgnoreDetectionErrors.GetHashCode();
            hashCode = hashCode * -1521134295 + ImageIndex.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Going through EqualityComparer.Default makes null == null true and null == instance
        /// false, without calling Equals on null.
        /// </summary>
        public static bool operator ==(MaskUsageInfo info1, MaskUsageInfo info2) => EqualityComparer<MaskUsageInfo>.Default.Equals( info1, info2 );
        public static bool operator !=(MaskUsageInfo info1, MaskUsageInfo info2) => !( info1 == info2 );
    }
}
