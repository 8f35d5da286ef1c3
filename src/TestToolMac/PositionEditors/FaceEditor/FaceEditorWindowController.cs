/*
 * Runs a modal macOS window for editing face-position parameters. The controller wraps the
 * incoming EditableParams in a FaceEditor and connects that editor to two sprite face views, one
 * for the face and one for the refined face. It also implements the editor's UI interface, so the
 * editor can push previews, progress and positions back to the window. WindowDidLoad builds the
 * editor, configures both views, calls editor.UIReady and adds three menus to the main menu.
 * ShowWindow then runs a modal loop, which ends in OnWindowClose: that handler copies editor.Value
 * out, removes the menus and stops the modal session.
 */
using System.Diagnostics.CodeAnalysis;
using AppKit;
using CocoaUtils;
using CoreGraphics;
using ControlLibrary.Sprite;
using static PhotoTestTool2.Methods.SQMethodFaceInsertion;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using PhotoTestTool2.PositionEditors;
using PhotoTestTool2.PositionEditors.FaceEditor;
using SpriteLib;
using SystemDialogs;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Linq;
using PhotoTestTool2.CustomUI.MenuDescriptor;
using TestToolMac.PositionEditors.Internals;

using TestToolMac.CustomUI;

using TestToolMac.CocoaUtils;

namespace TestToolMac.PositionEditors.FaceEditor
{
	#region Partial Class

	[Register("FaceEditorWindowController")]
	public partial class FaceEditorWindowController : TestToolMac.CustomUI.ModalTypeEditor.NSModalEditorWindowController, IFacePositionEditorUI
	{
		/// <summary>
		/// Set only by Close(dialogResult), so OnWindowClosing skips the unsaved-changes prompt
		/// when the OK or Cancel button closed the window.
		/// </summary>
		private bool closedByButtons = false;
		private readonly NSWinDelegate winDelegate = new();
		/// <summary>
		/// Number of preview image views that GetImageViewByIndex maps (previewView0 to
		/// previewView5), and also the upper bound accepted by ProcessingProgressBarValue.
		/// </summary>
		public const int PreviewCount = 6;
		/// <summary>
		/// Empty until WindowDidLoad fills it with the two preview rows.
		/// OnPreviewStackBoundsChanged walks these rows to hide columns.
		/// </summary>
		private NSStackView[] previewRows = [];
		/// <summary>
		/// Stays null until InitWithTarget runs inside WindowDidLoad. Any member that reaches the
		/// editor before then would dereference null.
		/// </summary>
		private PhotoTestTool2.PositionEditors.FaceEditor.FaceEditor editor = null!;
		/// <summary>
		/// Token from the frame-change observation; disposing it in Dispose ends the subscription.
		/// </summary>
		private NSObject? previewStackBoundsChangedObserver;

		public EditableParams Target { get; set; }

		public FaceEditorWindowController(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public FaceEditorWindowController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public FaceEditorWindowController() : base("FaceEditorWindow")
		{
			Initialize();
		}

		public override void Init(object value, ITypeDescriptorContext context, IServiceProvider provider)
		{
			base.Init(value, context, provider);
			// The value must be an EditableParams or the cast throws. Target has to be set before
			// the window loads, because InitWithTarget hands it to the editor.
			Target = (EditableParams)value;
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}

		void Initialize()
		{
		}

		public override FaceEditorWindow Window => (FaceEditorWindow)base.Window!;

		public override void WindowDidLoad()
		{
			base.WindowDidLoad();
			// The delegate turns window close requests into the Closing and Closed events handled
			// below.
			Window.Delegate = winDelegate;
			winDelegate.Closing += OnWindowClosing;
			winDelegate.Closed += OnWindowClose;

			// Hide preview progress
			previewCancelButtonZeroWidthConstrain.Active = true;
			// A priority of 1000 is the required layout priority in AppKit, so the zero-width
			// constraint cannot be broken by competing constraints.
			previewCancelButtonZeroWidthConstrain.Priority = 1000;
			previewProgressDistanceConstrain.Active = true;

			// Falls back to the main screen when the window is not yet on a screen; the window is
			// then sized to that screen's visible frame.
			var screen = Window.Screen ?? NSScreen.MainScreen;
			if (screen != null)
			{
				Window.SetFrame(screen.VisibleFrame, display: true);
			}
			// Order matters here: the editor must exist before InitPositionView reads its
			// predefined and default positions, and UIReady is called only after both views are
			// configured.
			InitWithTarget();
			InitPositionView(facePositionView, FacePositionMode.Face);
			InitPositionView(refinedFacePositionView, FacePositionMode.RefinedFace);
			editor.UIReady();
			ReinitMainMenu(true);

			// previewRows is filled before the observer is registered, so the first frame-change
			// callback already sees both rows.
			previewRows = [previewFirstRow, previewLastRow];
			// AppKit posts frame-change notifications for a view only when this flag is true.
			previewVerticalStack.PostsFrameChangedNotifications = true;
			previewStackBoundsChangedObserver = NSView.Notifications.ObserveFrameChanged(previewVerticalStack, OnPreviewStackBoundsChanged);

			for (int idx = 0; idx < PreviewCount; idx++)
			{
				GetImageViewByIndex(idx).Localize();
			}
		}

		/// <summary>
		/// Prompts only when the window is closed some other way than the buttons and Target no
		/// longer equals the editor's copy. Answering No keeps the window open; any other answer
		/// lets it close.
		/// </summary>
		private void OnWindowClosing(object? sender, CancelEventArgs e)
		{
			EditableParams editorItem = Target;
			if (!closedByButtons && !editorItem.Equals(editor.EditableParamsCopy))
			{
				UserResponse result = Show(PhotoTestTool2.Properties.StringResources.ThereAreUnsavedChangesQuestion, PhotoTestTool2.Properties.StringResources.Question, UserResponseOption.YesNo, MessageType.Question);
				e.Cancel = result == UserResponse.No;
				return;
			}
			e.Cancel = false;
		}

		/// <summary>
		/// Runs after the window has closed. StopModal ends the RunModalForWindow loop started in
		/// ShowWindow, which lets ShowWindow return with Value taken from the editor.
		/// </summary>
		private void OnWindowClose(object? sender, EventArgs e)
		{
			editor.UIClose();
			Value = editor.Value;
			ReinitMainMenu(false);
			copyMenuCleanup?.Dispose();
			copyMenuCleanup = null;
			showMoreMenuCleanup?.Dispose();
			showMoreMenuCleanup = null;
			NSApplication.SharedApplication.StopModal();
		}

		/// <summary>
		/// MemberNotNull tells the compiler that editor is non-null after this call returns.
		/// </summary>
		[MemberNotNull(nameof(editor))]
		private void InitWithTarget()
		{
			editor = new PhotoTestTool2.PositionEditors.FaceEditor.FaceEditor(this, Target, ServiceProvider, useLocalProcessing: false);
		}
		/// <summary>
		/// Each holds the disposable returned when its menu was filled. The disposable is released
		/// before the menu is refilled, on window close and in Dispose.
		/// </summary>
		IDisposable? copyMenuCleanup;        // Copy from menu
		IDisposable? showMoreMenuCleanup;    // Face pos optional layers menu
		public override void ShowWindow(NSObject? sender)
		{
			base.ShowWindow(sender);
			// Blocks here until StopModal is called from OnWindowClose.
			NSApplication.SharedApplication.RunModalForWindow(Window);
		}

		[Action("OpenOnlineHelp:")]
		void OpenOnlineHelp(NSObject sender)
		{
			editor.ShowHelpInBrowser();
		}

		/// <summary>
		/// With show true, refreshes the titles of the three menu items and appends them to the
		/// main menu; with show false, removes them. Does nothing when the application has no main
		/// menu.
		/// </summary>
		private void ReinitMainMenu(bool show)
		{
			var menu = NSApplication.SharedApplication.MainMenu;
			if (menu == null)
			{
				return;
			}
			if (show)
			{
				CopyFromMenu.UpdateMainMenuItemTitle();
				ShowMoreMenu.UpdateMainMenuItemTitle();
				PositionModeMenu.UpdateMainMenuItemTitle();
				menu.AddItem(CopyFromMenu);
				menu.AddItem(ShowMoreMenu);
				menu.AddItem(PositionModeMenu);
				menu.Update();
			}
			else
			{
				menu.RemoveItem(CopyFromMenu);
				menu.RemoveItem(ShowMoreMenu);
				menu.RemoveItem(PositionModeMenu);
			}
		}

		/// <summary>
		/// Maps an index from 0 to 5 to its outlet; any other index throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView GetImageViewByIndex(int index)
		{
			switch (index)
			{
				case 0: return previewView0;
				case 1: return previewView1;
				case 2: return previewView2;
				case 3: return previewView3;
				case 4: return previewView4;
				case 5: return previewView5;
				default: throw new ArgumentOutOfRangeException(nameof(index));
			}
		}

		/// <summary>
		/// Re-raises changes from either position view as this controller's PositionChanged event,
		/// passing false.
		/// </summary>
		private void FacePositionView_PositionChanged(object? sender, EventArgs e)
		{
			PositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
		}

		// IPositionEditorCommonUI
		public UserResponse Show(string message, string caption, UserResponseOption aOpts, MessageType mtype, MessageDefaultButton defaultButton = MessageDefaultButton.Default, string? helpFilePath = null)
		{
			return AppDelegate.UserInteractionProvider.Show(message, caption, aOpts, mtype, defaultButton, helpFilePath);
		}

		public object? ContextInstance => Context.Instance;

		/// <summary>
		/// Runs the action at once on the main thread. From any other thread it queues the action
		/// to the main thread, and the action is skipped if the controller has been disposed before
		/// it runs.
		/// </summary>
		public void InvokeIfRequired(Action action)
		{
			if (!NSThread.IsMain)
			{
				BeginInvokeOnMainThread(() =>
				{
					if (_disposed)
					{
						return;
					}
					action();
				});
				return;
			}
			action();
		}

		[Export(nameof(AutoPreviewAllowed))]
		public bool AutoPreviewAllowed
		{
			get => autoPreviewAllowed;
			set
			{
				this.SetProperty(ref autoPreviewAllowed, value, nameof(AutoPreviewAllowed));
			}
		}
		bool autoPreviewAllowed = true;

		public event EventHandler? AutoPreviewAllowedChanged;

		[Export(nameof(PreviewButtonVisible))]
		public bool PreviewButtonVisible
		{
			get => previewButtonVisible;
			set
			{
				this.SetProperty(ref previewButtonVisible, value, nameof(PreviewButtonVisible));
				// Besides storing the value, switches both layout constraints on or off to match
				// it.
				previewCancelButtonZeroWidthConstrain.Active = value;
				previewProgressDistanceConstrain.Active = value;
			}
		}
		bool previewButtonVisible = false;

		/// <summary>
		/// Reports every index as visible, whatever its value.
		/// </summary>
		public bool IsPreviewVisible(int index) => true;

		/// <summary>
		/// A blank or whitespace path keeps the current image; otherwise the old image is disposed
		/// and replaced with one loaded from the path. Null text leaves the label alone, while an
		/// empty string clears it.
		/// </summary>
		public void SetPreview(int index, string imagePath, string? imageText = null)
		{
			ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView view = GetImageViewByIndex(index);
			if (!string.IsNullOrWhiteSpace(imagePath))
			{
				view.Image?.Dispose();
				view.Image = new NSImage(imagePath);
			}
			if (imageText != null)
			{
				view.Text = imageText;
			}
		}

		public void FitPreview(int index) => GetImageViewByIndex(index).ZoomToFit();

		/// <summary>
		/// Each call adds one to the bar. Starting from 0, the seventh call tries 7 and the setter
		/// throws.
		/// </summary>
		public void ProgressStep()
		{
			ProcessingProgressBarValue++;
		}

		public List<PositionPoint> GetWeighedPosition() => CurrentFaceControl.GetWeighedPosition();

		public StickerPosition GetPosition() => CurrentFaceControl.GetPosition();

		public void SetPosition(List<PositionPoint> selectedPoints, System.Drawing.Point aimPosition)
		{
			// Only the facePoint of each selected point is passed on, to whichever view the
			// current mode selects.
			CurrentFaceControl.SetPosition(selectedPoints.Select(x => x.facePoint), aimPosition);
		}

		public void ResetPosition() => CurrentFaceControl.ResetPosition();

		[Export(nameof(ProcessingProgressBarValue))]
		public int ProcessingProgressBarValue
		{
			get => processingProgressBarValue;
			set
			{
				// Accepts 0 to PreviewCount inclusive: 6 is valid, while -1 or 7 throws before any
				// change notification.
				if (value is < 0 or > PreviewCount)
				{
					throw new ArgumentOutOfRangeException(nameof(ProcessingProgressBarValue), $"value should be in range from 0 to {PreviewCount}");
				}
				this.SetProperty(ref processingProgressBarValue, value, nameof(ProcessingProgressBarValue));
			}
		}
		int processingProgressBarValue;

		[Export(nameof(ProcessingProgressBarVisible))]
		public bool ProcessingProgressBarVisible
		{
			get => processingProgressBarVisible;
			set => this.SetProperty(ref processingProgressBarVisible, value, nameof(ProcessingProgressBarVisible));
		}
		bool processingProgressBarVisible;

		[Export(nameof(CancelProgressButtonVisible))]
		public bool CancelProgressButtonVisible
		{
			get => cancelProgressButtonVisible;
			set => this.SetProperty(ref cancelProgressButtonVisible, value, nameof(CancelProgressButtonVisible));
		}
		bool cancelProgressButtonVisible;

		[Export(nameof(CancelProgressButtonEnabled))]
		public bool CancelProgressButtonEnabled
		{
			get => cancelProgressButtonEnabled;
			set => this.SetProperty(ref cancelProgressButtonEnabled, value, nameof(CancelProgressButtonEnabled));
		}
		bool cancelProgressButtonEnabled;

		public FacePositionMode PositionMode
		{
			get => positionMode;
			set
			{
				// Acts only on a real change, so assigning the current mode again fires no
				// PositionChanged event.
				if (PositionMode != value)
				{
					positionMode = value;
					HandlePositionModeChange();
				}
			}
		}
		FacePositionMode positionMode;

		public event EventHandler<PositionChangedEventArgs>? PositionChanged;

		public event EventHandler? PreviewButtonClick;

		public event EventHandler? CancelProgressClick;

		public void FillCopyFromMenu(MenuDescriptor menuDescriptor)
		{
			copyMenuCleanup?.Dispose();
			// Every item built from the descriptor gets the selector of MenuItemAction, so all
			// clicks route through that single exported method.
			copyMenuCleanup = CopyFromMenu.UpdateMenuFromDescriptor(menuDescriptor, new Selector(this.GetExportName<FaceEditorWindowController>(nameof(MenuItemAction))));
		}

		public void FillAdditionalLayersMenu(MenuDescriptor menuDescriptor)
		{
			showMoreMenuCleanup?.Dispose();
			showMoreMenuCleanup = ShowMoreMenu.UpdateMenuFromDescriptor(menuDescriptor, new Selector(this.GetExportName<FaceEditorWindowController>(nameof(MenuItemAction))));
		}

		[Export("MenuItemAction:")]
		public void MenuItemAction(NSMenuItem sender)
		{
			sender.MenuItemAction();
		}

		private void OnPreviewStackBoundsChanged(object? sender, NSNotificationEventArgs e)
		{
			// Column 0 is never hidden. With a width of 800, column 2 is hidden because 800 is
			// below 1000, and column 1 stays visible because 800 is not below 600. Each row needs
			// at least three arranged subviews.
			CGSize bounds = previewVerticalStack.Bounds.Size;
			void HideColumn(int maxWidth, int columnIdxToHide)
			{
				var hide = bounds.Width < maxWidth;
				foreach (var row in previewRows)
				{
					row.ArrangedSubviews[columnIdxToHide].Hidden = hide;
				}
			}
			HideColumn(1000, 2);
			HideColumn(600, 1);
			// The second row is hidden when the stack is shorter than 600 points.
			previewLastRow.Hidden = bounds.Height < 600;
		}

		#endregion
		#region Private

		/// <summary>
		/// Tab index of the position views, exported for binding: 0 is the face view and 1 is the
		/// refined face view.
		/// </summary>
		[Export(nameof(PositionViewSelectedTabIndex))]
		int PositionViewSelectedTabIndex
		{
			get => positionViewSelectedTabIndex;
			set => this.SetProperty(ref positionViewSelectedTabIndex, value, nameof(PositionViewSelectedTabIndex));
		}
		private int positionViewSelectedTabIndex;

		private void UpdatePositionModeMenu()
		{
			// First turns off every submenu item whose action is PositionModeMenuAction, then
			// turns on the item whose Identifier maps to the current mode. First throws if no such
			// item exists.
			string menuActionExportName = this.GetActionName(nameof(PositionModeMenuAction));
			PositionModeMenu.Submenu!.Items.Where(x => x.Action?.Name == menuActionExportName).ToList().ForEach(x => x.State = NSCellStateValue.Off);
			string identifierToSelect = identifier2positionMode.First(x => x.Value == PositionMode).Key;
			PositionModeMenu.Submenu!.Items.First(x => x.Identifier == identifierToSelect).State = NSCellStateValue.On;
		}

		/// <summary>
		/// Switches the tab, updates the menu check marks and then raises PositionChanged, so
		/// listeners see the new mode already applied.
		/// </summary>
		private void HandlePositionModeChange()
		{
			PositionViewSelectedTabIndex = PositionMode switch
			{
				FacePositionMode.Face => 0,
				FacePositionMode.RefinedFace => 1,
				_ => throw new ArgumentOutOfRangeException(nameof(PositionMode), $"unknown position mode {PositionMode}"),
			};
			UpdatePositionModeMenu();
			PositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
		}

		/// <summary>
		/// Keys must match the Identifier values of the position-mode menu items.
		/// PositionModeMenuAction indexes this map directly, so an unknown identifier throws
		/// KeyNotFoundException.
		/// </summary>
		static readonly Dictionary<string, FacePositionMode> identifier2positionMode = new()
		{
			["face"] = FacePositionMode.Face,
			["refinedFace"] = FacePositionMode.RefinedFace,
		};

		/// <summary>
		/// Selects the view that position get, set and reset calls act on; it follows PositionMode.
		/// </summary>
		private SpriteFaceView CurrentFaceControl => PositionMode switch
		{
			FacePositionMode.Face => facePositionView,
			FacePositionMode.RefinedFace => refinedFacePositionView,
			_ => throw new ArgumentOutOfRangeException($"Unknown face position mode {PositionMode}"),
		};

		protected override void Close(UserResponse dialogResult)
		{
			// Set before the base close, so the Closing handler that runs during the close sees
			// it.
			closedByButtons = true;
			base.Close(dialogResult);
		}

		partial void AutopreviewCheckboxAction(NSObject sender)
		{
			AutoPreviewAllowedChanged?.Invoke(this, EventArgs.Empty);
		}

		partial void cancelButtonAction(NSObject sender)
		{
			Close(UserResponse.Cancel);
		}

		partial void CancelPreviewButtonAction(NSObject sender)
		{
			CancelProgressClick?.Invoke(this, EventArgs.Empty);
		}

		partial void okButtonAction(NSObject sender)
		{
			// Both views must agree to close. The || short-circuits, so the refined view is not
			// asked if the face view refuses. If Save returns false, the window also stays open.
			if (!facePositionView.BeforeClose() || !refinedFacePositionView.BeforeClose())
			{
				return;
			}
			if (editor.Save())
			{
				Close(UserResponse.OK);
			}
		}

		partial void PositionModeMenuAction(NSMenuItem sender)
		{
			PositionMode = identifier2positionMode[sender.Identifier];
		}

		partial void PreviewButtonAction(NSObject sender)
		{
			PreviewButtonClick?.Invoke(this, EventArgs.Empty);
		}

		private bool _disposed;
		/// <summary>
		/// _disposed makes actions still queued by InvokeIfRequired turn into no-ops.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				editor?.Dispose();
				winDelegate?.Dispose();
				copyMenuCleanup?.Dispose();
				copyMenuCleanup = null;
				showMoreMenuCleanup?.Dispose();
				showMoreMenuCleanup = null;
				previewStackBoundsChangedObserver?.Dispose();
				_disposed = true;
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}

namespace TestToolMac.PositionEditors.FaceEditor
{
	partial class FaceEditorWindowController
	{
		/// <summary>
		/// Outlets and actions below are connected from the window's nib.
		/// </summary>
		[Outlet]
		AppKit.NSMenuItem CopyFromMenu { get; set; }


		[Outlet]
		TestToolMac.PositionEditors.Internals.SpriteFaceView facePositionView { get; set; }


		[Outlet]
		AppKit.NSMenuItem PositionModeMenu { get; set; }


		[Outlet]
		AppKit.NSLayoutConstraint previewCancelButtonZeroWidthConstrain { get; set; }


		[Outlet]
		AppKit.NSStackView previewFirstRow { get; set; }


		[Outlet]
		AppKit.NSStackView previewLastRow { get; set; }


		[Outlet]
		AppKit.NSLayoutConstraint previewProgressDistanceConstrain { get; set; }


		[Outlet]
		AppKit.NSStackView previewVerticalStack { get; set; }


		[Outlet]
		ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView previewView0 { get; set; }


		[Outlet]
		ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView previewView1 { get; set; }


		[Outlet]
		ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView previewView2 { get; set; }


		[Outlet]
		ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView previewView3 { get; set; }


		[Outlet]
		ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView previewView4 { get; set; }


		[Outlet]
		ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView previewView5 { get; set; }


		[Outlet]
		TestToolMac.PositionEditors.Internals.SpriteRefinedFaceView refinedFacePositionView { get; set; }


		[Outlet]
		AppKit.NSMenuItem ShowMoreMenu { get; set; }


		[Action("AutopreviewCheckboxAction:")]
		partial void AutopreviewCheckboxAction(Foundation.NSObject sender);


		[Action("cancelButtonAction:")]
		partial void cancelButtonAction(Foundation.NSObject sender);


		[Action("CancelPreviewButtonAction:")]
		partial void CancelPreviewButtonAction(Foundation.NSObject sender);


		[Action("okButtonAction:")]
		partial void okButtonAction(Foundation.NSObject sender);


		[Action("PositionModeMenuAction:")]
		partial void PositionModeMenuAction(AppKit.NSMenuItem sender);


		[Action("PreviewButtonAction:")]
		partial void PreviewButtonAction(Foundation.NSObject sender);

		/// <summary>
		/// Disposes each outlet that is set and nulls it, so a second call finds nothing to
		/// release.
		/// </summary>
		void ReleaseDesignerOutlets()
		{
			if (previewVerticalStack != null)
			{
				previewVerticalStack.Dispose();
				previewVerticalStack = null;
			}

			if (previewFirstRow != null)
			{
				previewFirstRow.Dispose();
				previewFirstRow = null;
			}

			if (previewLastRow != null)
			{
				previewLastRow.Dispose();
				previewLastRow = null;
			}

			if (CopyFromMenu != null)
			{
				CopyFromMenu.Dispose();
				CopyFromMenu = null;
			}

			if (facePositionView != null)
			{
				facePositionView.Dispose();
				facePositionView = null;
			}

			if (PositionModeMenu != null)
			{
				PositionModeMenu.Dispose();
				PositionModeMenu = null;
			}

			if (previewCancelButtonZeroWidthConstrain != null)
			{
				previewCancelButtonZeroWidthConstrain.Dispose();
				previewCancelButtonZeroWidthConstrain = null;
			}

			if (previewProgressDistanceConstrain != null)
			{
				previewProgressDistanceConstrain.Dispose();
				previewProgressDistanceConstrain = null;
			}

			if (previewView0 != null)
			{
				previewView0.Dispose();
				previewView0 = null;
			}

			if (previewView1 != null)
			{
				previewView1.Dispose();
				previewView1 = null;
			}

			if (previewView2 != null)
			{
				previewView2.Dispose();
				previewView2 = null;
			}

			if (previewView3 != null)
			{
				previewView3.Dispose();
				previewView3 = null;
			}

			if (previewView4 != null)
			{
				previewView4.Dispose();
				previewView4 = null;
			}

			if (previewView5 != null)
			{
				previewView5.Dispose();
				previewView5 = null;
			}

			if (refinedFacePositionView != null)
			{
				refinedFacePositionView.Dispose();
				refinedFacePositionView = null;
			}

			if (ShowMoreMenu != null)
			{
				ShowMoreMenu.Dispose();
				ShowMoreMenu = null;
			}
		}
		/// <summary>
		/// Needs editor to exist already, since the editor serves as the view's position validator
		/// and supplies that mode's predefined and default positions. InitLegend runs after these
		/// values are assigned.
		/// </summary>
		void InitPositionView(SpriteFaceView view, FacePositionMode positionMode)
		{
			view.Localizer = PositionEditorCommons<EditableParams>.SpriteControlLocalizer;
			view.PositionValidator = editor;
			view.PredefinedPositions = editor.PredefinedPositions[positionMode];
			view.DefaultPosition = editor.DefaultPosition[positionMode];
			view.InitLegend();
			view.PositionChanged += FacePositionView_PositionChanged;
		}

	}
}
