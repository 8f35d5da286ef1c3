/*
 * Maps Photoshop blend modes to localized display names taken from the string resources, as an
 * extension method on PsBlendMode.
 */
using Photoshop;

namespace PhotoTestTool2.Localization
{
	/// <summary>
	/// Holds only the extension method, which reads the current resource strings on each call, so
	/// the text follows the UI culture in effect when the name is requested.
	/// </summary>
	public static class LocalizedBlendMode
	{
		/// <summary>
		/// Each listed mode returns the resource string of the same name; the arms are grouped
		/// darken, lighten, contrast, comparison, component and colour modes, with pass-through,
		/// normal and dissolve first.
		/// </summary>
		public static string GetLocalizedName(this PsBlendMode mode)
		{
			// Any mode without an arm falls back to the enum's own name through ToString, so the
			// method never throws for an unexpected value. A value that isn't defined in the enum
			// at all appears as its number.
			return mode switch
			{
				PsBlendMode.PsBlendModePassThrough => Properties.StringResources.PsBlendModePassThrough,
				PsBlendMode.PsBlendModeNormalBlend => Properties.StringResources.PsBlendModeNormalBlend,
				PsBlendMode.PsBlendModeDissolve    => Properties.StringResources.PsBlendModeDissolve,

				PsBlendMode.PsBlendModeDarken      => Properties.StringResources.PsBlendModeDarken,
				PsBlendMode.PsBlendModeMultiply    => Properties.StringResources.PsBlendModeMultiply,
				PsBlendMode.PsBlendModeColorBurn   => Properties.StringResources.PsBlendModeColorBurn,
				PsBlendMode.PsBlendModeLinearBurn  => Properties.StringResources.PsBlendModeLinearBurn,

				PsBlendMode.PsBlendModeLighten     => Properties.StringResources.PsBlendModeLighten,
				PsBlendMode.PsBlendModeScreen      => Properties.StringResources.PsBlendModeScreen,
				PsBlendMode.PsBlendModeColorDodge  => Properties.StringResources.PsBlendModeColorDodge,
				PsBlendMode.PsBlendModeLinearDodge => Properties.StringResources.PsBlendModeLinearDodge,

				PsBlendMode.PsBlendModeOverlay     => Properties.StringResources.PsBlendModeOverlay,
				PsBlendMode.PsBlendModeSoftLight   => Properties.StringResources.PsBlendModeSoftLight,
				PsBlendMode.PsBlendModeHardLight   => Properties.StringResources.PsBlendModeHardLight,
				PsBlendMode.PsBlendModeVividLight  => Properties.StringResources.PsBlendModeVividLight,
				PsBlendMode.PsBlendModeLinearLight => Properties.StringResources.PsBlendModeLinearLight,
				PsBlendMode.PsBlendModePinLight    => Properties.StringResources.PsBlendModePinLight,
				PsBlendMode.PsBlendModeHardMix     => Properties.StringResources.PsBlendModeHardMix,

				PsBlendMode.PsBlendModeDifference    => Properties.StringResources.PsBlendModeDifference,
				PsBlendMode.PsBlendModeExclusion     => Properties.StringResources.PsBlendModeExclusion,
				PsBlendMode.PsBlendModeSubtract      => Properties.StringResources.PsBlendModeSubtract,
				PsBlendMode.PsBlendModeDivide        => Properties.StringResources.PsBlendModeDivide,

				PsBlendMode.PsBlendModeHue           => Properties.StringResources.PsBlendModeHue,
				PsBlendMode.PsBlendModeSaturationBlend => Properties.StringResources.PsBlendModeSaturationBlend,
				PsBlendMode.PsBlendModeColorBlend    => Properties.StringResources.PsBlendModeColorBlend,
				PsBlendMode.PsBlendModeLuminosity    => Properties.StringResources.PsBlendModeLuminosity,

				PsBlendMode.PsBlendModeLighterColor  => Properties.StringResources.PsBlendModeLighterColor,
				PsBlendMode.PsBlendModeDarkerColor   => Properties.StringResources.PsBlendModeDarkerColor,

				_ => mode.ToString(),
			};
		}
	}
}
