/*
 * Describes the masks a template layer takes from detectors run on user images, and loads them
 * from project XML. DynamicMaskInfo names one mask source: the user image, its DynamicMaskType,
 * inversion, blend mode and whether detection errors are ignored. DynamicMaskGeometry holds a list
 * of these, and DynamicPositionMaskInfo adds a position type. DynamicMaskTargetImplBase owns a
 * layer's current geometry and rebuilds it from project XML by resolving each saved mask to a user
 * image of the layer's parent; subclasses copy their own fields after the base has rebuilt.
 * DynamicPositionTargetImpl can also merge in face masks from the user image's own face insertion
 * methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Xml;

namespace PhotoTestTool2.TemplateExport;

[Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.DynamicMaskUIEditorForm, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
[Editor("TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorRunner, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
[LocalizedDisplayName("LayerDynamicPositionPropDisplayName")]
[LocalizedDescription("LayerDynamicPositionPropDescription")]
[LocalizedCategorySorted("LayerDynamicMaskPropCategory")]
public class DynamicPositionMaskInfo : DynamicMaskGeometry {
	public DynamicPositionType PositionType { get; set; }
}

[Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.DynamicMaskUIEditorForm, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
[LocalizedCategorySorted("LayerDynamicMaskPropCategory")]
[TypeConverter(typeof(ClickToEditTypeConverter))]
public class DynamicMaskGeometry {
	protected readonly List<DynamicMaskInfo> dynamicMasks = new List<DynamicMaskInfo>();

	public List<DynamicMaskInfo> DynamicMasks {
		get => dynamicMasks;
		// Items are copied into the existing list, so the list reference handed out by the getter
		// stays the same; a null value only clears it.
		set {
			dynamicMasks.Clear();
			if (value != null) {
				dynamicMasks.AddRange(value);
			}
		}
	}
}

public class DynamicMaskInfo {
	/// <summary>
	/// The chained constructor runs first, so a null userImageInfo throws ArgumentNullException
	/// before the body reads its type.
	/// </summary>
	public DynamicMaskInfo(TemplateUserImageInfo userImageInfo) : this(userImageInfo, default, false,
		MaskBlendModeEnum.MULTIPLY, false) {
		//Choose mask type depending on user image type
		DynamicMaskType maskType;
		if (UserImage.IsFaceType(userImageInfo.UserImageType)) {
			maskType = new DynamicMaskType(DynamicMaskKind.FACE);
		} else if (UserImage.IsFigureType(userImageInfo.UserImageType)) {
			//Try set to current figure method dynamic mask kind
			maskType = userImageInfo.MethodsList.OfType<SQMethodFigureInsertion>().FirstOrDefault()?.MaskType ??
			           new DynamicMaskType(DynamicMaskKind.FIGURE);
		} else {
			maskType = new DynamicMaskType(DynamicMaskKind.FIGURE);
		}

		this.FilterType = maskType;
	}

	public DynamicMaskInfo(TemplateUserImageInfo userImageInfo, DynamicMaskType filterType, bool invertMask,
		MaskBlendModeEnum blendMode, bool ignoreDetectorErrors) {
		this.UserImageInfo = userImageInfo ?? throw new ArgumentNullException(nameof(userImageInfo));
		this.FilterType = filterType;
		this.InvertMask = invertMask;
		this.MaksBlendMode = blendMode;
		IgnoreDetectionErrors = ignoreDetectorErrors;
	}

	public TemplateUserImageInfo UserImageInfo { get; private set; }

	public DynamicMaskType FilterType { get; set; }

	public bool InvertMask { get; set; }

	public MaskBlendModeEnum MaksBlendMode { get; set; }

	public bool IgnoreDetectionErrors { get; set; }

	/// <summary>
	/// This is a shallow copy: the clone refers to the same user image, while FilterType, being a
	/// struct, is copied.
	/// </summary>
	public DynamicMaskInfo Clone() {
		return (DynamicMaskInfo)MemberwiseClone();
	}

	[Serializable]
	public enum MaskBlendModeEnum {
		[System.Xml.Serialization.XmlEnum("multiply")]
		[LocalizedDescription("MaskBlendModeEnumMULTIPLYDesc")]
		MULTIPLY,

		[System.Xml.Serialization.XmlEnum("plus")]
		[LocalizedDescription("MaskBlendModeEnumPLUSDesc")]
		PLUS,

		[System.Xml.Serialization.XmlEnum("sub")]
		[LocalizedDescription("MaskBlendModeEnumSUBDesc")]
		SUB,

		[System.Xml.Serialization.XmlEnum("min")]
		[LocalizedDescription("MaskBlendModeEnumMINDesc")]
		MIN,

		[System.Xml.Serialization.XmlEnum("max")]
		[LocalizedDescription("MaskBlendModeEnumMAXDesc")]
		MAX
	}

	/// <summary>
	/// Maps each blend mode to a one-character operator; a value outside the enum throws
	/// InvalidOperationException.
	/// </summary>
	public static string GetOperatorClause(MaskBlendModeEnum MaksBlendMode) {
		switch (MaksBlendMode) {
			case MaskBlendModeEnum.PLUS:
				return "+";
			case MaskBlendModeEnum.MULTIPLY:
				return "*";
			case MaskBlendModeEnum.SUB:
				return "-";
			case MaskBlendModeEnum.MIN:
				return "/";
			case MaskBlendModeEnum.MAX:
				return "^";
			default:
				throw new InvalidOperationException("Unknown blend mode: " + MaksBlendMode);
		}
	}
}

public abstract class DynamicMaskTargetImplBase<T, TXml>
	where T : DynamicMaskGeometry, new()
	where TXml : Project.Xml.DynamicMaskGeometry, new() {
	protected readonly TemplateLayerInfoBase parentLayer;

	protected DynamicMaskTargetImplBase(TemplateLayerInfoBase parentLayer) {
		this.DynamicMask = new T();
		this.parentLayer = parentLayer;
	}

	public T DynamicMask { get; set; }

	public abstract TXml GetProjectXmlModel();

	public virtual void UpdateFromProject(TXml projectInfo) {
		// A fresh T is built and swapped in, so a null projectInfo, or one with no masks, leaves
		// an empty geometry rather than stale masks.
		if (projectInfo != null) {
			var newMask = new T();
			if (projectInfo.MasksCount > 0) {
				newMask.DynamicMasks.Capacity = projectInfo.MasksCount;
				foreach (var projectMask in projectInfo.EnumerateMasks()) {
					// Saved masks point to user images by LayerPersistentId. If several images
					// match, the parent layer itself is preferred, and otherwise the first match
					// is used; for example, with two images of id 7 where the parent layer is the
					// second, the second is chosen.
					var filteredUserImages = parentLayer.Parent.UserImages
						.FindAll(u => u.LayerPersistentId == projectMask.UserImageId);
					var userImage = filteredUserImages.FirstOrDefault(x => x == parentLayer) ??
					                filteredUserImages.FirstOrDefault();
					// A mask whose user image is not found is dropped without error.
					if (userImage != null) {
						var maskInfoEntry = new DynamicMaskInfo(
							userImage,
							(DynamicMaskType)projectMask.FilterType,
							projectMask.InvertMask,
							projectMask.MaskBlendMode,
							projectMask.IgnoreDetectionErrors
						);

						newMask.DynamicMasks.Add(maskInfoEntry);
					}
				}
			}

			this.DynamicMask = newMask;
		} else {
			this.DynamicMask = new T();
		}
	}
}

public class DynamicPositionTargetImpl : DynamicMaskTargetImplBase<DynamicPositionMaskInfo,
	Project.Xml.DynamicPositionMaskInfo> {
	public DynamicPositionTargetImpl(TemplateLayerInfoBase parentLayer) : base(parentLayer) {
	}

	public override Project.Xml.DynamicPositionMaskInfo GetProjectXmlModel() {
		return new Project.Xml.DynamicPositionMaskInfo(DynamicMask);
	}

	public override void UpdateFromProject(Project.Xml.DynamicPositionMaskInfo projectInfo) {
		// The base call replaces DynamicMask with a new object, so PositionType has to be set
		// afterwards; if it were set before, the value would be lost along with the replaced
		// object.
		base.UpdateFromProject(projectInfo);
		if (projectInfo != null) {
			DynamicMask.PositionType = projectInfo.PositionType;
		}
	}

	/// <summary>
	/// Enumerates all possible dynamic masks that defines position of user image. It can be get either from this main dynamic position or from user image parameters like face special position
	/// </summary>
	/// <param name="exceptParts">Indicates that some source should be exluded from result. So if you pass DynamicPositionPart.DynamicPosition then result will contain only FaceSpecialPosition mask info</param>
	public DynamicPositionMaskInfo GetEffectiveDynamicPosition(
		DynamicPositionPart exceptParts = DynamicPositionPart.None) {
		// A new object is built on each call, and the layer's own DynamicMaskInfo objects are
		// added to it by reference, not cloned.
		var esultDynamicMask = new DynamicPositionMaskInfo() {
			PositionType = DynamicMask.PositionType,
		};
		if (!exceptParts.HasFlag(DynamicPositionPart.DynamicPosition)) {
			esultDynamicMask.DynamicMasks.AddRange(this.DynamicMask.DynamicMasks);
		}

		if (!exceptParts.HasFlag(DynamicPositionPart.FaceSpecialPosition)) {
			TemplateUserImageInfo userImage = parentLayer as TemplateUserImageInfo;
			// Face special-position masks are added only when the parent layer is an enabled user
			// image. Each enabled face insertion method with SpecialPosition adds one SPECIAL_FACE
			// mask, which is multiply-blended, not inverted, and sourced from that method's
			// SpecialPositionSourceUserImageInfo.
			if (userImage != null && userImage.Enabled) {
				var faceMasks = userImage.MethodsList.OfType<SQMethodFaceInsertion>()
					.Where(x =>
						x.Enabled && x.SpecialPosition)
					.Select(x => new DynamicMaskInfo(x.SpecialPositionSourceUserImageInfo,
						new DynamicMaskType(DynamicMaskKind.SPECIAL_FACE),
						false,
						DynamicMaskInfo.MaskBlendModeEnum.MULTIPLY, false))
					.ToList();
				esultDynamicMask.DynamicMasks.AddRange(faceMasks);
			}
		}

		return esultDynamicMask;
	}
}

public class DynamicMaskTargetImpl : DynamicMaskTargetImplBase<DynamicMaskApplyInfo, Project.Xml.DynamicMaskApplyInfo> {
	public DynamicMaskTargetImpl(TemplateLayerInfoBase parentLayer) : base(parentLayer) {
	}

	public override Project.Xml.DynamicMaskApplyInfo GetProjectXmlModel() {
		return new Project.Xml.DynamicMaskApplyInfo(DynamicMask);
	}

	public override void UpdateFromProject(Project.Xml.DynamicMaskApplyInfo projectInfo) {
		// Follows the same order as the position target: the base rebuild comes first, then
		// IgnorePSDMask is copied onto the new object.
		base.UpdateFromProject(projectInfo);
		if (projectInfo != null) {
			this.DynamicMask.IgnorePSDMask = projectInfo.IgnorePSDMask;
		}
	}
}
