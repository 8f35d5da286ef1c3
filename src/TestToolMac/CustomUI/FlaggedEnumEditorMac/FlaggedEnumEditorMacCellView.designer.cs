using AppKit;
using Foundation;
using MacPropertyGrid.VisualDesign.Wrappers;
using ObjCRuntime;
using PhotoTestTool2;
using System;
using System.CodeDom.Compiler;
using TestToolMac.CocoaUtils;

namespace TestToolMac.CustomUI.FlaggedEnumEditorMac
{
	[Register ("FlaggedEnumEditorMacCellView")]
	public partial class FlaggedEnumEditorMacCellView : AppKit.NSTableCellView
	{
		public FlaggedEnumEditorMacCellView (NativeHandle handle) : base (handle) {
			Initialize ();
		}
		
		[Export("initWithCoder:")]
		public FlaggedEnumEditorMacCellView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize () {

		}

		Enum EnumValue => ((ObjectValue as VDPropertyWrapper)?.Value as VDEnumWrapper)?.WrappedObject ?? throw new InvalidOperationException("ObjectValue should be bound to the VDPropertyWrapper which wraps the enum property (VDEnumWrapper)");
		Type EnumType => EnumValue.GetType ();

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			InitBindings ();
		}

		void InitBindings () {
			PopoverController.Bind ((NSString) "representedObject", this, "objectValue", null);
		}


		public override NSObject ObjectValue {
			get => base.ObjectValue;
			set 
			{
				valueChangeObserver?.Dispose();

				if (value == null) return;
				
				base.ObjectValue = value;

				friendlyNameConverter = new FriendlyEnumConverter(EnumType);
				NSString observedPropertyExportName = (NSString) typeof (VDPropertyWrapper).GetExportName($"{nameof(VDPropertyWrapper.Value)}");
				valueChangeObserver = value.AddObserver (observedPropertyExportName, NSKeyValueObservingOptions.New, OnValueChanged);

				RestoreValue ();
			}
		}



		[Export("ButtonTitle")]
		public string ButtonTitle {
			get => title;
			set => this.SetProperty (ref title, value);
		}

		void OnValueChanged (NSObservedChange change)
		{
			UpdateButtonTitle ();
		}

		void UpdateButtonTitle ()
		{
			ButtonTitle = (string) friendlyNameConverter?.ConvertTo (EnumValue, typeof(string));
		}

		void RestoreValue()
		{
			UpdateButtonTitle ();
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing) 
			{
				valueChangeObserver?.Dispose();
			}

			base.Dispose (disposing);
		}

		[Outlet]
		NSButton Button { get; set; }

		[Outlet]
		NSPopover Popover { get; set; }

		[Outlet]
		FlaggedEnumEditorMacPopoverController PopoverController { get; set; }

		[Action ("ButtonAction:")]
		void ButtonAction (NSObject sender)
		{
			RestoreValue ();
			Popover.Show (Button.Bounds, Button, NSRectEdge.MaxYEdge);
		}

		private void ReleaseDesignerOutlets()
		{
			if (Button != null) {
				Button.Dispose ();
				Button = null;
			}

			if (Popover != null) {
				Popover.Dispose ();
				Popover = null;
			}

			if (PopoverController != null) {
				PopoverController.Dispose ();
				PopoverController = null;
			}
		}
	}
}
