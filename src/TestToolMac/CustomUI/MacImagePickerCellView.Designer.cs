using Foundation;
namespace TestToolMac.CustomUI {
	
	partial class MacImagePickerCellView {
	
		[Outlet]
		DropDownImageEditorCellContent dropdownEditorView { get; set; }
		
		[Action ("OpenImageClick:")]
		partial void OpenImageClick (NSObject sender);
		
		[Action ("ClearButtonClick:")]
		partial void ClearButtonClick (NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (dropdownEditorView != null) {
				dropdownEditorView.Dispose ();
				dropdownEditorView = null;
			}
		}
	}
}
