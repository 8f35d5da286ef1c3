/*
 * Configures the masks_control step for one user image's dynamic mask: which source mask it reads,
 * how much it erodes and smooths that mask, and how it is mixed. CreateDefault builds an instance
 * with defaults for each mask kind, and afterwards UpdateMaskParts can change only the
 * face-segment parts of the mask type. Whether most parameters are serialized depends on MixMode,
 * through NeedSerializeAdditionalParams. Through ITransformable, an instance expands once into a
 * marked copy of itself, which is preceded by an SQMethodMaskContour step when a border smoothing
 * mode is chosen.
 */
using PhotoTestTool2.Entities;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName("MethodMasksControl")]
    [LocalizedDescription("MethodMasksControlDesc")]
    [DebuggerDisplay("{ToString()}, mix_mode={MixMode}, Crop={IsCropped}")]
    public class SQMethodMasksControl : SQMethodBase, IMaskRelated, ITransformable
    {
        public const string MethodName = "masks_control";

        public SQMethodMasksControl()
            : this(DynamicMaskType.None)
        { }

        /// <summary>
        /// The parameterless constructor chains here with DynamicMaskType.None, and CreateDefault
        /// passes a type built from the requested kind.
        /// </summary>
        public SQMethodMasksControl(DynamicMaskType maskType)
        {
            MaskType = maskType;
        }

        /// <summary>
        /// Only TransformMethod reads this value. Any mode other than Off moves the erosion into a
        /// separate contour step, and SmoothWithFill also sets that step's FillWholeMask.
        /// </summary>
        public enum BorderSmoothMode
        {
            [LocalizedDescription("BorderSmoothModeOffDesc")]
            [XmlEnum("off")]
            Off = 0,

            [LocalizedDescription("BorderSmoothModeSmoothDesc")]
            [XmlEnum("smooth")]
            Smooth = 1,

            [XmlEnum("smooth_with_fill")]
            [LocalizedDescription("BorderSmoothModeSmoothAndFillDesc")]
            SmoothWithFill = 2
        }

        /// <summary>
        /// SKETCH_NEURO sets this to true explicitly in CreateDefault, although true is already the
        /// default.
        /// </summary>
        [MethodParameter("use_percent_values")]
        [LocalizedDisplayName("MethodFigureInsertionUsePercentValues")]
        [LocalizedDescription("MethodFigureInsertionUsePercentValuesDesc")]
        [LocalizedCategory("MethodMasksControlCategoryErodeAndBlur")]
        public bool UsePercentValues { get; set; } = true;

        /// <summary>
        /// The default of 0.8 applies unless CreateDefault overrides it. The setter passes bounds
        /// of -100 to 100, so negative values are accepted, as SKETCH_NEURO's -0.3 shows.
        /// </summary>
        private float _erodeSize = 0.8f;
        [MethodParameter("erode_size")]
        [LocalizedDescription("MethodFigureDetectionErodeSizeDesc")]
        [LocalizedDisplayName("MethodFigureDetectionErodeSize")]
        [LocalizedCategory("MethodMasksControlCategoryErodeAndBlur")]
        public float ErodeSize
        {
            get { return _erodeSize; }
            set { ValidateAndSetValue(ref _erodeSize, value, -100, 100, nameof(ErodeSize)); }
        }

        /// <summary>
        /// The default is 0.4, with bounds of 0 to 100, so unlike ErodeSize this value cannot be
        /// negative.
        /// </summary>
        private float _smoothRadius = 0.4f;
        [MethodParameter("smooth_radius")]
        [LocalizedDescription("MethodFigureDetectionSmoothRadiusDesc")]
        [LocalizedDisplayName("MethodFigureDetectionSmoothRadius")]
        [LocalizedCategory("MethodMasksControlCategoryErodeAndBlur")]
        public float SmoothRadius
        {
            get { return _smoothRadius; }
            set { ValidateAndSetValue(ref _smoothRadius, value, 0, 100, nameof(SmoothRadius)); }
        }

        public enum MaskBinarizationMode
        {
            [XmlEnum("on")]
            [Description("True")]
            On,
            [Description("False")]
            [XmlEnum("off")]
            Off,
            [XmlEnum("deprecated")]
            [Description("Compatibility mode (deprecated)")]
            [Browsable(false)]
            Deprecated // this value is used to mirror a widely spread legacy default.
                       // Do not use this mode for new projects.
        }

        [MethodParameter("threshold")]
        [LocalizedDisplayName("MethodMasksControlMaskBinarization")]
        [LocalizedDescription("MethodMasksControlMaskBinarizationDesc")]
        [TypeConverter(typeof(FriendlyEnumConverter))]
        [LocalizedCategory("MethodMasksControlCategoryBorderImprovements")]
        public MaskBinarizationMode MaskBinarization { get; set; } = MaskBinarizationMode.Off;

        /// <summary>
        /// No initializer is given for SmoothMethod, so it starts as Box, the zero member.
        /// </summary>
        public enum SmoothMethodEnum
        {
            [XmlEnum("box")]
            Box = 0,
            [XmlEnum("gauss")]
            Gauss = 1
        }

        [MethodParameter("smooth_method")]
        [LocalizedDisplayName("MethodMasksControlSmoothMethod")]
        [LocalizedDescription("MethodMasksControlSmoothMethodDesc")]
        [LocalizedCategory("MethodMasksControlCategoryErodeAndBlur")]
        public SmoothMethodEnum SmoothMethod { get; set; }

        /// <summary>
        /// The name depends only on the mask kind. USERPHOTO reads the output name of
        /// masks_generate, LOCAL uses a fixed name, and every other kind asks MaskDetection for a
        /// name built from the user image index and the mask type.
        /// </summary>
        [WorkerMethodParameter("src_mask", false)]
        [Browsable(false)]
        public string SourceMaskName
        {
            get
            {
                switch (MaskType.MaskKind)
                {
                    case DynamicMaskKind.USERPHOTO:
                        return SQMethodMasksGenerate.DefaultMaskName;
                    case DynamicMaskKind.LOCAL:
                        return "load_image_mask";
                    default:
                        return MaskDetection.GetDetectionMaskName(SourceMaskUserImageIndex, MaskType);
                }
            }
        }

        [LocalizedDisplayName("MethodMasksControlInvertMask")]
        [Browsable(false)]
        public bool InvertMask { get; set; } = false;

        /// <summary>
        /// Exposes InvertMask to the parameter layer as an integer. Any nonzero value sets it, so
        /// writing 2 reads back as 1.
        /// </summary>
        [Browsable(false)]
        [MethodParameter("do_invert_mask")]
        public int NumericInvertMask
        {
            get { return InvertMask ? 1 : 0; }
            set { InvertMask = (value != 0); }
        }

        [LocalizedDisplayName("MethodMasksControlMixMode")]
        [LocalizedDescription("MethodMasksControlMixModeDesc")]
        [MethodParameter("mix_mode")]
        [Browsable(false)]
        public MaskMixMode MixMode { get; set; }

        [LocalizedDisplayName("MethodMasksControlSourceMaskUserImageIndex")]
        [LocalizedDescription("MethodMasksControlSourceMaskUserImageIndexDesc")]
        [ReadOnly(true)]
        public byte SourceMaskUserImageIndex => UserImage.ImageIndex;

        [MethodParameter("do_crop_mask")]
        [Browsable(false)]
        public bool IsCropped { get; set; } = false;

        [ProjectMethodParameter("PRJ_smooth_border", false)]
        [LocalizedDisplayName("MethodMasksControlSmoothBorder")]
        [LocalizedDescription("MethodMasksControlSmoothBorderDesc")]
        [TypeConverter(typeof(FriendlyEnumConverter))]
        [LocalizedCategory("MethodMasksControlCategoryBorderImprovements")]
        public BorderSmoothMode SmoothBorder { get; set; } = BorderSmoothMode.Off;

        [Browsable(false)]
        [ReadOnly(true)]
        [LocalizedDisplayName("SQMethodMasksControlMaskType")]
        public DynamicMaskType MaskType { get; private set; }

        /// <summary>
        /// Every kind starts from the field defaults (erode 0.8, smooth 0.4, percent values on)
        /// before the kind-specific adjustments below, and kinds that are not listed keep those
        /// defaults.
        /// </summary>
        public static SQMethodMasksControl CreateDefault(TemplateUserImageInfo userImage, DynamicMaskKind kind)
        {
            var result = new SQMethodMasksControl(
                new DynamicMaskType(kind)
            )
            { UserImage = userImage };
            // These segmentation kinds, as well as USERPHOTO and LOCAL below, turn off both
            // erosion and smoothing.
            if (kind == DynamicMaskKind.FIGURE
             || kind == DynamicMaskKind.HEAD
             || kind == DynamicMaskKind.HAIR)
            {
                result.ErodeSize = 0;
                result.SmoothRadius = 0;
            }
            else if (kind == DynamicMaskKind.STICKER)
            {
                // INVISIBLE also makes NeedSerializeAdditionalParams return false, so a default
                // sticker mask omits the erode, smooth and related parameters when serialized.
                result.MixMode = MaskMixMode.INVISIBLE;
            }
            else if (kind == DynamicMaskKind.USERPHOTO)
            {
                result.ErodeSize = 0;
                result.SmoothRadius = 0;
            }
            else if (kind == DynamicMaskKind.LOCAL)
            {
                result.ErodeSize = 0;
                result.SmoothRadius = 0;
            }
            else if (kind == DynamicMaskKind.FACE_SEGMENTS)
            {
                // The mask type is read into a local, its parts are set, and it is written back
                // through the property, so the change takes effect whether or not reading MaskType
                // gives a copy.
                var temp = result.MaskType;
                temp.MaskParts = FaceSegments.FOREHEAD;
                result.MaskType = temp;
            }
            else if (kind == DynamicMaskKind.SKETCH_NEURO)
            {
                result.ErodeSize = -0.3f;
                result.SmoothRadius = 0.1f;
                result.UsePercentValues = true;
            }
            return result;
        }

        public void UpdateMaskParts(DynamicMaskType newMaskType)
        {
            // The first check guarantees that the new kind is FACE_SEGMENTS, so the second check
            // in effect requires the current kind to be FACE_SEGMENTS as well. Only the parts can
            // change.
            if (newMaskType.MaskKind != DynamicMaskKind.FACE_SEGMENTS)
            {
                throw new ArgumentException("This supported only for " + DynamicMaskKind.FACE_SEGMENTS.ToString());
            }
            if (MaskType.MaskKind != newMaskType.MaskKind)
            {
                throw new ArgumentException("New mask kind " + newMaskType.MaskKind.ToString() + " should match the old kind " + MaskType.MaskKind.ToString());
            }
            MaskType = newMaskType;
        }

        public override SQMethodMasksControl Clone()
        {
            // MemberwiseClone makes a shallow copy, which includes the private transformed flag.
            // TransformMethod depends on this copy so it can edit the clone without touching the
            // original.
            return (SQMethodMasksControl)MemberwiseClone();
        }

        public bool IsEqualParams(SQMethodMasksControl other, bool includeCropParam = false)
        {
            // Floats are compared exactly. UserImage is not part of the comparison, and
            // NumericInvertMask is covered by InvertMask. IsCropped takes part only when
            // includeCropParam is true.
            var result = ErodeSize == other.ErodeSize
                   && SmoothRadius == other.SmoothRadius
                   && SmoothMethod == other.SmoothMethod
                   && MixMode == other.MixMode
                   && InvertMask == other.InvertMask
                   && UsePercentValues == other.UsePercentValues
                   && MaskType == other.MaskType
                   && SmoothBorder == other.SmoothBorder
                   && MaskBinarization == other.MaskBinarization;
            if (includeCropParam)
            {
                return result && IsCropped == other.IsCropped;
            }
            return result;
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            return LangUtils.EnumerableFromItem(new RelatedMaskInfo(MaskType, false, true, RelatedMaskUsage.All));
        }

        // Methods below were implemented to avoid serialization deviation in different cases
        public bool ShouldSerializeSourceMaskName()
        {
            return NeedSerializeAdditionalParams();
        }

        public bool ShouldSerializeErodeSize()
        {
            return NeedSerializeAdditionalParams();
        }

        public bool ShouldSerializeSmoothRadius()
        {
            return NeedSerializeAdditionalParams();
        }

        public bool ShouldSerializeSmoothMethod()
        {
            return NeedSerializeAdditionalParams();
        }

        public bool ShouldSerializeNumericInvertMask()
        {
            return NeedSerializeAdditionalParams();
        }

        public bool ShouldSerializeUsePercentValues()
        {
            return NeedSerializeAdditionalParams();
        }

        public bool ShouldSerializeIsCropped()
        {
            return NeedSerializeAdditionalParams();
        }

        public bool ShouldSerializeMaskBinarization()
        {
            return NeedSerializeAdditionalParams();
        }

        /// <summary>
        /// This gate covers the eight ShouldSerialize methods above. MixMode, MaskType and
        /// SmoothBorder have no such method, so they are not gated here.
        /// </summary>
        private bool NeedSerializeAdditionalParams()
        {
            return !((MixMode == MaskMixMode.INVISIBLE) || (MixMode == MaskMixMode.CLEAR));
        }

        /// <summary>
        /// The flag is true only on the copies produced by TransformMethod.
        /// </summary>
        bool ITransformable.Transformed => transformed;

        IEnumerable<SQMethodBase> ITransformable.TransformMethod()
        {
            // Expanding a copy that was already expanded throws, so the expansion runs at most
            // once along a chain of clones.
            if (transformed)
            {
                throw new InvalidOperationException();
            }
            // The clone is marked before it is returned, so it cannot be expanded again. The
            // original stays untouched and stays expandable.
            var denoisingMask = Clone();
            denoisingMask.transformed = true;
            var result = new List<SQMethodBase> { denoisingMask };

            if (SmoothBorder != BorderSmoothMode.Off)
            {
                // FillWholeMask below reads this.SmoothBorder, not the clone's value, because the
                // clone's value has just been set to Off.
                denoisingMask.SmoothBorder = BorderSmoothMode.Off;
                // Thickness is the negated erode size, read before the next statement zeroes it.
                // For example, ErodeSize 0.8 gives Thickness -0.8, and the clone then erodes by 0.
                var erodeMask = new SQMethodMaskContour
                {
                    UserImage = denoisingMask.UserImage,
                    MaskType = denoisingMask.MaskType,
                    FillWholeMask = (SmoothBorder == BorderSmoothMode.SmoothWithFill),
                    UsePercentValues = denoisingMask.UsePercentValues,
                    Thickness = -denoisingMask.ErodeSize,
                };
                denoisingMask.ErodeSize = 0;
                // Inserting at index 0 puts the contour step ahead of the clone in the returned
                // sequence.
                result.Insert(0, erodeMask);
            }

            return result;
        }

        /// <summary>
        /// This field is copied by Clone and is set only in TransformMethod.
        /// </summary>
        private bool transformed;
    }
}
