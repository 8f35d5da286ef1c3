/*
 * Declares the settings object for the "cartoon" image method: it holds the tunable values for
 * quantization, bilateral filtering, borders, colour and resizing. Each property carries a
 * MethodParameter key in snake_case, along with localized name and description keys. The numeric
 * properties pass every assignment, with its lower and upper bounds, to ValidateAndSetValue from
 * SQMethodBlendable. The boolean and colour properties are plain auto-properties with no bounds.
 * The constructor fills all fields with defaults through the same setters.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// The Method attribute takes the MethodName constant, so the identifier is written only once
    /// and the attribute follows any change to it.
    /// </summary>
    [PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoon"), LocalizedDescription("MethodCartoonDesc"), Method(MethodName)]
    public class SQMethodCartoon : SQMethodBlendable
    {
        public const string MethodName = "cartoon";
        /// <summary>
        /// The defaults are assigned through the properties, not the backing fields, so each one
        /// passes through ValidateAndSetValue. If a range below is narrowed, the matching default
        /// here must still lie inside it.
        /// </summary>
        public SQMethodCartoon()
        {
            QuantLevels = 4;
            UseAnisotropic = false;
            UseMedianCut = true;
            FillSolidColor = false;
            // Color.FromArgb with three arguments gives an opaque mid grey with alpha 255. The
            // property is nullable, so callers may also clear it to null.
            TargetColor = System.Drawing.Color.FromArgb(128, 128,128);
            BorderWidth = 0;
            BorderDensity = 1;
            ColorIntensity = 0.5f;
            Bilateral = 5;
            BilateralRad = 30;
            BilateralSearch = 5;
            BorderBlur = 1;
            Displacement = 5;
            Radius = 5;
            ResizeTo = 0;
        }
        int _quantLevels;

        /// <summary>
        /// Bounds are 1 and 100, and the constructor's default of 4 lies well inside them.
        /// </summary>
        [MethodParameter("quant_levels"), LocalizedDescription("MethodCartoonQuantLevelsDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonQuantLevels")]
        public int QuantLevels { get => _quantLevels; set => ValidateAndSetValue(ref _quantLevels, value, 1, 100); }

        [MethodParameter("use_anisotropic"), LocalizedDescription("MethodCartoonUseAnisotropicDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonUseAnisotropic")]
        public bool UseAnisotropic { get; set; }

        [MethodParameter("use_median_cut"), PhotoTestTool2.Localization.LocalizedDescription("MethodCartoonUseMedianCutDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonUseMedianCut")]
        public bool UseMedianCut { get; set; }

        [MethodParameter("fill_solid_color"), LocalizedDescription("MethodCartoonFillSolidColorDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonFillSolidColor")]
        public bool FillSolidColor { get; set; }

        [MethodParameter("target_color"), LocalizedDescription("MethodCartoonTargetColorDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonTargetColor")]
        public System.Drawing.Color? TargetColor { get; set; }

        /// <summary>
        /// Backing field for BorderWidth; its name differs from the property's name.
        /// </summary>
        float _border;

        /// <summary>
        /// Bounds are 0 and 7. The default of 0 sits exactly on the lower bound.
        /// </summary>
        [MethodParameter("border_width"), LocalizedDescription("MethodCartoonBorderWidthDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonBorderWidth")]
        public float BorderWidth { get => _border; set => ValidateAndSetValue(ref _border, value, 0, 7); }

        float _borderDensity;
        /// <summary>
        /// The default of 1 equals the lower bound, so the narrowest allowed range is already in
        /// use.
        /// </summary>
        [MethodParameter("border_density"), LocalizedDescription("MethodCartoonBorderDensityDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonBorderDensity")]
        public float BorderDensity { get => _borderDensity; set => ValidateAndSetValue(ref _borderDensity, value, 1, 5); }

        float _colorIntensity;
        /// <summary>
        /// Bounds are 0 and 1. The default of 0.5 lies midway between them.
        /// </summary>
        [MethodParameter("color_intensity"), PhotoTestTool2.Localization.LocalizedDescription("MethodCartoonColorIntensityDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonColorIntensity")]
        public float ColorIntensity { get => _colorIntensity; set => ValidateAndSetValue(ref _colorIntensity, value, 0, 1); }

        int _bilateral;
        /// <summary>
        /// Browsable(false) hides this from property grids that honour that attribute. Unlike its
        /// neighbours, it has no LocalizedDisplayName.
        /// </summary>
        [MethodParameter("bilateral"), LocalizedDescription("MethodCartoonBilateralDesc"), System.ComponentModel.Browsable(false)]
        public int Bilateral { get => _bilateral; set => ValidateAndSetValue(ref _bilateral, value, 1, 100); }

        int _bilateral_rad;
        /// <summary>
        /// Also hidden through Browsable(false), although it does have display name and description
        /// keys.
        /// </summary>
        [MethodParameter("bilateral_rad"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonBilateralRad"), PhotoTestTool2.Localization.LocalizedDescription("MethodCartoonBilateralRadDesc"), System.ComponentModel.Browsable(false)]
        public int BilateralRad { get => _bilateral_rad; set => ValidateAndSetValue(ref _bilateral_rad, value, 1, 100); }
        int _bilateral_search;
        /// <summary>
        /// Unlike Bilateral and BilateralRad, this one stays browsable.
        /// </summary>
        [MethodParameter("bilateral_search"), LocalizedDescription("MethodCartoonBilateralSearchDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonBilateralSearch")]
        public int BilateralSearch { get => _bilateral_search; set => ValidateAndSetValue(ref _bilateral_search, value, 1, 100); }

        float _borderBlur;
        /// <summary>
        /// The lower bound is 1, not 0, and the default of 1 sits on it.
        /// </summary>
        [MethodParameter("border_blur"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonBorderBlur"), PhotoTestTool2.Localization.LocalizedDescription("MethodCartoonBorderBlurDesc")]
        public float BorderBlur { get => _borderBlur; set => ValidateAndSetValue(ref _borderBlur, value, 1, 20); }

        float _displacement;
        [MethodParameter("displacement"), LocalizedDescription("MethodCartoonDisplacementDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonDisplacement")]
        public float Displacement { get => _displacement; set => ValidateAndSetValue(ref _displacement, value, 0, 20); }

        int _radius;
        /// <summary>
        /// Hidden from property grids like the bilateral values, with bounds 1 and 100.
        /// </summary>
        [MethodParameter("radius"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonRadius"), PhotoTestTool2.Localization.LocalizedDescription("MethodCartoonRadiusDesc"), System.ComponentModel.Browsable(false)]
        public int Radius { get => _radius; set => ValidateAndSetValue(ref _radius, value, 1, 100); }
        int _resizeTo;
        /// <summary>
        /// Bounds are 0 and 1000, and the default of 0 is the lower bound.
        /// </summary>
        [MethodParameter("resize_to"), LocalizedDescription("MethodCartoonResizeToDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodCartoonResizeTo")]
        public int ResizeTo { get => _resizeTo; set => ValidateAndSetValue(ref _resizeTo, value, 0, 1000); }
    }
}
