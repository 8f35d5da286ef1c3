/*
 * Exposes an image-preprocessing rule model to Cocoa key-value coding and binding, so that
 * property-grid and editor controls can read and write it. Each exported property passes through
 * to the wrapped InImageModel. The model's PropertyChanged events are relayed as Cocoa change
 * notifications for the matching exported keys, for the description key, and then for every
 * validation-message key, so that bound error labels refresh after any edit. A nil value set on an
 * integer key from the UI is turned into a fixed default per key group instead of being passed to
 * the base handler.
 */
using Foundation;

using MacPropertyGrid;

using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;
using InImage = PhotoTestTool2.TemplateExport.InImage;

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using TestToolMac.CocoaUtils;

namespace CoreUI.PreprocessRulesEditor;
/// <summary>
/// Bindable wrapper whose every exported member reads from or writes to the wrapped InImageModel.
/// The wrapper holds no copy of the data; it only adds Cocoa change notifications around the
/// model's own events.
/// </summary>
public class NSInImageModel : ObjectWrapper<InImageModel>
{
	/// <summary>
	/// Maps each model property name, as the model reports it in PropertyChanged, to the Cocoa key
	/// exported for the matching wrapper property. Model_PropertyChanged looks keys up here, so a
	/// model property raised under a name missing from this map would throw KeyNotFoundException
	/// there.
	/// </summary>
	private readonly IReadOnlyDictionary<string, string> propMap;

	/// <summary>
	/// Lower-case accessor kept for the exported properties below; every getter and setter goes
	/// through it to the wrapped object.
	/// </summary>
	public InImageModel model
		=> WrappedObject;

	/// <summary>
	/// Maps model property names to the exported validation-message keys that depend on them;
	/// several inputs share one key, for example both crop top and bottom margins feed
	/// MaskCropMarginsTopBottomValidationMessage. Validate uses only the values, so every key
	/// listed here is re-announced after any change.
	/// </summary>
	private readonly Dictionary<string, string> ValidationPropertiesMap = new()
	{
		[nameof(model.Order)] = nameof(OrderValidationMessage),
		[nameof(model.CopyOrderValue)] = nameof(CopyOrderValueValidationMessage),
		[nameof(model.SrcLoadResPath)] = nameof(SrcLoadResPathValidationMessage),
		[nameof(model.SrcLoadUrl)] = nameof(SrcLoadUrlValidationMessage),
		[nameof(model.SwapOrder)] = nameof(SwapOrderValidationMessage),
		[nameof(model.SizeRestrictedChecked)] = nameof(SizeRestrictedCheckedValidationMessage),
		[nameof(model.SizeMinChecked)] = nameof(SizeMinCheckedValidationMessage),
		[nameof(model.SizeMaxChecked)] = nameof(SizeMaxCheckedValidationMessage),
		[nameof(model.SizeMinWidthValue)] = "SizeMinWidthValueValidationMessage",
		[nameof(model.SizeMinHeightValue)] = "SizeMinWidthValueValidationMessage",
		[nameof(model.SizeMaxHeightValue)] = nameof(SizeMaxWidthValueValidationMessage),
		[nameof(model.SizeMaxWidthValue)] = nameof(SizeMaxWidthValueValidationMessage),
		[nameof(model.SizeCropMarginBottomValue)] = nameof(MaskCropMarginsTopBottomValidationMessage),
		[nameof(model.SizeCropMarginTopValue)] = nameof(MaskCropMarginsTopBottomValidationMessage),
		[nameof(model.SizeCropMarginLeftValue)] = nameof(MaskCropMarginsLeftRightValidationMessage),
		[nameof(model.SizeCropMarginRightValue)] = nameof(MaskCropMarginsLeftRightValidationMessage),
	};

	/// <summary>
	/// propMap must be built before the handler is attached, because the handler indexes it on the
	/// first event.
	/// </summary>
	private NSInImageModel(InImageModel model)
	: base(model)
	{
		propMap = InitPropMap();
		this.model.PropertyChanged += Model_PropertyChanged;
	}

	/// <summary>
	/// Builds a fresh InImageModel from the export-side InImage and attaches the rules collection
	/// before the wrapper is created around it.
	/// </summary>
	public NSInImageModel(InImage inImage
		, InImageModel.IPreprocessRulesCollection rulesCollection) 
		: this(new InImageModel(inImage)
			{ RulesContainer = rulesCollection }
		)
	{
	}

	/// <summary>
	/// The lambdas select wrapper properties rather than model ones, so each value is the key under
	/// which the wrapper is exported, while the dictionary key is the model's own property name.
	/// </summary>
	private Dictionary<string, string> InitPropMap()
	{
		var res = new Dictionary<string, string>
		{
			[nameof(model.Order)] = this.GetExportName<NSInImageModel, int>(x => x.Order),

			[nameof(model.SrcNoneChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SrcNoneChecked),
			[nameof(model.SrcCopyChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SrcCopyChecked),
			[nameof(model.SrcLoadSrcChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SrcLoadSrcChecked),
			[nameof(model.SrcLoadUrlChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SrcLoadUrlChecked),
			[nameof(model.CopyOrderValue)] = this.GetExportName<NSInImageModel, int>(x => x.CopyOrderValue),
			[nameof(model.CopyOrderValueEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.CopyOrderValueEnabled),
			[nameof(model.SrcLoadResPath)] = this.GetExportName<NSInImageModel, string>(x => x.SrcLoadResPath),
			[nameof(model.SrcLoadResPathEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SrcLoadResPathEnabled),
			[nameof(model.SrcLoadUrl)] = this.GetExportName<NSInImageModel, string>(x => x.SrcLoadUrl),
			[nameof(model.SrcLoadUrlEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SrcLoadUrlEnabled),
			[nameof(model.SrcLoadCheckboxesEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SrcLoadCheckboxesEnabled),
			[nameof(model.UseMetaOriginalUrlEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.UseMetaOriginalUrlEnabled),
			[nameof(model.UseMetaOriginalUrl)] = this.GetExportName<NSInImageModel, bool>(x => x.UseMetaOriginalUrl),
			[nameof(model.SwapOrderChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SwapOrderChecked),
			[nameof(model.SwapOrder)] = this.GetExportName<NSInImageModel, int>(x => x.SwapOrder),

			[nameof(model.SizeNoneChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeNoneChecked),
			[nameof(model.SizeExactChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeExactChecked),
			[nameof(model.SizeRestrictedChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeRestrictedChecked),
			[nameof(model.SizeWidthExact)] = this.GetExportName<NSInImageModel, int>(x => x.SizeWidthExact),
			[nameof(model.SizeHeightExact)] = this.GetExportName<NSInImageModel, int>(x => x.SizeHeightExact),
			[nameof(model.SizeLayout)] = this.GetExportName<NSInImageModel, NSEnumWrapper<ImageLayouts>>(x => x.SizeLayout),
			[nameof(model.SizeMinChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMinChecked),
			[nameof(model.SizeMaxChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMaxChecked),
			[nameof(model.SizeMinWidthChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMinWidthChecked),
			[nameof(model.SizeMinHeightChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMinHeightChecked),
			[nameof(model.SizeMaxWidthChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMaxWidthChecked),
			[nameof(model.SizeMaxHeightChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMaxHeightChecked),
			[nameof(model.SizeMinWidthHeightEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMinWidthHeightEnabled),
			[nameof(model.SizeMaxWidthHeightEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMaxWidthHeightEnabled),
			[nameof(model.SizeMinWidthValue)] = this.GetExportName<NSInImageModel, int>(x => x.SizeMinWidthValue),
			[nameof(model.SizeMinHeightValue)] = this.GetExportName<NSInImageModel, int>(x => x.SizeMinHeightValue),
			[nameof(model.SizeMaxWidthValue)] = this.GetExportName<NSInImageModel, int>(x => x.SizeMaxWidthValue),
			[nameof(model.SizeMaxHeightValue)] = this.GetExportName<NSInImageModel, int>(x => x.SizeMaxHeightValue),
			[nameof(model.SizeMinWidthValueEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMinWidthValueEnabled),
			[nameof(model.SizeMinHeightValueEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMinHeightValueEnabled),
			[nameof(model.SizeMaxWidthValueEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMaxWidthValueEnabled),
			[nameof(model.SizeMaxHeightValueEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeMaxHeightValueEnabled),
			[nameof(model.SizeCropToMaskChecked)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeCropToMaskChecked),
			[nameof(model.SizeCropMaskKind)] = this.GetExportName<NSInImageModel, NSEnumWrapper<DynamicMaskKind>>(x => x.SizeCropMaskKind),
			[nameof(model.SizeCropAlignValue)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeCropAlignValue),
			[nameof(model.SizeCropMarginTopValue)] = this.GetExportName<NSInImageModel, int>(x => x.SizeCropMarginTopValue),
			[nameof(model.SizeCropMarginBottomValue)] = this.GetExportName<NSInImageModel, int>(x => x.SizeCropMarginBottomValue),
			[nameof(model.SizeCropMarginLeftValue)] = this.GetExportName<NSInImageModel, int>(x => x.SizeCropMarginLeftValue),
			[nameof(model.SizeCropMarginRightValue)] = this.GetExportName<NSInImageModel, int>(x => x.SizeCropMarginRightValue),
			[nameof(model.SizeCropDetailsEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeCropDetailsEnabled),
			[nameof(model.SizeCropAlignEnabled)] = this.GetExportName<NSInImageModel, bool>(x => x.SizeCropAlignEnabled),
		};

		return res;
	}

	/// <summary>
	/// Relays one model change to Cocoa observers in a fixed order: the changed key or keys, then
	/// DisplayDescription, then all validation messages, since any edit can change the model's text
	/// and its errors.
	/// </summary>
	private void Model_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		// A null or empty property name follows the INotifyPropertyChanged convention for
		// "everything changed", so every mapped key is re-announced.
		if (string.IsNullOrEmpty(e.PropertyName))
		{
			foreach (var item in propMap.Values)
			{
				this.WillDidChangeValue(item);
			}
		}
		else
		{
			// Indexing throws if the model raises a name that propMap lacks, so new model
			// properties need an entry in InitPropMap.
			var exportName = propMap[e.PropertyName];

			this
				.WillDidChangeValue(exportName);
		}

		// DisplayDescription is computed from model.ToString(), which can change with any
		// property, so it is refreshed on every event whatever the name.
		this.WillDidChangeValue(x => x.DisplayDescription);
		
		// Runs last, so validation-message observers read the model after the value notifications
		// for the same change.
		Validate(e.PropertyName);
	}


	/// <summary>
	/// Read-only text summary of the rule taken from the model's ToString().
	/// </summary>
	[Export(nameof(DisplayDescription))]
	public string DisplayDescription
		=> model.ToString();

	/// <summary>
	/// Unlike the other setters, this one wraps the assignment in explicit will/did change calls of
	/// its own. The model's PropertyChanged handler also announces Order when the model raises it.
	/// </summary>
	[Export(nameof(Order))]
	public int Order
	{
		get => model.Order;
		set
		{
			// The will/did pair brackets the model assignment so that observers see the old value
			// before the change and the new one after it.
			this.WillChangeValue(nameof(Order));
			model.Order = value;
			this.DidChangeValue(nameof(Order));
		}
	}

	/// <summary>
	/// The plain pass-through setters depend on the model raising PropertyChanged, which
	/// Model_PropertyChanged turns into the Cocoa notification for this key.
	/// </summary>
	[Export(nameof(SrcNoneChecked))]
	public bool SrcNoneChecked
	{
		get => model.SrcNoneChecked;
		set => model.SrcNoneChecked = value;
	}

	[Export(nameof(SrcCopyChecked))]
	public bool SrcCopyChecked
	{
		get => model.SrcCopyChecked;
		set => model.SrcCopyChecked = value;
	}

	[Export(nameof(SrcLoadSrcChecked))]
	public bool SrcLoadSrcChecked
	{
		get => model.SrcLoadSrcChecked;
		set => model.SrcLoadSrcChecked = value;
	}

	[Export(nameof(SrcLoadUrlChecked))]
	public bool SrcLoadUrlChecked
	{
		get => model.SrcLoadUrlChecked;
		set => model.SrcLoadUrlChecked = value;
	}

	[Export(nameof(CopyOrderValue))]
	public int CopyOrderValue
	{
		get => model.CopyOrderValue;
		set => model.CopyOrderValue = value;
	}

	/// <summary>
	/// The Enabled properties are read-only flags computed by the model. They have no setter here
	/// and are refreshed only through the model's change events.
	/// </summary>
	[Export(nameof(CopyOrderValueEnabled))]
	public bool CopyOrderValueEnabled
		=> model.CopyOrderValueEnabled;

	[Export(nameof(SrcLoadResPath))]
	public string SrcLoadResPath
	{
		get => model.SrcLoadResPath;
		set => model.SrcLoadResPath = value;
	}

	[Export(nameof(SrcLoadResPathEnabled))]
	public bool SrcLoadResPathEnabled
		=> model.SrcLoadResPathEnabled;
	
	[Export(nameof(SrcLoadUrl))]
	public string SrcLoadUrl
	{
		get => model.SrcLoadUrl;
		set => model.SrcLoadUrl = value;
	}

	[Export(nameof(SrcLoadUrlEnabled))]
	public bool SrcLoadUrlEnabled
		=> model.SrcLoadUrlEnabled;

	[Export(nameof(SrcLoadCheckboxesEnabled))]
	public bool SrcLoadCheckboxesEnabled
		=> model.SrcLoadCheckboxesEnabled;

	[Export(nameof(UseMetaOriginalUrlEnabled))]
	public bool UseMetaOriginalUrlEnabled
		=> model.UseMetaOriginalUrlEnabled;

	[Export(nameof(UseMetaOriginalUrl))]
	public bool UseMetaOriginalUrl
	{
		get => model.UseMetaOriginalUrl;
		set => model.UseMetaOriginalUrl = value;
	}
	
	[Export(nameof(SwapOrderChecked))]
	public bool SwapOrderChecked
	{
		get => model.SwapOrderChecked;
		set => model.SwapOrderChecked = value;
	}

	[Export(nameof(SwapOrder))]
	public int SwapOrder
	{
		get => model.SwapOrder;
		set => model.SwapOrder = value;
	}

	[Export(nameof(SizeNoneChecked))]
	public bool SizeNoneChecked
	{
		get => model.SizeNoneChecked;
		set => model.SizeNoneChecked = value;
	}

	[Export(nameof(SizeExactChecked))]
	public bool SizeExactChecked
	{
		get => model.SizeExactChecked;
		set => model.SizeExactChecked = value;
	}

	[Export(nameof(SizeRestrictedChecked))]
	public bool SizeRestrictedChecked
	{
		get => model.SizeRestrictedChecked;
		set => model.SizeRestrictedChecked = value;
	}

	/// <summary>
	/// The getter casts the model value to int for the binding, and the setter assigns the int
	/// back. The other size, limit and margin properties below follow the same pattern.
	/// </summary>
	[Export(nameof(SizeWidthExact))]
	public int SizeWidthExact
	{
		get => (int)model.SizeWidthExact;
		set => model.SizeWidthExact = value;
	}

	[Export(nameof(SizeHeightExact))]
	public int SizeHeightExact
	{
		get => (int)model.SizeHeightExact;
		set => model.SizeHeightExact = value;
	}

	/// <summary>
	/// Enum values are wrapped in NSEnumWrapper so the binding layer can handle them as objects.
	/// </summary>
	[Export(nameof(SizeLayout))]
	public NSEnumWrapper<ImageLayouts> SizeLayout
	{
		// A new wrapper is created on each read from the model's current enum value.
		get => NSEnumWrapper.Create(model.SizeLayout);
		// The setter unwraps the chosen item back into the plain enum before storing it on the
		// model.
		set => model.SizeLayout = value.WrappedEnumItem;
	}

	[Export(nameof(SizeMinWidthChecked))]
	public bool SizeMinWidthChecked
	{
		get => model.SizeMinWidthChecked;
		set => model.SizeMinWidthChecked = value;
	}

	[Export(nameof(SizeMaxWidthChecked))]
	public bool SizeMaxWidthChecked
	{
		get => model.SizeMaxWidthChecked;
		set => model.SizeMaxWidthChecked = value;
	}

	[Export(nameof(SizeMinHeightChecked))]
	public bool SizeMinHeightChecked
	{
		get => model.SizeMinHeightChecked;
		set => model.SizeMinHeightChecked = value;
	}

	[Export(nameof(SizeMaxHeightChecked))]
	public bool SizeMaxHeightChecked
	{
		get => model.SizeMaxHeightChecked;
		set => model.SizeMaxHeightChecked = value;
	}
	
	[Export(nameof(SizeMinChecked))]
	public bool SizeMinChecked
	{
		get => model.SizeMinChecked;
		set => model.SizeMinChecked = value;
	}

	[Export(nameof(SizeMaxChecked))]
	public bool SizeMaxChecked
	{
		get => model.SizeMaxChecked;
		set => model.SizeMaxChecked = value;
	}
	
	[Export(nameof(SizeMinWidthHeightEnabled))]
	public bool SizeMinWidthHeightEnabled
		=> model.SizeMinWidthHeightEnabled;

	[Export(nameof(SizeMaxWidthHeightEnabled))]
	public bool SizeMaxWidthHeightEnabled
		=> model.SizeMaxWidthHeightEnabled;
	
	/// <summary>
	/// Minimum and maximum size values share validation keys: a change to either min value
	/// refreshes SizeMinWidthValueValidationMessage, and a change to either max value refreshes
	/// SizeMaxWidthValueValidationMessage.
	/// </summary>
	[Export(nameof(SizeMinWidthValue))]
	public int SizeMinWidthValue
	{
		get => (int)model.SizeMinWidthValue;
		set => model.SizeMinWidthValue = value;
	}

	[Export(nameof(SizeMinHeightValue))]
	public int SizeMinHeightValue
	{
		get => (int)model.SizeMinHeightValue;
		set => model.SizeMinHeightValue = value;
	}

	[Export(nameof(SizeMaxWidthValue))]
	public int SizeMaxWidthValue
	{
		get => (int)model.SizeMaxWidthValue;
		set => model.SizeMaxWidthValue = value;
	}

	[Export(nameof(SizeMaxHeightValue))]
	public int SizeMaxHeightValue
	{
		get => (int)model.SizeMaxHeightValue;
		set => model.SizeMaxHeightValue = value;
	}
	
	[Export(nameof(SizeMinWidthValueEnabled))]
	public bool SizeMinWidthValueEnabled
		=> model.SizeMinWidthValueEnabled;

	[Export(nameof(SizeMinHeightValueEnabled))]
	public bool SizeMinHeightValueEnabled
		=> model.SizeMinHeightValueEnabled;

	[Export(nameof(SizeMaxWidthValueEnabled))]
	public bool SizeMaxWidthValueEnabled
		=> model.SizeMaxWidthValueEnabled;

	[Export(nameof(SizeMaxHeightValueEnabled))]
	public bool SizeMaxHeightValueEnabled
		=> model.SizeMaxHeightValueEnabled;

	[Export(nameof(SizeCropToMaskChecked))]
	public bool SizeCropToMaskChecked
	{
		get => model.SizeCropToMaskChecked;
		set => model.SizeCropToMaskChecked = value;
	}

	/// <summary>
	/// Uses the same wrap-on-read, unwrap-on-write pattern as SizeLayout.
	/// </summary>
	[Export(nameof(SizeCropMaskKind))]
	public NSEnumWrapper<DynamicMaskKind> SizeCropMaskKind
	{
		get => NSEnumWrapper.Create(model.SizeCropMaskKind);
		set => model.SizeCropMaskKind = value.WrappedEnumItem;
	}

	[Export(nameof(SizeCropAlignValue))]
	public bool SizeCropAlignValue
	{
		get => model.SizeCropAlignValue;
		set => model.SizeCropAlignValue = value;
	}

	[Export(nameof(SizeCropMarginTopValue))]
	public int SizeCropMarginTopValue
	{
		get => (int)model.SizeCropMarginTopValue;
		set => model.SizeCropMarginTopValue = value;
	}

	[Export(nameof(SizeCropMarginBottomValue))]
	public int SizeCropMarginBottomValue
	{
		get => (int)model.SizeCropMarginBottomValue;
		set => model.SizeCropMarginBottomValue = value;
	}

	[Export(nameof(SizeCropMarginLeftValue))]
	public int SizeCropMarginLeftValue
	{
		get => (int)model.SizeCropMarginLeftValue;
		set => model.SizeCropMarginLeftValue = value;
	}

	[Export(nameof(SizeCropMarginRightValue))]
	public int SizeCropMarginRightValue
	{
		get => (int)model.SizeCropMarginRightValue;
		set => model.SizeCropMarginRightValue = value;
	}
	
	[Export(nameof(SizeCropDetailsEnabled))]
	public bool SizeCropDetailsEnabled
		=> model.SizeCropDetailsEnabled;

	[Export(nameof(SizeCropAlignEnabled))]
	public bool SizeCropAlignEnabled
		=> model.SizeCropAlignEnabled;

	/// <summary>
	/// Each single-field message is the model indexer's result for one model property name, read
	/// again whenever Validate announces the key.
	/// </summary>
	[Export(nameof(OrderValidationMessage))]
	public string OrderValidationMessage
		=> model[nameof(model.Order)];

	[Export(nameof(CopyOrderValueValidationMessage))]
	public string CopyOrderValueValidationMessage
		=> model[nameof(model.CopyOrderValue)];

	[Export(nameof(SrcLoadResPathValidationMessage))]
	public string SrcLoadResPathValidationMessage
		=> model[nameof(model.SrcLoadResPath)];

	[Export(nameof(SrcLoadUrlValidationMessage))]
	public string SrcLoadUrlValidationMessage
		=> model[nameof(model.SrcLoadUrl)];

	[Export(nameof(SwapOrderValidationMessage))]
	public string SwapOrderValidationMessage
		=> model[nameof(model.SwapOrder)];

	[Export(nameof(SizeRestrictedCheckedValidationMessage))]
	public string SizeRestrictedCheckedValidationMessage
		=> model[nameof(model.SizeRestrictedChecked)];

	[Export(nameof(SizeMinCheckedValidationMessage))]
	public string SizeMinCheckedValidationMessage
		=> model[nameof(model.SizeMinChecked)];

	[Export(nameof(SizeMaxCheckedValidationMessage))]
	public string SizeMaxCheckedValidationMessage
		=> model[nameof(model.SizeMaxChecked)];

	/// <summary>
	/// Exported under a literal key that matches the two ValidationPropertiesMap entries for
	/// minimum width and height; the export name, not the C# property name, is what bindings and
	/// notifications use. The message shows the width error first and falls back to the height
	/// error.
	/// </summary>
	[Export("SizeMinWidthValueValidationMessage")]
	public string SizeMinWidthValuedValidationMessage
		=> GetFirstError(nameof(model.SizeMinWidthValue)
			, nameof(model.SizeMinHeightValue));

	/// <summary>
	/// Shows one message for the pair: the maximum width error if there is one, otherwise the
	/// maximum height error.
	/// </summary>
	[Export(nameof(SizeMaxWidthValueValidationMessage))]
	public string SizeMaxWidthValueValidationMessage
		=> GetFirstError(
			nameof(model.SizeMaxWidthValue)
			, nameof(model.SizeMaxHeightValue));

	/// <summary>
	/// Gives one message for the vertical crop margins, with the top margin's error taking
	/// precedence over the bottom's.
	/// </summary>
	[Export(nameof(MaskCropMarginsTopBottomValidationMessage))]
	public string MaskCropMarginsTopBottomValidationMessage
		=> GetFirstError(nameof(model.SizeCropMarginTopValue),
			nameof(model.SizeCropMarginBottomValue));

	/// <summary>
	/// Gives one message for the horizontal crop margins, with the left margin's error taking
	/// precedence over the right's.
	/// </summary>
	[Export(nameof(MaskCropMarginsLeftRightValidationMessage))]
	public string MaskCropMarginsLeftRightValidationMessage
		=> GetFirstError(nameof(model.SizeCropMarginLeftValue),
			nameof(model.SizeCropMarginRightValue));

	/// <summary>
	/// Returns the first non-empty message the model indexer gives for the keys, in argument order.
	/// For example, if the top margin has no error and the bottom margin has one, the bottom
	/// margin's message is returned.
	/// </summary>
	private string GetFirstError(params string[] keys)
	{
		foreach (var key in keys)
		{
			var res = model[key];

			// Both null and empty count as "no error", so the search moves on to the next key.
			if (string.IsNullOrEmpty(res) is false)
			{
				return res;
			}
		}

		// Returns an empty string rather than null when no key has an error, so bound labels show
		// blank.
		return string.Empty;
	}

	/// <summary>
	/// Re-announces every validation-message key instead of only those tied to the changed
	/// property. Cross-field rules in the model can change messages for fields that were not
	/// edited.
	/// </summary>
	private void Validate(string? propertyName)
	{
		// The map's values contain repeats, so a shared key such as
		// MaskCropMarginsTopBottomValidationMessage is announced once for each model property that
		// maps to it.
		foreach (var item in ValidationPropertiesMap.Values)
		{
			this.WillDidChangeValue(item);	
		}
	}

	/// <summary>
	/// Cocoa key-value coding calls this when a binding sets nil on a key. This happens, for
	/// example, when the user clears a numeric text field bound to one of the int properties below,
	/// which cannot hold nil.
	/// </summary>
	[Export("setNilValueForKey:")]
	public override void SetNilValueForKey(NSString key)
	{		
		// Each key group gets its own default: sizes and limits reset to 100, orders to 1, and
		// margins to 0.
		var sizeKeys = new[]
		{
			this.GetExportName<NSInImageModel, int>(x => x.SizeWidthExact),
			this.GetExportName<NSInImageModel, int>(x => x.SizeHeightExact),

			this.GetExportName<NSInImageModel, int>(x => x.SizeMinWidthValue),
			this.GetExportName<NSInImageModel, int>(x => x.SizeMinHeightValue),
			this.GetExportName<NSInImageModel, int>(x => x.SizeMaxWidthValue),
			this.GetExportName<NSInImageModel, int>(x => x.SizeMaxHeightValue),
		};

		// Order-type keys reset to 1 rather than 0.
		var orderKeys = new[]
		{
			this.GetExportName<NSInImageModel, int>(x => x.Order),
			this.GetExportName<NSInImageModel, int>(x => x.CopyOrderValue),
			this.GetExportName<NSInImageModel, int>(x => x.SwapOrder),
		};

		// Crop margins reset to 0, so a cleared margin field means no margin.
		var marginKeys = new[]
		{
			this.GetExportName<NSInImageModel, int>(x => x.SizeCropMarginTopValue),
			this.GetExportName<NSInImageModel, int>(x => x.SizeCropMarginBottomValue),
			this.GetExportName<NSInImageModel, int>(x => x.SizeCropMarginLeftValue),
			this.GetExportName<NSInImageModel, int>(x => x.SizeCropMarginRightValue),
		};

		// Converts the NSString key to a managed string so it can be compared with the exported
		// names built above.
		var keyName = (string)key;

		// Clearing the minimum width field, for example, stores 100 through normal key-value
		// coding. That goes through the property's setter, and so through the model and its change
		// events.
		if (sizeKeys.Contains(keyName))
		{
			// The default is stored with SetValueForKey instead of assigning the property
			// directly, so key-value coding drives the setter and the usual notification path.
			SetValueForKey(NSNumber.FromInt32(100), key);
		}
		else if (orderKeys.Contains(keyName))
		{
			// Clearing Order, CopyOrderValue or SwapOrder stores 1 the same way.
			SetValueForKey(NSNumber.FromInt32(1), key);
		}
		else if (marginKeys.Contains(keyName))
		{
			// Clearing any of the four crop margins stores 0.
			SetValueForKey(NSNumber.FromInt32(0), key);
		}
		else
		{
			// Keys outside the three groups get the default Cocoa handling, which raises an
			// NSInvalidArgumentException.
			base.SetNilValueForKey(key);
		}
	}
}
