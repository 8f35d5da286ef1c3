/*
 * Classifies photo layers by the prefix at the start of their names, and builds or rewrites such
 * names. A name is matched against the prefix constants from most to least specific, because
 * shorter prefixes such as "SQ" and "FSQ" are the leading part of longer ones, and the match
 * yields a UserImageType flag combination. GetPrefix and GetDefaultName go the other way, from a
 * type back to a prefix or a full default name. The flag helpers answer questions about a type.
 * ReplacePrefix, driven by the remove and add maps, switches the displacement-map or fixed-ratio
 * marker on a name while keeping the text after the prefix.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2.Entities
{
	public static class UserImage
	{
		#region Новые префиксы для отдельных видов слоёв

		/// <summary>
		/// Типы фотослоёв, задаваемых пользователем, которые могут быть в документе\сборке ФК.
		/// </summary>
		[Flags]
		public enum UserImageType : int
		{
			/// <summary>
			/// Zero value: GetUserPhotoRegionType returns it when no prefix matches, while
			/// GetPrefix and GetDefaultName throw ArgumentException for it.
			/// </summary>
			[LocalizedDescription("UserImageTypeNone")]
			NONE = 0,
			[LocalizedDescription("UserImageTypeFrame")]
			FRAME = 1,
			[LocalizedDescription("UserImageTypeFace")]
			FACE = 2,
			[LocalizedDescription("UserImageTypeFigure")]
			FIGURE = 4,
			[LocalizedDescription("UserImageTypeDisplacementMap")]
			DISPLACEMENT_MAP = 8,
			[LocalizedDescription("UserImageTypeCropped")]
			CROPPED = 16,
			[LocalizedDescription("UserImageTypeFixedRatio")]
			FIXED_RATIO = 32,
			/// <summary>
			/// Combined members are bitwise ORs of the single flags, so DISPLACEMENT_MAP_FRAME is 1
			/// | 8 = 9, and both HasFlag(FRAME) and HasFlag(DISPLACEMENT_MAP) hold for it.
			/// </summary>
			[LocalizedDescription("UserImageTypeFrameDisplacementMap")]
			DISPLACEMENT_MAP_FRAME = FRAME | DISPLACEMENT_MAP,
			[LocalizedDescription("UserImageTypeFrameFixedRatio")]
			FIXED_RATIO_FRAME = FRAME | FIXED_RATIO,
			[LocalizedDescription("UserImageTypeFigureDisplacementMap")]
			DISPLACEMENT_MAP_FIGURE = FIGURE | DISPLACEMENT_MAP,
			[LocalizedDescription("UserImageTypeFigureFixedRatio")]
			FIXED_RATIO_FIGURE = FIGURE | FIXED_RATIO,
			[LocalizedDescription("UserImageTypeFigureCropped")]
			FIGURE_CROPPED = FIGURE | CROPPED,
			/// <summary>
			/// FIXED_RATIO_FIGURE_CROPPED is 4 | 16 | 32 = 52, so it passes the FIGURE, CROPPED and
			/// FIXED_RATIO tests.
			/// </summary>
			[LocalizedDescription("UserImageTypeFigureCroppedFixedRatio")]
			FIXED_RATIO_FIGURE_CROPPED = FIGURE | CROPPED | FIXED_RATIO,
			[LocalizedDescription("UserImageTypeFigureCroppedDisplacementMap")]
			DISPLACEMENT_MAP_FIGURE_CROPPED = FIGURE | CROPPED | DISPLACEMENT_MAP,

			/// <summary>
			/// These aliases share the values of FRAME, FACE, FIGURE and FIGURE_CROPPED, so
			/// switches and comparisons treat them identically, while Enum.ToString on such a
			/// value, as in the exception messages below, may print either name.
			/// </summary>
			Frame = FRAME,
			Face = FACE,
			Figure = FIGURE,
			FigureCropped = FIGURE_CROPPED,
		}

		/// <summary>
		/// Префикс для слоёв типа область вписывания лица.
		/// </summary>
		public const string facePrefix = "Область Вписывания Лица";
		/// <summary>
		/// Префикс для слоёв типа область вписывания лица, имена которых локализованы на англ. язык.
		/// </summary>
		public const string facePrefixEn = "Face Region";

		/// <summary>
		/// Префикс для слоёв, показывающих область коррекции цвета грани рамки.
		/// </summary>
		public const string faceCorrectionColorName = "Цвет Коррекции";
		/// <summary>
		/// Префикс для слоёв, показывающих область коррекции цвета грани рамки, имена которых локализованы на англ. язык.
		/// </summary>
		public const string faceCorrectionColorNameEn = "Correction Color";

		/// <summary>
		/// Префикс для слоёв типа фотография для рамки
		/// </summary>
		public const string framePrefix = "SQ";

		/// <summary>
		/// Префикс для слоёв типа фотография для рамки с картой смещения
		/// </summary>
		public const string frameWithDisplacementMapPrefix = framePrefix + "_DM";

		/// <summary>
		/// Префикс для слоёв типа фотография для рамки фиксированного отношения
		/// </summary>
		public const string frameWithFixedRatioPrefix = framePrefix + "_FR";

		/// <summary>
		/// Префикс для слоёв типа фотография для фигуры
		/// </summary>
		public const string figurePrefix = "F" + framePrefix;

		/// <summary>
		/// Префикс для слоёв типа фотография для фигуры с картой смещения
		/// </summary>
		public const string figureWithDisplacementMapPrefix = figurePrefix + "_DM";

		/// <summary>
		/// Префикс для слоёв типа фотография для фигуры фиксированного отношения
		/// </summary>
		public const string figureWithFixedRatioPrefix = figurePrefix + "_FR";

		/// <summary>
		/// Префикс для слоёв типа фотография для фигуры обрезанной рамкой
		/// </summary>
		public const string figureCroppedPrefix = "FSQR";

		/// <summary>
		/// Префикс для слоёв типа фотография для фигуры обрезанной рамкой с картой смещения
		/// </summary>
		public const string figureCroppedWithDisplacementMapPrefix = figureCroppedPrefix + "_DM";

		/// <summary>
		/// Префикс для слоёв типа фотография для фигуры обрезанной рамкой фиксированного отношения
		/// </summary>
		public const string figureCroppedWithFixedRatioPrefix = figureCroppedPrefix + "_FR";

		#endregion Новые префиксы для отдельных видов слоёв

		/// <summary>
		/// Default names are the prefix, one space and a localized resource string, computed once
		/// at type initialization; changing the UI culture afterwards does not change them.
		/// </summary>
		public static readonly string FrameDefaultName = UserImage.framePrefix + " " + StringResources.UserImageFrameDefaultName;
		public static readonly string FrameWithDisplacementMapDefaultName = UserImage.frameWithDisplacementMapPrefix + " " + StringResources.UserImageFrameDefaultName;
		public static readonly string FrameWithFixedRatioDefaultName = UserImage.frameWithFixedRatioPrefix + " " + StringResources.UserImageFrameDefaultName;
		/// <summary>
		/// The face default name is the bare prefix, facePrefixEn or facePrefix, chosen by the UI
		/// culture at the moment the type is initialized.
		/// </summary>
		public static readonly string FaceDefaultName = LocalizationUtils.IsEnglishUICulture() ? UserImage.facePrefixEn : UserImage.facePrefix;
		public static readonly string FaceCorrectionColorDefaultName = LocalizationUtils.IsEnglishUICulture() ? UserImage.faceCorrectionColorNameEn : UserImage.faceCorrectionColorName;
		public static readonly string FigureDefaultName = UserImage.figurePrefix + " " + StringResources.UserImageFigureDefaultName;
		public static readonly string FigureWithDisplacementMapDefaultName = UserImage.figureWithDisplacementMapPrefix + " " + StringResources.UserImageFigureDefaultName;
		public static readonly string FigureWithFixedRatioDefaultName = UserImage.figureWithFixedRatioPrefix + " " + StringResources.UserImageFrameDefaultName;
		public static readonly string FigureCroppedDefaultName = UserImage.figureCroppedPrefix + " " + StringResources.UserImageFigureDefaultName;
		public static readonly string FigureCroppedWithDisplacementMapDefaultName = UserImage.figureCroppedWithDisplacementMapPrefix + " " + StringResources.UserImageFigureDefaultName;
		public static readonly string FigureCroppedWithFixedRatioDefaultName = UserImage.figureCroppedWithFixedRatioPrefix + " " + StringResources.UserImageFrameDefaultName;

		/// <summary>
		/// Индекс слоя без обводки, невалидный для картинок.
		/// </summary>
		public const short InvalidIndex = -1;

		/// <summary>
		/// Also true for cropped, displacement-map and fixed-ratio names, because their prefixes
		/// begin with "SQ" or "FSQ"; a null name throws NullReferenceException from StartsWith.
		/// </summary>
		public static bool IsUserImageName(string name)
		{
			return UserImage.IsFrameName(name) || UserImage.IsFigureName(name) || UserImage.IsFaceName(name);
		}

		/// <summary>
		/// Matches only the three displacement-map prefixes "SQ_DM", "FSQ_DM" and "FSQR_DM".
		/// </summary>
		public static bool IsDisplacementMapName(string name)
		{
			return UserImage.IsFrameWithDMName(name) || UserImage.IsFigureWithDMName(name) || UserImage.IsFigureCroppedWithDMName(name);
		}

		/// <summary>
		/// StartsWith without a StringComparison is case-sensitive and culture-sensitive; this test
		/// is also true for "SQ_DM" and "SQ_FR" names, so callers needing the exact kind must test
		/// the longer prefixes first.
		/// </summary>
		public static bool IsFrameName(string name)
		{
			return name.StartsWith(UserImage.framePrefix);
		}

		public static bool IsFrameWithDMName(string name)
		{
			return name.StartsWith(UserImage.frameWithDisplacementMapPrefix);
		}

		/// <summary>
		/// Unlike the plain frame, figure and displacement-map tests, the fixed-ratio tests ignore
		/// case, so "sq_fr" also matches.
		/// </summary>
		private static bool IsFrameWithFixedRatioName(string name)
		{
			return name.StartsWith(UserImage.frameWithFixedRatioPrefix, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Also true for every "FSQR" name, because "FSQR" starts with "FSQ".
		/// </summary>
		public static bool IsFigureName(string name)
		{
			return name.StartsWith(UserImage.figurePrefix);
		}

		public static bool IsFigureWithDMName(string name)
		{
			return name.StartsWith(UserImage.figureWithDisplacementMapPrefix);
		}

		public static bool IsFigureWithFixedRatioName(string name)
		{
			return name.StartsWith(UserImage.figureWithFixedRatioPrefix, StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsFigureCroppedName(string name)
		{
			return name.StartsWith(UserImage.figureCroppedPrefix);
		}

		public static bool IsFigureCroppedWithDMName(string name)
		{
			return name.StartsWith(UserImage.figureCroppedWithDisplacementMapPrefix);
		}

		public static bool IsFigureCroppedWithFixedRatioName(string name)
		{
			return name.StartsWith(UserImage.figureCroppedWithFixedRatioPrefix, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Accepts either spelling of the face prefix, ignoring case.
		/// </summary>
		public static bool IsFaceName(String name)
		{
			return name.StartsWith(UserImage.facePrefix, StringComparison.OrdinalIgnoreCase) || name.StartsWith(UserImage.facePrefixEn, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Ordered from most to least specific within each family: a frame or figure name with
		/// "_DM" or "_FR" also passes the plain test, and "FSQR" names pass IsFigureName, so the
		/// cropped entries must come before the figure entries. The final always-true entry means
		/// First below always finds a match.
		/// </summary>
		private static readonly IReadOnlyList<(Func<string, bool> test, UserImageType type)> userPhotoRegionTypeMap = new List<(Func<string, bool>, UserImageType)>
		{
			(IsFrameWithDMName, UserImageType.DISPLACEMENT_MAP_FRAME),
			(IsFrameWithFixedRatioName, UserImageType.FIXED_RATIO_FRAME),
			(IsFrameName, UserImageType.FRAME),
			(IsFaceName, UserImageType.FACE),
			(IsFigureCroppedWithDMName, UserImageType.DISPLACEMENT_MAP_FIGURE_CROPPED),
			(IsFigureCroppedWithFixedRatioName, UserImageType.FIXED_RATIO_FIGURE_CROPPED),
			(IsFigureCroppedName, UserImageType.FIGURE_CROPPED),
			(IsFigureWithDMName, UserImageType.DISPLACEMENT_MAP_FIGURE),
			(IsFigureWithFixedRatioName, UserImageType.FIXED_RATIO_FIGURE),
			(IsFigureName, UserImageType.FIGURE),
			(_ => true, UserImageType.NONE)
		};

		public static UserImageType GetUserPhotoRegionType(string layerName)
		{
			// Takes the first entry whose test accepts the name. Example: "FSQR_DM Photo" fails
			// the frame tests ("FSQR" does not start with "SQ") and the face test, then is caught
			// by IsFigureCroppedWithDMName, giving DISPLACEMENT_MAP_FIGURE_CROPPED.
			return userPhotoRegionTypeMap.First(x => x.test(layerName)).type;
		}

		public static string GetPrefix(UserImageType userImageType)
		{
			// Only the ten values listed map to a prefix; NONE, a lone DISPLACEMENT_MAP, CROPPED
			// or FIXED_RATIO flag and any other combination throw ArgumentException. For FACE the
			// result is the culture-dependent face default name.
			return userImageType switch
			{
				UserImageType.DISPLACEMENT_MAP_FIGURE_CROPPED => UserImage.figureCroppedWithDisplacementMapPrefix,
				UserImageType.DISPLACEMENT_MAP_FIGURE => UserImage.figureWithDisplacementMapPrefix,
				UserImageType.DISPLACEMENT_MAP_FRAME => UserImage.frameWithDisplacementMapPrefix,
				UserImageType.FIXED_RATIO_FRAME => UserImage.frameWithFixedRatioPrefix,
				UserImageType.FIXED_RATIO_FIGURE => UserImage.figureWithFixedRatioPrefix,
				UserImageType.FIXED_RATIO_FIGURE_CROPPED => UserImage.figureCroppedWithFixedRatioPrefix,
				UserImageType.FIGURE_CROPPED => UserImage.figureCroppedPrefix,
				UserImageType.FIGURE => UserImage.figurePrefix,
				UserImageType.FRAME => UserImage.framePrefix,
				UserImageType.FACE => UserImage.FaceDefaultName,
				_ => throw new ArgumentException($"{userImageType} user image type is not supported", nameof(userImageType))
			};
		}

		public static string GetDefaultName(UserImageType userImageType)
		{
			// Covers the same ten values as GetPrefix and throws for the rest; the face default
			// name is its bare prefix, while the others add a space and a localized word.
			return userImageType switch
			{
				UserImageType.DISPLACEMENT_MAP_FIGURE_CROPPED => FigureCroppedWithDisplacementMapDefaultName,
				UserImageType.DISPLACEMENT_MAP_FIGURE => FigureWithDisplacementMapDefaultName,
				UserImageType.DISPLACEMENT_MAP_FRAME => FrameWithDisplacementMapDefaultName,
				UserImageType.FIXED_RATIO_FRAME => FrameWithFixedRatioDefaultName,
				UserImageType.FIXED_RATIO_FIGURE => FigureWithFixedRatioDefaultName,
				UserImageType.FIXED_RATIO_FIGURE_CROPPED => FigureCroppedWithFixedRatioDefaultName,
				UserImageType.FIGURE_CROPPED => FigureCroppedDefaultName,
				UserImageType.FIGURE => FigureDefaultName,
				UserImageType.FRAME => FrameDefaultName,
				UserImageType.FACE => FaceDefaultName,
				_ => throw new ArgumentException($"{userImageType} user image type is not supported", nameof(userImageType))

			};
		}

		/// <summary>
		/// Получение имени слоя без префикса.
		/// <remarks>
		/// Метод не проверяет содержимое имени слоя. Для фотослоя алгоритм таков:
		/// <para/>1) среди префиксов (сравнение начала строки <paramref name="name"/> с заранее известными строками) для разных типов слоёв
		/// идентифицируется конкретный тип (префиксы уже описывают, какие свойства должен иметь,
		/// например, слой с фотографией рамки FSQ). К этому моменту слой уже заведомо является фотослоем по использованию класса этим методом (из этой библиотеки или снаружи).
		/// <para/>2) secondary effect: вырезается префикс из имени и возвращается имя без префикса
		/// <para/>Можно убрать secondary effect и такая шаблонность при необходимости.
		/// </remarks>
		/// </summary>
		/// <param name="name">имя слоя</param>
		public static string GetUnprefixedLayerName(string name)
		{
			// Stays empty when no prefix matches, so Substring(0) returns the name unchanged.
			string prefix = String.Empty;

			// Tests run in the same order as userPhotoRegionTypeMap, so the longest matching
			// prefix is cut. Example: "SQ_DM Frame" matches the first test, the prefix length is
			// 5, and the result is " Frame", keeping its leading space.
			if (IsFrameWithDMName(name))
				prefix = UserImage.frameWithDisplacementMapPrefix;
			else if (IsFrameWithFixedRatioName(name))
				prefix = UserImage.frameWithFixedRatioPrefix;
			else if (IsFrameName(name))
				prefix = UserImage.framePrefix;
			else if (IsFigureCroppedWithDMName(name))
				prefix = UserImage.figureCroppedWithDisplacementMapPrefix;
			else if (IsFigureCroppedWithFixedRatioName(name))
				prefix = UserImage.figureCroppedWithFixedRatioPrefix;
			else if (IsFigureCroppedName(name))
				prefix = UserImage.figureCroppedPrefix;
			else if (IsFigureWithDMName(name))
				prefix = UserImage.figureWithDisplacementMapPrefix;
			else if (IsFigureWithFixedRatioName(name))
				prefix = UserImage.figureWithFixedRatioPrefix;
			else if (IsFigureName(name))
				prefix = UserImage.figurePrefix;
			else if (IsFaceName(name))
			{
				// IsFaceName accepts both spellings, so the matching one is found again to cut the
				// right number of characters.
				if (name.StartsWith(UserImage.facePrefix, StringComparison.OrdinalIgnoreCase))
					prefix = UserImage.facePrefix;
				else
					prefix = UserImage.facePrefixEn;
			}

			return name.Substring(prefix.Length);
		}

		/// <summary>
		/// HasFlag checks the DISPLACEMENT_MAP bit (8), so this is true for all three combined
		/// displacement-map values and false for NONE.
		/// </summary>
		public static bool IsDisplacementMapType(UserImageType type) =>
			type.HasFlag(UserImageType.DISPLACEMENT_MAP);

		/// <summary>
		/// FIGURE_CROPPED and its variants pass through the FIGURE bit; FACE and NONE do not.
		/// </summary>
		public static bool IsDisplacementMapSupported(UserImageType type) =>
			type.HasFlag(UserImageType.FIGURE) || type.HasFlag(UserImageType.FRAME);

		public static bool IsFigureType(UserImageType type) =>
			type.HasFlag(UserImageType.FIGURE);

		public static bool IsFrameType(UserImageType type) =>
			type.HasFlag(UserImageType.FRAME);

		public static bool IsFaceType(UserImageType type) =>
			type.HasFlag(UserImageType.FACE);

		public static bool IsFixedRatioType(UserImageType type) =>
			type.HasFlag(UserImageType.FIXED_RATIO);

		/// <summary>
		/// Classifies the name first, so a name already carrying "_DM" or "_FR" still counts as
		/// supported, since its type keeps the FRAME or FIGURE bit; unknown names give NONE and
		/// false.
		/// </summary>
		public static bool IsDisplacementMapSupported(string layerName) => IsDisplacementMapSupported(UserImage.GetUserPhotoRegionType(layerName));

		public static bool IsFixedRatioSupported(string layerName) => IsFixedRatioSupported(UserImage.GetUserPhotoRegionType(layerName));

		/// <summary>
		/// Same flag test as IsDisplacementMapSupported(UserImageType): any type with the FIGURE or
		/// FRAME bit, including cropped figures.
		/// </summary>
		public static bool IsFixedRatioSupported(UserImageType type) =>
			type.HasFlag(UserImageType.FIGURE) || type.HasFlag(UserImageType.FRAME);

		/// <summary>
		/// Each pair maps a displacement-map prefix to its base prefix.
		/// </summary>
		private static readonly IReadOnlyList<(string needed, string replacement)> removeDisplacementMapPrefixMap = new List<(string, string)>
		{
			("SQ_DM", "SQ"),
			("FSQR_DM", "FSQR"),
			("FSQ_DM", "FSQ")
		};

		/// <summary>
		/// Swapping each pair makes the add map test "SQ", "FSQR", "FSQ" in that order. "FSQR" must
		/// stay ahead of "FSQ", because every "FSQR" name also starts with "FSQ" and would
		/// otherwise get "FSQ_DM".
		/// </summary>
		private static readonly IReadOnlyList<(string needed, string replacement)> addDisplacementMapPrefixMap =
			removeDisplacementMapPrefixMap
			.Select(x => (x.replacement, x.needed)).ToList();

		private static readonly IReadOnlyList<(string needed, string replacement)> removeFixedRatioPrefixMap = new List<(string, string)>
		{
			("SQ_FR", "SQ"),
			("FSQR_FR", "FSQR"),
			("FSQ_FR", "FSQ")
		};

		/// <summary>
		/// Reversed the same way, keeping "FSQR" ahead of "FSQ" for the same reason.
		/// </summary>
		private static readonly IReadOnlyList<(string needed, string replacement)> addFixedRatioPrefixMap =
			removeFixedRatioPrefixMap
				.Select(x => (x.replacement, x.needed)).ToList();

		/// <summary>
		/// Rebuilds the name from the first entry whose needed prefix it starts with: the
		/// replacement plus whatever GetUnprefixedLayerName leaves after the longest known prefix.
		/// That cut removes any existing "_DM" or "_FR" marker, so adding one marker drops the
		/// other, e.g. AddDisplacementMapPrefix("SQ_FR Photo") matches "SQ" and yields "SQ_DM
		/// Photo".
		/// </summary>
		private static string ReplacePrefix(string layerName, IReadOnlyList<(string needed, string replacement)> prefixesMap)
		{
			foreach ((var needed, var replacement) in prefixesMap)
			{
				if (layerName.StartsWith(needed))
				{
					// Adding a marker the name already has gives the same name back: "SQ_DM Photo"
					// matches "SQ", loses "SQ_DM" in the cut and regains it.
					return replacement + GetUnprefixedLayerName(layerName);
				}
			}
			// Names matching no entry, including face names and names with no known prefix, come
			// back unchanged.
			return layerName;
		}

		public static string RemoveDisplacementMapPrefix(string layerName)
		{
			return ReplacePrefix(layerName, removeDisplacementMapPrefixMap);
		}

		public static string AddDisplacementMapPrefix(string layerName)
		{
			return ReplacePrefix(layerName, addDisplacementMapPrefixMap);
		}

		public static string AddFixedRatioPrefix(string layerName)
		{
			return ReplacePrefix(layerName, addFixedRatioPrefixMap);
		}

		/// <summary>
		/// Example: "FSQ_FR Photo" matches the entry "FSQ_FR", is cut to " Photo" and returns "FSQ
		/// Photo".
		/// </summary>
		public static string RemoveFixedRatioPrefix(string layerName)
		{
			return ReplacePrefix(layerName, removeFixedRatioPrefixMap);
		}

		public static bool ContainsDisplacementMapPrefix(string layerName)
		{
			// Case-sensitive test for any of the three displacement-map prefixes, without
			// classifying the rest of the name.
			return layerName.StartsWith(frameWithDisplacementMapPrefix) ||
				layerName.StartsWith(figureCroppedWithDisplacementMapPrefix) ||
				layerName.StartsWith(figureWithDisplacementMapPrefix);
		}

		public static bool ContainsFixedRatioPrefix(string layerName)
		{
			// Case-sensitive here, unlike the IsFrameWithFixedRatioName family, which ignores
			// case.
			return layerName.StartsWith(frameWithFixedRatioPrefix) ||
				layerName.StartsWith(figureCroppedWithFixedRatioPrefix) ||
				layerName.StartsWith(figureWithFixedRatioPrefix);
		}

		/// <summary>
		/// Enumerates the face, frame, figure and cropped figure prefixes, with their displacement map variants.
		/// </summary>
		public static IEnumerable<string> EnumerateAllUserImagePrefixes()
		{
			// Yielded lazily on each enumeration; both face spellings are produced whatever the UI
			// culture, and the fixed-ratio prefixes are not part of the sequence.
			yield return facePrefix;
			yield return facePrefixEn;
			yield return framePrefix;
			yield return frameWithDisplacementMapPrefix;
			yield return figurePrefix;
			yield return figureWithDisplacementMapPrefix;
			yield return figureCroppedPrefix;
			yield return figureCroppedWithDisplacementMapPrefix;
		}
	}
}
