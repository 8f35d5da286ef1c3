/*
 * Builds names for dynamic masks from the lowercased mask kind, an optional number for the mask
 * parts, and a frame or image index, with every number formatted invariantly. Both builders share
 * GetMaskPartsString, so the same bad mask type makes either of them throw.
 */
using PhotoTestTool2.TemplateExport;
using System;
using System.Globalization;

namespace PhotoTestTool2.Entities
{
	public static class MaskDetection
	{
		/// <summary>
		/// For example, FACE_SEGMENTS with MaskParts 5 and imageIndex 2 gives "face_segments_5_2".
		/// </summary>
		public static string GetDetectionMaskName(short imageIndex, DynamicMaskType maskType)
		{
			string maskKind = maskType.MaskKind.ToString().ToLowerInvariant();
			string maskPartsString = GetMaskPartsString(maskType);
			string imageIndexString = imageIndex.ToString(CultureInfo.InvariantCulture);

			return maskKind + maskPartsString + "_" + imageIndexString;
		}

		public static string GetOutputMaskName(int frameIndex, uint insertImageId, DynamicMaskType maskType, TemplateOrientation orientation)
		{
			string orientationString = orientation.GetSuffix();
			string maskKind = maskType.MaskKind.ToString().ToLowerInvariant();
			string maskPartsString = GetMaskPartsString(maskType);

			// For example, frame 3, the same mask and insert id 7 give
			// "frame_3_dmask_face_segments_5_out_" followed by the orientation suffix and "_7".
			return string.Format(CultureInfo.InvariantCulture, "frame_{0}_dmask_{1}{2}_out_{3}_{4}", frameIndex, maskKind, maskPartsString, orientationString, insertImageId);
		}

		private static string GetMaskPartsString(DynamicMaskType maskType)
		{
			// FACE_SEGMENTS needs at least one part and throws ArgumentException when MaskParts is
			// zero, while any other kind with zero parts gets no parts segment.
			if (maskType.MaskKind == DynamicMaskKind.FACE_SEGMENTS)
			{
				if (maskType.MaskParts == 0)
					throw new ArgumentException(nameof(maskType));
			}

			if (maskType.MaskParts == 0)
				return string.Empty;

			// The cast to ulong prints the combined numeric value instead of member names.
			return "_" + ((ulong)maskType.MaskParts).ToString().ToLowerInvariant();
		}
	}
}
