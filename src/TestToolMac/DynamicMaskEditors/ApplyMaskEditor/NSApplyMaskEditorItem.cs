/*
 * Presents one DynamicMaskInfo as a Cocoa key-value-observable row in the apply-mask editor, so
 * bound UI controls can read and edit it through exported properties. Each setter writes to the
 * wrapped Info between will-change and did-change notifications. Derived keys such as
 * HideMaskPartsButton get their own notifications whenever an input they depend on changes. The
 * preview thumbnail is built once, from the layer PNG, when the item is constructed, and it is
 * released when the item is disposed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using AppKit;
using CoreUI;
using Foundation;
using PhotoTestTool2.DynamicMaskEditor;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using static PhotoTestTool2.TemplateExport.DynamicMaskInfo;

namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor;

[Register("NSApplyMaskEditorItem")]
public class NSApplyMaskEditorItem : NSObject, IUiItem
{
	private DynamicMaskInfo info;

	private readonly NSImage _preview;

	private bool _isSelected;

	public DynamicMaskInfo Info
	{
		get => info;
		// The setter does no null check; both constructors reject null before assigning. The
		// attribute lets nullable analysis treat info as set after either constructor. Replacing
		// Info raises change notifications for every key that reads from it, so bound views
		// reload.
		[MemberNotNull(nameof(info))]
		set
		{
			info = value;
			this.WillDidChangeValue(x => x.Name);
			this.WillDidChangeValue(x => x.IsSelected);
			this.WillDidChangeValue(x => x.ImageIndex);
			this.WillDidChangeValue(x => x.FilterType);
			this.WillDidChangeValue(x => x.FilterTypeExt);
			this.WillDidChangeValue(x => x.HideMaskPartsButton);
			this.WillDidChangeValue(x => x.InvertMask);
			this.WillDidChangeValue(x => x.BlendMode);
			this.WillDidChangeValue(x => x.MaskRequired);
		}
	}

	[Export("Name")]
	public string Name => Info.UserImageInfo.Name;

	[Export("Preview")]
	public NSImage Preview => _preview;

	TemplateUserImageInfo IUiItem.UserImage => info.UserImageInfo;

	DynamicMaskInfo IUiItem.MaskInfo => Info;

	[Export("IsSelected")]
	public bool IsSelected
	{
		get => _isSelected;
		set
		{
			((NSObject)this).SetProperty(ref _isSelected, value, "IsSelected");
			// HideMaskPartsButton depends on selection, so observers must be told it changed too.
			this.WillDidChangeValue(x => x.HideMaskPartsButton);
		}
	}

	[Export("ImageIndex")]
	public byte ImageIndex => Info.UserImageInfo.ImageIndex;

	[Export("FilterType")]
	public NSDynamicMaskKind FilterType
	{
		get => new NSDynamicMaskKind(Info.FilterType.MaskKind);
		set
		{
			NSObjectExtensions.WillChangeValue(this, "FilterType");
			// Choosing a new kind resets MaskParts to None, so face parts picked earlier do not
			// carry over to another kind.
			var filterType = new DynamicMaskType
			{
				MaskKind = value.WrappedEnumItem,
				MaskParts = FaceSegments.None
			};
			Info.FilterType = filterType;
			NSObjectExtensions.DidChangeValue(this, "FilterType");
			// Picking Glasses also clears MaskRequired, which sets IgnoreDetectionErrors to true.
			if (filterType == DynamicMaskKind.Glasses)
			{
				MaskRequired = false;
			}
			this.WillDidChangeValue(x => x.HideMaskPartsButton);
		}
	}

	[Export("FilterTypeExt")]
	public NSFaceSegments FilterTypeExt
	{
		get => new NSFaceSegments(Info.FilterType.MaskParts);
		set
		{
			NSObjectExtensions.WillChangeValue(this, "FilterTypeExt");
			// The current type is read first so the mask kind is kept and only MaskParts is
			// replaced before writing it back.
			var filterType = Info.FilterType;
			filterType.MaskParts = value.WrappedEnumItem;
			Info.FilterType = filterType;
			NSObjectExtensions.DidChangeValue(this, "FilterTypeExt");
		}
	}

	/// <summary>
	/// The button shows only for a selected item whose kind is Face; an unselected item or any
	/// other kind hides it.
	/// </summary>
	[Export("HideMaskPartsButton")]
	public bool HideMaskPartsButton => !IsSelected || Info.FilterType.MaskKind != DynamicMaskKind.Face;

	[Export("MaskPartsButtonTitle")]
	public string MaskPartsButtonTitle => StringResources.DynamicMaskEditorMaskPartsColumnButtonText;

	[Export("InvertMask")]
	public bool InvertMask
	{
		get => Info.InvertMask;
		set
		{
			NSObjectExtensions.WillChangeValue(this, "InvertMask");
			Info.InvertMask = value;
			NSObjectExtensions.DidChangeValue(this, "InvertMask");
		}
	}

	[Export("BlendMode")]
	public NSEnumWrapper<MaskBlendModeEnum> BlendMode
	{
		get => NSEnumWrapper.Create(Info.MaksBlendMode);
		set
		{
			NSObjectExtensions.WillChangeValue(this, "BlendMode");
			Info.MaksBlendMode = value.WrappedEnumItem;
			NSObjectExtensions.DidChangeValue(this, "BlendMode");
		}
	}

	[Export("MaskRequired")]
	public bool MaskRequired
	{
		// MaskRequired is the inverse of IgnoreDetectionErrors. For example, IgnoreDetectionErrors
		// false means MaskRequired is true.
		get => !Info.IgnoreDetectionErrors;
		set
		{
			NSObjectExtensions.WillChangeValue(this, "MaskRequired");
			Info.IgnoreDetectionErrors = !value;
			NSObjectExtensions.DidChangeValue(this, "MaskRequired");
		}
	}

	public NSApplyMaskEditorItem(DynamicMaskInfo maskInfo, bool isSelected = true)
	{
		Info = maskInfo ?? throw new ArgumentNullException("maskInfo");
		IsSelected = isSelected;
		_preview = PreviewHelper.CreatePreview(new NSImage(Info.UserImageInfo.LayerPngPath));
	}

	public NSApplyMaskEditorItem(TemplateUserImageInfo info)
	{
		// This constructor never sets IsSelected, so the item starts unselected.
		Info = new DynamicMaskInfo(info ?? throw new ArgumentNullException("info"));
		_preview = PreviewHelper.CreatePreview(new NSImage(Info.UserImageInfo.LayerPngPath));
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		// The preview belongs to this item and is disposed only on explicit disposal, not from the
		// finalizer path.
		if (disposing)
		{
			((NSObject)Preview).Dispose();
		}
	}
}
