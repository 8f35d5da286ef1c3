/*
 * Holds the parameters of the "colors_generate" method, which works from one dynamic source mask.
 * The mask lives in a single backing field and is exposed three ways. SourceMask shows it whole in
 * the property grid, SourceMaskKind and SourceMaskParts edit its two parts as hidden project
 * parameters, and SourceMaskName derives a read-only worker parameter from it and the user image's
 * index. GetRelatedMasks reports the same mask through IMaskRelated.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Localization;
using System.ComponentModel;
using System.Xml.Serialization;
using PhotoTestTool2.Entities;
using System;
using System.Linq;
using System.Collections.Generic;
using PhotoTestTool2.Properties;
using PhotoTestTool2.CustomUI.MaskTypeDropDownUIEditor;

#pragma warning disable 618

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorsGenerate))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorsGenerateDesc))]
    public class SQMethodColorsGenerate : SQMethodBlendable, IMaskRelated
    {
        private const string MethodName = "colors_generate";
        /// <summary>
        /// Lists eleven mask kinds; the SourceMask setter does not consult this array.
        /// </summary>
        public static readonly DynamicMaskKind[] AllowedMaskKinds = new[]
        {
            DynamicMaskKind.FACE,
            DynamicMaskKind.DRESS,
            DynamicMaskKind.EYES,
            DynamicMaskKind.FIGURE,
            DynamicMaskKind.HAIR,
            DynamicMaskKind.HEAD,
            DynamicMaskKind.LIPS,
            DynamicMaskKind.SKIN,
            DynamicMaskKind.SKY,
            DynamicMaskKind.FACE_SEGMENTS,
            DynamicMaskKind.GLASS,
        };

        public enum ColorMeasureMethods
        {
            /// <summary>
            /// XmlEnum sets the serialized names natural_max and median_mean, so renaming the C#
            /// members leaves stored values unchanged, while editing these strings changes them.
            /// </summary>
            [XmlEnum("natural_max"), LocalizedDescription(nameof(SQStringResourcesTable.MethodColorsGenerateMeasureNaturalMax))]
            NaturalMax,
            [XmlEnum("median_mean"), LocalizedDescription(nameof(SQStringResourcesTable.MethodColorsGenerateMeasureMedianMean))]
            MedianMean,
        }

        private DynamicMaskType sourceMask;

        [MethodParameter("make_mode")]
        [TypeConverter(typeof(FriendlyEnumConverter))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorsGenerateColorMeasureMethod))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorsGenerateColorMeasureMethodDesc))]
        public ColorMeasureMethods ColorMeasureMethod { get; set; }

        /// <summary>
        /// Browsable(false) hides this and is_fill_mask from the property grid, but both stay
        /// tagged as method parameters; the constructor sets 128.
        /// </summary>
        [MethodParameter("mask_threshold")]
        [System.ComponentModel.Browsable(false)]
        public int MaskThreshold { get; set; }

        [MethodParameter("is_fill_mask")]
        [System.ComponentModel.Browsable(false)]
        public bool ClearAlfaChannell { get; set; }

        [WorkerMethodParameter("alt_mask_name", false)]
        [System.ComponentModel.Browsable(false)]
        public string SourceMaskName
        {
            // Computed on every read from the current user image's index and SourceMask, so it
            // follows mask changes without being stored.
            get { return MaskDetection.GetDetectionMaskName(userImage.ImageIndex, SourceMask); }
        }

        [Editor(typeName: "PhotoTestTool2.CustomUI.MaskTypeDropDownUIEditor.MaskTypeDropDownUIEditor, PhoToTestTool", baseTypeName: "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Editor(typeName: "TestToolMac.CustomUI.VDMaskEditorRunner, TestToolMac", baseTypeName: "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [TypeConverter(typeof(MaskTypeTypeConverter))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorsGenerateSourceMask))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorsGenerateSourceMaskDesc))]
        public DynamicMaskType SourceMask
        {
            get
            {
                return sourceMask;
            }

            set
            {
                // A face-segments mask with no parts selected is rejected with a localized
                // message; any other kind is accepted with whatever parts it holds.
                if (value.MaskKind == DynamicMaskKind.FACE_SEGMENTS && value.MaskParts == FaceSegments.None)
                {
                    throw new ArgumentException(StringResources.MethodColorsGenerateNoFaceSegments);
                }
                sourceMask = value;
            }
        }

        [ProjectMethodParameter("PRJ_source_mask_kind", false)]
        [Browsable(false)]
        public DynamicMaskKind SourceMaskKind
        {
            get { return sourceMask.MaskKind; }
            // Writes into the stored mask directly rather than through SourceMask. Kind and parts
            // can therefore be restored one after the other, for example kind FACE_SEGMENTS before
            // its parts, without the empty-parts check throwing.
            set { sourceMask.MaskKind = value; }
        }

        [ProjectMethodParameter("PRJ_source_mask_parts", false)]
        [Browsable(false)]
        public ulong SourceMaskParts
        {
            get { return (ulong)sourceMask.MaskParts; }
            set
            {
                FaceSegments v = (FaceSegments)value;
                // Clears each defined non-None flag from the value, so any bit left over is not
                // named in FaceSegments. For example, if the defined flags were 1, 2 and 4, a
                // value of 5 would clear to None and be stored, while 9 would leave 8 and throw.
                foreach (FaceSegments flag in Enum.GetValues<FaceSegments>().Where(x => x != FaceSegments.None))
                {
                    v = v & ~flag;
                }
                if (v != FaceSegments.None)
                {
                    throw new ArgumentException("value has bits which is not presented in FaceSegments enum");
                }
                sourceMask.MaskParts = (FaceSegments)value;
            }
        }

        public SQMethodColorsGenerate()
        {
            ColorMeasureMethod = ColorMeasureMethods.NaturalMax;
            MaskThreshold = 128;
            ClearAlfaChannell = false;
            // Goes through the SourceMask setter, so the default SKIN mask passes the same check
            // as later assignments.
            SourceMask = new DynamicMaskType(DynamicMaskKind.SKIN);
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks() => new[] {new RelatedMaskInfo(SourceMask, true, true, RelatedMaskUsage.All)};
    }
}
