/*
 * Supplies the localized display names for layer types and the default layer names, and sorts a
 * layer into a kind by how its name begins. Sticker and image default names follow the current UI
 * culture. The Is... checks accept both the Russian and the English prefix, so a name keeps its
 * kind under either UI language.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Properties;
using System.Collections.Generic;

namespace PhotoTestTool2.Entities
{
	public static class Layers
	{
		public const string stickerPrefix = "Стикер";
		public const string stickerPrefixEn = "Sticker";
		public const string imagePrefix = "Изображение";
		public const string imagePrefixEn = "Image";

		public static string GraphicLayerTypeName => StringResources.LayerTypeNameGraphic;
		public static string UserImageLayerTypeName => StringResources.LayerTypeNameUserPhoto;
		public static string SpriteLayerTypeName => StringResources.LayerTypeNameSprite;
		public static string MaskLayerTypeName => StringResources.LayerTypeNameMask;
		public static string DisplacementMapLayerTypeName => StringResources.LayerTypeNameDisplacementMap;
		public static string ImageLayerTypeName => StringResources.LayerTypeNameImage;
		public static string FaceWarpMeshLayerTypeName => StringResources.LayerTypeNameFaceWarpMesh;

		/// <summary>
		/// The culture is checked each time this is read, so the prefix follows the UI language at
		/// that moment.
		/// </summary>
		public static string StickerDefaultPrefix => LocalizationUtils.IsEnglishUICulture() ? stickerPrefixEn : stickerPrefix;
		public static string StickerDefaultName => StickerDefaultPrefix;

		public static bool IsStickerName(string name)
		{
			// The match is case-insensitive and ordinal, so "sticker 3" and "Стикер 3" both match
			// whatever the UI language is, and a null name throws.
			return name.StartsWith(stickerPrefix, System.StringComparison.OrdinalIgnoreCase) ||
				name.StartsWith(stickerPrefixEn, System.StringComparison.OrdinalIgnoreCase);
		}

		public static string ImageDefaultPrefix => LocalizationUtils.IsEnglishUICulture() ? imagePrefixEn : imagePrefix;
		public static string ImageDefaultName => ImageDefaultPrefix;

		public static bool IsImageLayerName(string name)
		{
			return name.StartsWith(imagePrefix, System.StringComparison.OrdinalIgnoreCase) ||
				name.StartsWith(imagePrefixEn, System.StringComparison.OrdinalIgnoreCase);
		}

		public static string FaceWarpMeshDefaultPrefix => "FWM";
		/// <summary>
		/// The result is "FWM " followed by the localized type name, and IsFaceWarpMeshLayerName
		/// checks only the "FWM" part, so the name matches in every language.
		/// </summary>
		public static string FaceWarpMeshDefaultName => FaceWarpMeshDefaultPrefix + " " + FaceWarpMeshLayerTypeName;

		public static bool IsFaceWarpMeshLayerName(string name)
		{
			return name.StartsWith(FaceWarpMeshDefaultPrefix, System.StringComparison.OrdinalIgnoreCase);
		}

		public static string GraphicLayerDefaultName => StringResources.GraphicLayerDefaultName;

		public static bool IsGraphicLayerName(string name)
		{
			// Any name that is not a sticker or image name counts as graphic, and that includes
			// "FWM ..." names and an empty string.
			return !IsStickerName(name) && !IsImageLayerName(name);
		}

		/// <summary>
		/// Yields all five fixed prefixes in both languages, whatever the current UI culture is.
		/// </summary>
		public static IEnumerable<string> EnumerateAllLayersPrefixes()
		{
			yield return stickerPrefix;
			yield return stickerPrefixEn;
			yield return imagePrefix;
			yield return imagePrefixEn;
			yield return FaceWarpMeshDefaultPrefix;
		}
	}
}
