/*
 * Declares the blendable oil-paint method, which has two float multipliers, one for brush radius
 * and one for blur radius, and both start at 1.0.
 */
using String = PhotoTestTool2.Properties.StringResources;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using System;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(String.MethodOilPaint))]
    [LocalizedDescription(nameof(String.MethodOilPaintDesc))]
    public class SQMethodOilPaint : SQMethodBlendable
    {
        public const string MethodName = "oil_paint";

        private float brush_radius_multiplier;
        private float blur_radius_multiplier;

        [MethodParameter("brush_radius_multiplier")]
        [LocalizedDescription(nameof(String.MethodBrushRadiusMultiplierDesc))]
        [LocalizedDisplayName(nameof(String.MethodBrushRadiusMultiplier))]
        public float BrushRadiusMultiplier
        {
            get => brush_radius_multiplier;
            set
            {
                // Hands the field by ref, with bounds 0.1 and 100, to the base
                // ValidateAndSetValue.
                ValidateAndSetValue(ref brush_radius_multiplier, value, 0.1f, 100f, nameof(BrushRadiusMultiplier));
            }
        }

        [MethodParameter("blur_radius_multiplier")]
        [LocalizedDescription(nameof(String.MethodBlurRadiusMultiplierDesc))]
        [LocalizedDisplayName(nameof(String.MethodBlurRadiusMultiplier))]
        public float BlurRadiusMultiplier
        {
            get => blur_radius_multiplier;
            set
            {
                // Same 0.1 to 100 bounds as the brush multiplier.
                ValidateAndSetValue(ref blur_radius_multiplier, value, 0.1f, 100f, nameof(BlurRadiusMultiplier));
            }
        }

        public SQMethodOilPaint() : base()
        {
            // Both defaults of 1.0 lie inside the setters' bounds.
            BrushRadiusMultiplier = 1.0f;
            BlurRadiusMultiplier = 1.0f;
        }
    }
}
