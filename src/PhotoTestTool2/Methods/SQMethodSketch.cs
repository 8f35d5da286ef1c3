/*
 * Describes the blendable sketch method, where a pencil Type chooses between a Solid and a Strokes
 * member. The remaining parameters are grouped by LocalizedCategory under the resource keys of
 * those two pencil types. Strength, Details and Color fall under the Solid key, and PatchType,
 * PatchDetailLevel and PatchMaxRandAngle fall under the Strokes key. Float setters pass values and
 * fixed limits to ValidateAndSetValue. The constructor sets defaults for both groups, so neither
 * group is left at zero values whichever Type is chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodSketch))]
    [LocalizedDescription(nameof(LocRes.MethodSketchDesc))]
    public class SQMethodSketch : SQMethodBlendable
    {
        public const string MethodName = "sketch";

        /// <summary>
        /// The TypeConverter attribute makes FriendlyEnumConverter the converter for this enum, and
        /// each member carries its own LocalizedDescription resource key.
        /// </summary>
        [TypeConverter(typeof(FriendlyEnumConverter))]
        public enum PencilType
        {
            [LocalizedDescription(nameof(LocRes.MethodSketchPencilTypeSolid))]
            Solid,

            [LocalizedDescription(nameof(LocRes.MethodSketchPencilTypeStrokes))]
            Strokes
        }

        [TypeConverter(typeof(FriendlyEnumConverter))]
        public enum Patch
        {
            [LocalizedDescription(nameof(LocRes.MethodSketchPatchBlackStrokesWhiteBackgroundDesc))]
            BlackStrokesWhiteBackground,

            [LocalizedDescription(nameof(LocRes.MethodSketchPatchBlackStrokesBlurredBackground))]
            BlackStrokesBlurredBackground,

            [LocalizedDescription(nameof(LocRes.MethodSketchPatchColoredStrokesBlurredColoredBackground))]
            ColoredStrokesBlurredColoredBackground,

            [LocalizedDescription(nameof(LocRes.MethodSketchPatchBlackStrokesBlurredColoredBackground))]
            BlackStrokesBlurredColoredBackground
        }

        private float _strength;
        private float _details;
        private float _patchDetailLevel;
        private float _patchMaxRandAngle;

        /// <summary>
        /// Type has no category of its own; its two members name the two categories that the other
        /// parameters are grouped under.
        /// </summary>
        [MethodParameter("type", true)]
        [LocalizedDescription(nameof(LocRes.MethodSketchTypeDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSketchType))]
        public PencilType Type { get; set; }

        [MethodParameter("strength")]
        [LocalizedCategory(nameof(LocRes.MethodSketchPencilTypeSolid))]
        [LocalizedDescription(nameof(LocRes.MethodSketchStrengthDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSketchStrength))]
        public float Strength
        {
            get => _strength;
            // Strength and Details share the limits 0 to 1, and both default to 0.8.
            set => ValidateAndSetValue(ref _strength, value, 0f, 1f, nameof(Strength));
        }

        [MethodParameter("details")]
        [LocalizedCategory(nameof(LocRes.MethodSketchPencilTypeSolid))]
        [LocalizedDescription(nameof(LocRes.MethodSketchDetailsDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSketchDetails))]
        public float Details
        {
            get => _details;
            set => ValidateAndSetValue(ref _details, value, 0f, 1f, nameof(Details));
        }

        [MethodParameter("color")]
        [LocalizedCategory(nameof(LocRes.MethodSketchPencilTypeSolid))]
        [LocalizedDescription(nameof(LocRes.MethodSketchColorDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSketchColor))]
        public Color Color { get; set; }

        [MethodParameter("patch_type", true)]
        [LocalizedCategory(nameof(LocRes.MethodSketchPencilTypeStrokes))]
        [LocalizedDescription(nameof(LocRes.MethodSketchPatchTypeDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSketchPatchType))]
        public Patch PatchType { get; set; }

        [MethodParameter("patch_detail_level")]
        [LocalizedCategory(nameof(LocRes.MethodSketchPencilTypeStrokes))]
        [LocalizedDescription(nameof(LocRes.MethodSketchPatchDetailLevelDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSketchPatchDetailLevel))]
        public float PatchDetailLevel
        {
            get => _patchDetailLevel;
            // The patch detail level is limited to 0.5 through 100 and defaults to 10, so zero
            // falls outside its limits.
            set => ValidateAndSetValue(ref _patchDetailLevel, value, 0.5f, 100f, nameof(PatchDetailLevel));
        }

        [MethodParameter("patch_max_rand_angle")]
        [LocalizedCategory(nameof(LocRes.MethodSketchPencilTypeStrokes))]
        [LocalizedDescription(nameof(LocRes.MethodSketchPatchMaxRandAngleDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSketchPatchMaxRandAngle))]
        public float PatchMaxRandAngle
        {
            get => _patchMaxRandAngle;
            // The random angle is limited to 0 through 45 and defaults to 0, its lower limit.
            set => ValidateAndSetValue(ref _patchMaxRandAngle, value, 0f, 45f, nameof(PatchMaxRandAngle));
        }

        /// <summary>
        /// Defaults are set for both groups whatever Type is, so a later switch to Strokes already
        /// finds valid patch values in place.
        /// </summary>
        public SQMethodSketch()
        {
            Type = PencilType.Solid;

            Strength = 0.8f;
            Details = 0.8f;
            Color = Color.Black;

            PatchType = Patch.BlackStrokesWhiteBackground;
            PatchDetailLevel = 10;
            PatchMaxRandAngle = 0;
        }
    }
}
