/*
 * Converts an image slot between its XML form and an in-memory model. The constructor turns
 * one-based order numbers into zero-based ones and unpacks two strings: a comma-separated exact
 * size with layout, and a space-separated auto-crop spec with a mask type, an align mode for face
 * or head masks, and four margins. ToXmlModel reverses each step, so a value that parsed is
 * written back in the same format. A packed string that fails to parse leaves its related
 * properties null. The extension class maps crop mask names to DynamicMaskKind values in both
 * directions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using PhotoTestTool2.TemplateExport.Xml;
namespace PhotoTestTool2.TemplateExport
{
	public class InImage
	{
		/// <summary>
		/// The XmlEnum names are the tokens matched as the first word of SetAutoSize. Body pairs
		/// with DynamicMaskKind.FIGURE.
		/// </summary>
		public enum CropMaskTypeEnum
		{
			[System.Xml.Serialization.XmlEnum(Name = "BODY")]
			Body = 0,
			[System.Xml.Serialization.XmlEnum(Name = "FACE")]
			Face = 1,
			[System.Xml.Serialization.XmlEnum(Name = "HEAD")]
			Head = 2,
		}

		/// <summary>
		/// Parsing and writing both use these XmlEnum names, so the second SetAutoSize token must
		/// match them exactly as spelled.
		/// </summary>
		private enum CropAlignMode
		{
			[System.Xml.Serialization.XmlEnum(Name = "simple")]
			Simple,
			[System.Xml.Serialization.XmlEnum(Name = "alligned")]
			Aligned
		}

		/// <summary>
		/// Zero-based here, while the XML holds one-based values.
		/// </summary>
		public int Order { get; set; }
		public int? CopyOrder { get; set; }
		public int? SwapOrder { get; set; }
		public string? Load { get; set; }
		public int? MinWidth { get; set; }
		public int? MinHeight { get; set; }
		public int? MaxWidth { get; set; }
		public int? MaxHeight { get; set; }
		/// <summary>
		/// Set together, and only when SetSize parses in full.
		/// </summary>
		public int? ExactWidth { get; set; }
		public int? ExactHeight { get; set; }
		public ImageLayouts? ExactLayout { get; set; }
		/// <summary>
		/// The margins, SizeCropAlign and CropMaskKind are set together, and only when SetAutoSize
		/// parses in full.
		/// </summary>
		public int? SizeCropMarginTop { get; set; }
		public int? SizeCropMarginBottom { get; set; }
		public int? SizeCropMarginLeft { get; set; }
		public int? SizeCropMarginRight { get; set; }
		public bool? SizeCropAlign { get; set; }
		public DynamicMaskKind? CropMaskKind { get; set; }

		public InImage()
		{
		}

		public InImage(Xml.InImage inImage)
		{
			// Order is required: a missing XML Order makes .Value throw. An XML order of 1 becomes
			// 0.
			Order = FromOneBasedToZeroBased(inImage.Order)!.Value;
			CopyOrder = FromOneBasedToZeroBased(inImage.CopyOrder);
			SwapOrder = FromOneBasedToZeroBased(inImage.SwapOrder);
			Load = inImage.Load;

			if (!string.IsNullOrWhiteSpace(inImage.SetSize))
			{
				// Expects exactly three parts, for example "640,480,<layout>", where the third
				// part is an XmlEnum name of ImageLayouts.
				var setSizeParts = inImage.SetSize.Trim().Split(',');
				if (setSizeParts.Length == 3 && int.TryParse(setSizeParts[0], out var width) && int.TryParse(setSizeParts[1], out var height) && EnumExtensions.TryParseXmlEnum<ImageLayouts>(setSizeParts[2], out var layout))
				{
					ExactWidth = width;
					ExactHeight = height;
					ExactLayout = layout;
				}
			}

			if (!string.IsNullOrWhiteSpace(inImage.SetAutoSize))
			{
				// Splitting on single spaces means a doubled space adds an empty token and breaks
				// the length check.
				var autoSizeParts = inImage.SetAutoSize.Trim().Split(' ');

				// Five tokens for a body mask, for example "BODY 1 2 3 4". Six tokens for face or
				// head, for example "FACE simple 1 2 3 4".
				if (autoSizeParts.Length is >= 5 and <= 6 && EnumExtensions.TryParseXmlEnum<CropMaskTypeEnum>(autoSizeParts[0], out var maskType))
				{
					// && binds tighter than ||, so each mask type is paired with its own token
					// count.
					if (maskType == CropMaskTypeEnum.Body && autoSizeParts.Length == 5 || maskType is CropMaskTypeEnum.Face or CropMaskTypeEnum.Head && autoSizeParts.Length == 6)
					{
						int p;
						var success = false;
						CropAlignMode cropAlignMode;
						if (maskType == CropMaskTypeEnum.Body)
						{
							cropAlignMode = CropAlignMode.Simple;
							success = true;
							// p is the index of the first margin token: 1 when there is no align
							// token, 2 when there is one.
							p = 1;
						}
						else if (maskType is CropMaskTypeEnum.Face or CropMaskTypeEnum.Head)
						{
							// If the align token is unknown, success stays false and nothing from
							// SetAutoSize is kept.
							if (EnumExtensions.TryParseXmlEnum<CropAlignMode>(autoSizeParts[1], out cropAlignMode))
							{
								success = true;
							}

							p = 2;
						}
						else
						{
							throw new ArgumentOutOfRangeException();
						}

						// All four margins must parse, or none of the crop properties are set.
						if (success && int.TryParse(autoSizeParts[p], out var top) && int.TryParse(autoSizeParts[p + 1], out var bottom) && int.TryParse(autoSizeParts[p + 2], out var left) && int.TryParse(autoSizeParts[p + 3], out var right))
						{
							CropMaskKind = maskType.ToDynamicMaskKind();
							// A body mask always yields false, because it uses Simple.
							SizeCropAlign = cropAlignMode == CropAlignMode.Aligned;
							SizeCropMarginTop = top;
							SizeCropMarginBottom = bottom;
							SizeCropMarginLeft = left;
							SizeCropMarginRight = right;
						}
					}
				}
			}

			MinWidth = inImage.MinWidth;
			MinHeight = inImage.MinHeight;
			MaxWidth = inImage.MaxWidth;
			MaxHeight = inImage.MaxHeight;
		}

		public static InImage FromXmlModel(Xml.InImage inImage)
		{
			return new InImage(inImage);
		}

		public Xml.InImage ToXmlModel()
		{
			string? setSize = null;
			// The invariant culture keeps the numbers free of locale-specific formatting.
			if (ExactWidth is not null && ExactHeight is not null && ExactLayout is not null)
			{
				var singleWord = EnumExtensions.GetXmlEnumAttribute(ExactLayout.Value).Name;
				FormattableString setSizeFormattable = $"{ExactWidth.Value},{ExactHeight.Value},{singleWord}";
				setSize = setSizeFormattable.ToString(PhotoUtils.INVARIANT_CULTURE);
			}

			string? setAutoSize = null;
			// Requires a mask kind and all four margins.
			if (CropMaskKind is not null && new[] { SizeCropMarginTop, SizeCropMarginBottom, SizeCropMarginLeft, SizeCropMarginRight }.All(x => x is not null))
			{
				var maskTypeName = EnumExtensions.GetXmlEnumAttribute(CropMaskKind.Value.ToCropMaskType()).Name;
				var spaceBeforeMarginData = string.Empty;
				var alignModeName = string.Empty;
				// FIGURE gets no align token and no extra space, which gives "BODY 1 2 3 4". A
				// null SizeCropAlign writes the simple mode.
				if (CropMaskKind.Value is DynamicMaskKind.FACE or DynamicMaskKind.HEAD)
				{
					spaceBeforeMarginData = " ";
					alignModeName = EnumExtensions.GetXmlEnumAttribute(SizeCropAlign.GetValueOrDefault() ? CropAlignMode.Aligned : CropAlignMode.Simple).Name;
				}

				setAutoSize = $"{maskTypeName} {alignModeName}{spaceBeforeMarginData}{SizeCropMarginTop} {SizeCropMarginBottom} {SizeCropMarginLeft} {SizeCropMarginRight}";
			}

			return new Xml.InImage
			{
				Order = FromZeroBasedToOneBased(Order)!.Value,
				CopyOrder = FromZeroBasedToOneBased(CopyOrder),
				SwapOrder = FromZeroBasedToOneBased(SwapOrder),
				Load = Load,
				MinWidth = MinWidth,
				MinHeight = MinHeight,
				MaxWidth = MaxWidth,
				MaxHeight = MaxHeight,
				SetSize = setSize,
				SetAutoSize = setAutoSize
			};
		}

		/// <summary>
		/// Tells nullable analysis that the result is non-null whenever the input is.
		/// </summary>
		[return: NotNullIfNotNull(nameof(oneBasedOrder))]
		private static int? FromOneBasedToZeroBased(int? oneBasedOrder)
		{
			return oneBasedOrder is not null ? oneBasedOrder.Value - 1 : null;
		}

		[return: NotNullIfNotNull(nameof(zeroBasedOrder))]
		private static int? FromZeroBasedToOneBased(int? zeroBasedOrder)
		{
			return zeroBasedOrder is not null ? zeroBasedOrder.Value + 1 : null;
		}
	}

	public static class CropMaskTypeEnumExtensions
	{
		/// <summary>
		/// Throws for any DynamicMaskKind other than the three mapped ones, so ToXmlModel throws
		/// for such a CropMaskKind.
		/// </summary>
		public static InImage.CropMaskTypeEnum ToCropMaskType(this DynamicMaskKind maskKind)
		{
			return maskKind switch
			{
				DynamicMaskKind.FIGURE => InImage.CropMaskTypeEnum.Body,
				DynamicMaskKind.FACE => InImage.CropMaskTypeEnum.Face,
				DynamicMaskKind.HEAD => InImage.CropMaskTypeEnum.Head,
				_ => throw new ArgumentOutOfRangeException(nameof(maskKind), maskKind, null)
			};
		}

		public static DynamicMaskKind ToDynamicMaskKind(this InImage.CropMaskTypeEnum cropMaskType)
		{
			return cropMaskType switch
			{
				InImage.CropMaskTypeEnum.Body => DynamicMaskKind.FIGURE,
				InImage.CropMaskTypeEnum.Face => DynamicMaskKind.FACE,
				InImage.CropMaskTypeEnum.Head => DynamicMaskKind.HEAD,
				_ => throw new ArgumentOutOfRangeException(nameof(cropMaskType), cropMaskType, null)
			};
		}
	}
}
