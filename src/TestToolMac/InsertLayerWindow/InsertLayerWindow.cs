using System.Collections.Generic;

using AppKit;

using CocoaUtils;

using CoreUI.GoogleAnalytics;

using Foundation;

using ObjCRuntime;

using PhotoTestTool2;
using PhotoTestTool2.Properties;

using SystemDialogs;

using TestToolMac.CocoaUtils;

namespace TestToolMac.InsertLayerWindow
{
	[Register("InsertLayerWindow")]
	public class InsertLayerWindow : NSWindow
	{
		#region Constructors

		// Called when created from unmanaged code
		public InsertLayerWindow (NativeHandle handle) : base (handle)
		{}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public InsertLayerWindow (NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}

		#endregion
	}

	[Register("InsertLayerWindowController")]
	public class InsertLayerWindowController : NSGaTrackedWindowController
	{
		readonly InsertLayerPrefixWorker prefixWorker;
		string layerNameFieldText;
		string errorText;
		bool okEnabled = true;
		readonly NSWinDelegate winDelegate = new NSWinDelegate();

		public InsertLayerWindowController(string initialName, string requiredPrefix, IEnumerable<string> alternatePrefixes)
			: base("InsertLayerWindow")
		{
			// The worker reports validation results back through ShowError and HideError.
			this.prefixWorker = new InsertLayerPrefixWorker(
				initialName, requiredPrefix, alternatePrefixes,
				this.ShowError, this.HideError);
		}

		public string LayerName => this.prefixWorker.LayerName;
		public bool NameReceived { get; set; }
		[Export("layerNameFieldText")]
		public string LayerNameFieldText
		{
			// Null is reported as empty to the bindings and to the prefix worker.
			get { return this.layerNameFieldText ?? string.Empty; }
			set { this.SetProperty(ref this.layerNameFieldText, value, nameof(LayerNameFieldText)); }
		}

		[Export("errorText")]
		public string ErrorText {
			get { return this.errorText; }
			set { this.SetProperty(ref this.errorText, value, nameof(ErrorText)); }
		}

		[Export("okEnabled")]
		public bool OkEnabled {
			get { return this.okEnabled; }
			set { this.SetProperty(ref this.okEnabled, value, nameof(OkEnabled)); }
		}

		//strongly typed window accessor
		public override InsertLayerWindow Window
		{
			get
			{
				return (InsertLayerWindow)base.Window;
			}
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			var (cursorPos, selectEnd) = this.prefixWorker.CalculateSelection();

			// Initialize UI with current values.
			this.LayerNameFieldText = this.prefixWorker.LayerName;

			// Set field editor with initial selection
			var editor = this.Window.FieldEditor(true, this.LayerNameField);
			// SelectText activates the field editor and selects all text, so the initial range
			// must be set after it.
			this.LayerNameField.SelectText(editor);
			editor.SelectedRange = new NSRange(cursorPos, selectEnd);

			// Register events
			this.LayerNameField.Changed += (_, _) => this.OnLayerNameChanged();
		}

		public override void ShowWindow(NSObject sender)
		{
			base.ShowWindow(sender);
			// Blocks until StopModal is called, which happens only through the window delegate's
			// Closed event, so this call returns once the window closes.
			NSApplication.SharedApplication.RunModalForWindow(this.Window);
		}

		public override void WindowDidLoad()
		{
			base.WindowDidLoad();
			this.Window.Delegate = this.winDelegate;
			// need to stop the modal when window is closed anyway, since some close routes (e.g. Command-W)
			// do not call our CancelClick method which stops the modal
			this.winDelegate.Closed += (_, _) => NSApplication.SharedApplication.StopModal();
		}

		private void ShowError(string text)
		{
			this.ErrorText = text;
		}

		private void HideError()
		{
			this.ErrorText = string.Empty;
		}

		void OnLayerNameChanged()
		{
			var text = this.LayerNameFieldText;
			this.prefixWorker.OnLayerNameChanged(text);

			// OK stays enabled for blank text as long as the worker holds a non-empty prefix.
			this.OkEnabled = !string.IsNullOrWhiteSpace(text) || this.prefixWorker.Prefix.Length > 0;
		}

		[Outlet]
		NSTextField LayerNameField { get; set; }

		[Action("CancelClick:")]
		void CancelClick(NSButton sender)
		{
			this.Window.PerformClose(this);
		}

		[Action("OkClick:")]
		void OkClick(NSButton sender)
		{            
			// User clicks OK, we're getting the text (cleared a bit) and determine will it be just trim params or we'll add a prefix too.
			// If it's just trim, we proceed. If not, show 2 options - change trimmed version, or if the user was okay with prefix change, just close dialog.
			var changed = this.prefixWorker.TrimAndFixName(this.LayerNameFieldText, out string trimmedAndFixedName);
			// Nothing usable is left after trimming, so validation reruns to refresh the error
			// text and OK state while the dialog stays open.
			if (string.IsNullOrEmpty(trimmedAndFixedName))
			{
				this.OnLayerNameChanged();
				return;
			}

			if (changed)
			{
				var messageBoxMessageText = string.Format(StringResources.InsertDlgProceedWithChangedFmt1, trimmedAndFixedName);
				var result = AppDelegate.UserInteractionProvider.Show(
					messageBoxMessageText, StringResources.InsertDlgConfirm, UserResponseOption.OKCancel, MessageType.Question);
				// Declining the changed name keeps the dialog open with the user's text as typed.
				if (result != UserResponse.OK)
				{
					return;
				}
			}

			// If we reach that point, name is okay to be used, Photoshop layer will be created
			this.prefixWorker.LayerName = trimmedAndFixedName;
			// Set before closing so the caller sees it once the modal loop ends; Cancel and other
			// close routes leave it false.
			this.NameReceived = true;
			this.Window.PerformClose(this);
		}

		void ReleaseDesignerOutlets()
		{
			if (this.LayerNameField != null) {
				this.LayerNameField.Dispose ();
				this.LayerNameField = null;
			}
		}
	}
}
