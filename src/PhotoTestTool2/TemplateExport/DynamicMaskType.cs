/*
 * Precomputes the lists of DynamicMaskKind values that other code iterates over, and defines
 * DynamicMaskType, which pairs a kind with FaceSegments parts. The static constructor builds each
 * list once, in ascending enum value order. Masks is the set of kinds that DynamicMaskCreationInfo
 * keeps a control for.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using PhotoTestTool2.Entities;

namespace PhotoTestTool2.TemplateExport;

public static class DynamicMaskKindEnumerator {
	public static readonly ReadOnlyCollection<DynamicMaskKind> All;
	public static readonly ReadOnlyCollection<DynamicMaskKind> Masks;
	public static readonly ReadOnlyCollection<DynamicMaskKind> MasksWithNone;

	public static readonly ReadOnlyCollection<DynamicMaskKind>
		BackedWithDetector; //dynamic masks that need detector application in compositor

	static DynamicMaskKindEnumerator() {
		// Distinct is needed because the enum has alias names that share values, such as Face and
		// FACE, and GetValues returns such values more than once.
		var valuesList = System.Enum.GetValues<DynamicMaskKind>().Distinct().ToList();
		All = valuesList.AsReadOnly();
		Masks = All.Except([
				DynamicMaskKind.NONE,
				DynamicMaskKind.SKELETON,
				DynamicMaskKind.ANIMAL,
				DynamicMaskKind.SPECIAL_FACE,
				DynamicMaskKind.FACE_REFINED
			]).ToList()
			.AsReadOnly();

		var masksWithNone = new List<DynamicMaskKind>(Masks);
		// NONE is placed at index 0, ahead of the Masks order.
		masksWithNone.Insert(0, DynamicMaskKind.NONE);
		MasksWithNone = masksWithNone.AsReadOnly();
		BackedWithDetector = All.Except([
			DynamicMaskKind.NONE,
			DynamicMaskKind.STICKER,
			DynamicMaskKind.USERPHOTO,
			DynamicMaskKind.LOCAL,
			DynamicMaskKind.SPECIAL_FACE
		]).ToList().AsReadOnly();
	}
}

[DebuggerDisplay("Kind={MaskKind}, Parts={MaskParts}")]
public struct DynamicMaskType {
	public DynamicMaskKind MaskKind;

	/// <summary>
	/// Used for MaskType == DynamicMaskKind.FACE and possibly for figure method SEGM_PARTS_LABEL
	/// </summary>
	public FaceSegments MaskParts;

	public DynamicMaskType(DynamicMaskKind kind) : this(kind, FaceSegments.None) {
	}

	public DynamicMaskType(DynamicMaskKind kind, FaceSegments maskParts) {
		this.MaskKind = kind;
		this.MaskParts = maskParts;
	}

	public string GetFriendlyName() {
		return MaskKind.GetFriendlyName();
	}

	/// <summary>
	/// Equality requires both the kind and the parts to match.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj == null || GetType() != obj.GetType())
			return false;
		var b = (DynamicMaskType)obj;
		return MaskKind == b.MaskKind && MaskParts == b.MaskParts;
	}

	public override int GetHashCode() {
		return base.GetHashCode();
	}

	public static bool operator ==(DynamicMaskType a, DynamicMaskType b) {
		return a.Equals(b);
	}

	public static bool operator !=(DynamicMaskType a, DynamicMaskType b) {
		return !(a == b);
	}

	/// <summary>
	/// This compares the kind only. For example, (FACE, any parts) == DynamicMaskKind.FACE is true,
	/// whereas comparing it with new DynamicMaskType(FACE) is true only when the parts are None.
	/// </summary>
	public static bool operator ==(DynamicMaskType a, DynamicMaskKind b) {
		return a.MaskKind == b;
	}

	public static bool operator !=(DynamicMaskType a, DynamicMaskKind b) {
		return a.MaskKind != b;
	}

	public static readonly DynamicMaskType None = new(DynamicMaskKind.NONE, FaceSegments.None);
}
