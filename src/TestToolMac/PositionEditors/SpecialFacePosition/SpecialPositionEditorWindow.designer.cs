using System;
using System.Linq;
using Foundation;
using AppKit;
using ObjCRuntime;
using CocoaUtils;
using MacPropertyGrid;
using PhotoTestTool2;
using PhotoTestTool2.Methods;
using SystemDialogs;

namespace TestToolMac.PositionEditors.SpecialFacePosition
{
	[Register("SpecialPositionEditorWindow")]
	public class SpecialPositionEditorWindow : NSWindow
	{
		#region Constructors

		/// <summary>
		/// Called when created from unmanaged code
		/// </summary>
		public SpecialPositionEditorWindow(NativeHandle handle) : base(handle)
        {
        }

        /// <summary>
        /// Called when created directly from a XIB file
        /// </summary>
        [Export("initWithCoder:")]
        public SpecialPositionEditorWindow(NSCoder coder) : base(coder)
        {
        }

		#endregion Constructors

		#region AwakeFromNib

		public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

		#endregion AwakeFromNib
	}

	partial class SpecialPositionEditorWindowController
	{
		#region Constructors

		/// <summary>
		/// Called when created from unmanaged code
		/// </summary>
		public SpecialPositionEditorWindowController(NativeHandle handle) : base(handle)
		{
		}

		/// <summary>
		/// Called when created directly from a XIB file
		/// </summary>
		[Export("initWithCoder:")]
		public SpecialPositionEditorWindowController(NSCoder coder) : base(coder)
		{
		}

		/// <summary>
		/// Call to load from the XIB/NIB file
		/// </summary>
		public SpecialPositionEditorWindowController() : base("SpecialPositionEditorWindow")
		{
		}

		#endregion Constructors

		#region NSWindow

		#region Properties

		#region Window

		// Shortcut to the typed window
		public override SpecialPositionEditorWindow Window => (SpecialPositionEditorWindow)base.Window;

		#endregion Window

		#endregion Properties

		#region ShowWindow

		public override void ShowWindow(NSObject sender)
		{
			base.ShowWindow(sender);
			NSApplication.SharedApplication.RunModalForWindow(this.Window);
		}

		#endregion ShowWindow

		#endregion NSWindow

		#region Actions

		#region CancelButtonActoin

		[Action("CancelButtonActoin:")]
		void CancelButtonActoin(NSButton sender)
		{
			Close(UserResponse.Cancel);
		}

		#endregion CancelButtonActoin

		#region OkButtonAction

		[Action("OkButtonAction:")]
		void OkButtonAction(NSButton sender)
		{
			var par = (SQMethodFaceInsertion.EditableParams)valueWrapper.WrappedObject;
			if (helper.Validate(par))
			{
				this.Value = par;
				this.Close(UserResponse.OK);
			}
		}

		#endregion OkButtonAction

		#endregion Actions

		#region Helper methods

		#region ReleaseDesignerOutlets

		void ReleaseDesignerOutlets()
		{
			if (propGrid is not null)
			{
				propGrid.Dispose();
				propGrid = null!;
			}
		}

		#endregion ReleaseDesignerOutlets

		#endregion Helper methods
	}
}
