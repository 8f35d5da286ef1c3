/*
 * Supplies a dropdown editor that lists the face-warp mesh layers available to the method being
 * edited, each shown by name with its layer PNG. The cell view builds the list from
 * ContextInstance on every GetDropdownItems call and keeps the latest list in a field.
 * DropdownItemByWrappedObject searches only that stored list, so it finds nothing until items have
 * been fetched at least once. Layers are matched by object identity.
 */
using System.Linq;
using CocoaUtils;
using ControlLibrary;
using Foundation;
using MacPropertyGrid;
using ObjCRuntime;
using SkiaSharp;
using TestToolMac.CustomUI.VDDropdownListInternals;

namespace TestToolMac.CustomUI
{
	public class VDFaceWarpEditorRunner : MacTypeEditor
	{
		public VDFaceWarpEditorRunner() : base()
		{
			XibName = "VDFaceWarpEditorCellView";
		}
	}

	[Register("VDFaceWarpEditorCellView")]
	public class VDFaceWarpEditorCellView : DropDownEditorCellViewBase
	{
		[Export("initWithCoder:")]
		public VDFaceWarpEditorCellView(NSCoder coder)
			: base(coder) { }

		protected internal VDFaceWarpEditorCellView(NativeHandle handle) : base (handle) { }

		protected override DropDownImageEditorCellContent GetDropdownEditorView()
		{
			return this.dropdownEditorView;
		}

		NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo> dropDownItems = new NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo>();

		protected override NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo> GetDropdownItems()
		{
			// Any context other than the face-warp method yields an empty list rather than stale
			// items.
			if (this.ContextInstance is PhotoTestTool2.Methods.SQMethodFaceWarp sqMethodFaceWarp)
			{
				var userImage = sqMethodFaceWarp.UserImage;
				// If UserImage is null, the whole expression becomes null and the fallback
				// supplies an empty array, so the dropdown shows no layers.
				dropDownItems = new NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo>(userImage?.Parent.FaceWarpMeshLayers.Select(x => new VDDropdownListInternals.VDDropdownListItemInfo()
				{
					Name = x.Name,
					ShortName = x.Name,
					ImagePath = x.LayerPngPath,
					WrappedValue = new ObjectWrapper<PhotoTestTool2.TemplateExport.TemplateFaceWarpMeshInfo>(x)
				}).ToArray() ?? System.Array.Empty<VDDropdownListInternals.VDDropdownListItemInfo>());
			}
			else
			{
				dropDownItems = new NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo>();
			}

			return dropDownItems;
		}

		protected override VDDropdownListInternals.VDDropdownListItemInfo? DropdownItemByWrappedObject(
		ObjectWrapper objectWrapper)
		{
			// Reference equality means only the exact layer instance from the last fetched list
			// matches. An equal but separate copy returns null.
			return dropDownItems.AsEnumerable().FirstOrDefault(x => ReferenceEquals(x.WrappedValue!.WrappedObject, objectWrapper.WrappedObject));
		}

		[Outlet]
		DropDownImageEditorCellContent dropdownEditorView { get; set; }

		void ReleaseDesignerOutlets()
		{
			if (dropdownEditorView != null) {
				dropdownEditorView.Dispose ();
				dropdownEditorView = null;
			}
		}
	}
}
