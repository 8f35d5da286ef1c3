using static PhotoTestTool2.Entities.UserImage;

namespace PhotoTestTool2.Entities
{
	/// <summary>
	/// UserImage's type checks in the form callers use on a type (ui.UserImageType.IsFixedRatioType()).
	/// </summary>
	public static class UserImageTypeExtensions
	{
		/// <summary>
		/// Forwards to UserImage. These use HasFlag, so combined types such as FIXED_RATIO_FRAME
		/// pass.
		/// </summary>
		public static bool IsFixedRatioType(this UserImageType type) => UserImage.IsFixedRatioType(type);

		public static bool IsDisplacementMapType(this UserImageType type) => UserImage.IsDisplacementMapType(type);
	}
}
