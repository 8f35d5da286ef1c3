/*
 * Keeps one mask-method control for each dynamic mask kind of a single user image, so callers can
 * fetch, adjust, persist and compare the settings that produce each mask. Both constructors finish
 * with an entry for every kind in DynamicMaskKindEnumerator.Masks, and they fill any gaps with
 * SQMethodMasksControl.CreateDefault, so a lookup by any of those kinds finds an entry. FromXml
 * starts from those defaults and overwrites only the kinds whose parameters the project stores,
 * and ProjectXmlModel goes the other way. Clone and Bind let a copy be reattached to another user
 * image without sharing controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport.DataSavers;

namespace PhotoTestTool2.TemplateExport;

[TypeConverter(typeof(ClickToEditTypeConverter))]
public class DynamicMaskCreationInfo {
	private IDictionary<DynamicMaskKind, SQMethodMasksControl> filters = new Dictionary<DynamicMaskKind, SQMethodMasksControl>();

	protected DynamicMaskCreationInfo(TemplateUserImageInfo userImage) {
		UserImage = userImage;
		foreach (var kind in DynamicMaskKindEnumerator.Masks) {
			filters.Add(kind, SQMethodMasksControl.CreateDefault(userImage, kind));
		}
	}

	protected DynamicMaskCreationInfo(TemplateUserImageInfo userImage,
		IEnumerable<SQMethodMasksControl> filtersList) {
		UserImage = userImage;
		foreach (var filter in filtersList) {
			// Supplied controls are cloned, so edits made here do not reach the caller's objects;
			// Dictionary.Add throws if two of them share a mask kind.
			filters.Add(filter.MaskType.MaskKind, filter.Clone());
		}

		//fill in missing filters from user image
		foreach (var kind in DynamicMaskKindEnumerator.Masks) {
			if (!filters.ContainsKey(kind)) {
				filters.Add(kind, SQMethodMasksControl.CreateDefault(userImage, kind));
			}
		}
	}

	public TemplateUserImageInfo UserImage { get; private set; }

	public SQMethodMasksControl FaceMaskControl => filters[DynamicMaskKind.FACE];
	public SQMethodMasksControl FigureMaskControl => filters[DynamicMaskKind.FIGURE];

	public SQMethodMasksControl GetMaskControlByKind(DynamicMaskKind kind) {
		return filters[kind];
	}

	public SQMethodMasksControl GetMaskControlByKind(DynamicMaskType type) {
		var baseSetting = filters[type.MaskKind];
		// This compares both kind and parts. For example, if the stored control is FACE with
		// FaceSegments.None and FACE with other parts is requested, an updated clone is returned
		// and the stored entry stays unchanged.
		if (baseSetting.MaskType != type) {
			baseSetting = baseSetting.Clone();
			baseSetting.UpdateMaskParts(type);
		}

		return baseSetting;
	}

	public IEnumerable<SQMethodMasksControl> EnumerateMaskControls() => filters.Values;


	public static DynamicMaskCreationInfo CreateDefault(TemplateUserImageInfo userImage) =>
		new DynamicMaskCreationInfo(userImage ?? throw new ArgumentNullException(nameof(userImage)));

	public static DynamicMaskCreationInfo CreateWithSettings(TemplateUserImageInfo userImage,
		IEnumerable<SQMethodMasksControl> filtersCollection) =>
		new DynamicMaskCreationInfo(userImage ?? throw new ArgumentNullException(nameof(userImage)),
			filtersCollection ?? throw new ArgumentNullException(nameof(filtersCollection)));

	public static DynamicMaskCreationInfo FromXml(Project.Xml.DynamicMaskCreationInfo xmlInfo, TemplateUserImageInfo userImage) {
		if (xmlInfo == null) {
			return CreateDefault(userImage);
		}

		var instance = new DynamicMaskCreationInfo(userImage);
		foreach (var xmlMask in xmlInfo.Parameters) {
			// If the stored type differs from the saved one, this is a clone, so the assignment
			// below is what puts the parsed control into the dictionary.
			var realInstance = instance.GetMaskControlByKind((DynamicMaskType)xmlMask.Key);
			try {
				MethodFactory.ParseParametersList(realInstance, xmlMask.Value);
				instance.filters[((DynamicMaskType)xmlMask.Key).MaskKind] = realInstance;
			}
			catch (Exception e) {
				// Any parsing failure surfaces as a MethodRestoreException that wraps the original
				// exception.
				throw new ProjectMethodSaver.MethodRestoreException(e);
			}
		}

		return instance;
	}

	/// <summary>
	/// Rebinds this instance and each of its controls in place, then returns the same instance for
	/// chaining.
	/// </summary>
	public DynamicMaskCreationInfo Bind(TemplateUserImageInfo userImage) {
		UserImage = userImage;
		foreach (var f in filters.Values) {
			f.UserImage = userImage;
		}

		return this;
	}

	public DynamicMaskCreationInfo Clone() {
		// MemberwiseClone would share the filters dictionary, so a new dictionary is built and
		// each control in it is cloned.
		var clone = (DynamicMaskCreationInfo)this.MemberwiseClone();
		clone.filters = new Dictionary<DynamicMaskKind, SQMethodMasksControl>(filters);
		foreach (var maskKind in filters.Keys.ToArray()) {
			clone.filters[maskKind] = filters[maskKind].Clone();
		}

		return clone;
	}

	public Project.Xml.DynamicMaskCreationInfo ProjectXmlModel => new Project.Xml.DynamicMaskCreationInfo(this);

	/// <summary>
	/// Compares only each control's parameter string for each kind; the bound user image is not
	/// compared.
	/// </summary>
	public bool FiltersEquals(DynamicMaskCreationInfo another) {
		if (another == null) {
			return false;
		}

		if (filters.Count != another.filters.Count) {
			return false;
		}

		foreach (var kv in filters) {
			if (!another.filters.ContainsKey(kv.Key)) {
				return false;
			}

			if (another.filters[kv.Key].GetParamsString(false) != kv.Value.GetParamsString(false)) {
				return false;
			}
		}

		return true;
	}
}
