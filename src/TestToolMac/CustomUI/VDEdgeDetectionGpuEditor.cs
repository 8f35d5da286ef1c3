/*
 * Supplies a dropdown editor whose choices are the integers 0 to 5, each shown with a numbered
 * thumbnail image. The editor only sets the XIB name, and the registered cell view with that name
 * provides the item list and the view to the base class. The items are built once, on first use,
 * and the same static list is shared by every cell view instance. The base class's lookup of the
 * current value's item compares wrapped objects with Equals.
 */
using System;
using System.Linq;
using CoreGraphics;
using MacPropertyGrid;
using PhotoTestTool2;
using PhotoTestTool2.Core;
using ControlLibrary;
using CocoaUtils;
using Foundation;
using ObjCRuntime;
using SkiaSharp;
using TestToolMac.CustomUI.VDDropdownListInternals;

namespace TestToolMac.CustomUI;

/// <summary>
/// Cell editor for edge-detection method GPU option
/// </summary>
public class VDEdgeDetectionGpuEditor : MacTypeEditor
{
	/// <summary>
	/// Default constructor
	/// </summary>
	public VDEdgeDetectionGpuEditor() : base()
	{
		// Must match the Register name on the cell view class below so that the XIB resolves to
		// it.
		XibName = "VDEdgeDetectionGpuEditorCellView";
	}
}

[Register("VDEdgeDetectionGpuEditorCellView")]
public class VDEdgeDetectionGpuEditorCellView : DropDownEditorCellViewBase
{
	protected override DropDownImageEditorCellContent GetDropdownEditorView()
	{
		return this.dropdownEditorView;
	}

	/// <summary>
	/// Lazy delays building the six items, and resolving their image paths, until the first cell
	/// asks for them, and then reuses them.
	/// </summary>
	private static readonly Lazy<NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo>> dropdownItems = new Lazy<NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo>>(
		CreateDropdownItems);

	protected override NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo> GetDropdownItems()
	{
		return dropdownItems.Value;
	}

	protected override VDDropdownListInternals.VDDropdownListItemInfo DropdownItemByWrappedObject(
		ObjectWrapper objectWrapper)
	{
		// Equals compares by value, so a freshly wrapped integer 3 still matches the item built
		// with 3. If nothing matches, the result is null.
		return dropdownItems.Value.AsEnumerable().FirstOrDefault(x => (x.WrappedValue?.WrappedObject).Equals(objectWrapper?.WrappedObject));
	}

	private static NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo> CreateDropdownItems()
	{
		// For i = 2 this gives Name "2" and wraps the integer 2, with the image path resolved from
		// Data, EdgeDetectionGpuThumbs and 2.jpg.
		var dropDownItems = new NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo>( Enumerable.Range(0, 6)
			.Select(i => new VDDropdownListInternals.VDDropdownListItemInfo
			{
				Name = i.ToString(), ImagePath = FileResourcesPathResolver.Resolve("Data", "EdgeDetectionGpuThumbs", $"{i}.jpg"),
				WrappedValue = new ObjectWrapper(i)
			}).ToArray());
		return dropDownItems;
	}

	[Export("initWithCoder:")]
	public VDEdgeDetectionGpuEditorCellView(NSCoder coder)
		: base(coder) { }

	protected internal VDEdgeDetectionGpuEditorCellView(NativeHandle handle) : base (handle) { }

	[Outlet]
	DropDownImageEditorCellContent dropdownEditorView { get; set; }

	/// <summary>
	/// Disposes the outlet view and clears the reference so that it is not used after release.
	/// </summary>
	void ReleaseDesignerOutlets()
	{
		if (dropdownEditorView != null) {
			dropdownEditorView.Dispose ();
			dropdownEditorView = null;
		}
	}
}
