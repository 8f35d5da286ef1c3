/*
 * Runs a modal macOS window for editing a sticker's position on a photo, either for one sticker or
 * for a group of linked stickers. WindowDidLoad binds the sticker image view to the controller's
 * exported properties, builds a SpriteEditor that gets this controller as its UI, sets up the four
 * position views and adds three items to the main menu. ShowWindow blocks in a modal loop. Closing
 * the window asks about unsaved changes, and OnWindowClose writes editor.Value back into Value,
 * removes the menus and stops the modal loop. In group mode, sidebar events rebuild a composite
 * sticker image and trigger previews, guarded against re-entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CocoaUtils;
using ControlLibrary.Sprite;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using PhotoTestTool2.Methods;
using PhotoTestTool2.PositionEditors;
using PhotoTestTool2.PositionEditors.StickerEditor;
using PhotoTestTool2.Properties;
using SixLabors.ImageSharp.PixelFormats;
using SystemDialogs;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using TestToolMac.CustomUI.ModalTypeEditor;
using TestToolMac.PositionEditors.Internals;

namespace TestToolMac.PositionEditors.StickerEditor
{
	public partial class StickerEditorWindowController : NSModalEditorWindowController, IStickerPositionEditorUI
	{
		/// <summary>
		/// Picks the position view that matches PositionMode and throws for any enum value outside
		/// the four handled cases.
		/// </summary>
		SpriteSkeletonViewBase CurrentControl
		{
			get
			{
				switch (PositionMode)
				{
					case SQMethodRasterization.PositionModeEnum.Tattoo:
						return tattooPositionView;
					case SQMethodRasterization.PositionModeEnum.Face:
						return facePositionView;
					case SQMethodRasterization.PositionModeEnum.Animal:
						return animalFacePositionView;
					case SQMethodRasterization.PositionModeEnum.Skeleton:
						return skeletonPositionView;
					default:
						throw new InvalidOperationException("Unknown position mode: " + PositionMode);
				}
			}
		}

		[Export("FaceFeature")]
		NSFaceFeature FaceFeature
		{
			get { return faceFeature; }
			set { this.SetProperty(ref faceFeature, value); }
		}

		/// <summary>
		/// Every set raises SizeValueChanged, even when SetProperty finds the value unchanged.
		/// </summary>
		[Export("FaceSize")]
		uint FaceSize
		{
			get { return faceSize; }
			set 
			{ 
				this.SetProperty(ref faceSize, value);
				SizeValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		[Export("CenterOffsetX")]
		int CenterOffsetX
		{
			get { return centerOffsetX; }
			set 
			{
				// Each set also raises CenterOffsetValueChanged through UpdateOffsetAim.
				this.SetProperty(ref centerOffsetX, value);
				UpdateOffsetAim();
			}
		}

		[Export("CenterOffsetY")]
		int CenterOffsetY
		{
			get { return centerOffsetY; }
			set 
			{
				this.SetProperty(ref centerOffsetY, value);
				UpdateOffsetAim();
			}
		}

		/// <summary>
		/// Declares that CenterOffsetBindable is derived from X, Y and StickerImage, so KVO
		/// observers of it are notified when any of those change; every other key gets an empty
		/// set.
		/// </summary>
		[Export("keyPathsForValuesAffectingValueForKey:")]
		public static new NSSet keyPathsForValuesAffectingValueForKey(NSString key)
		{
			if (key == "CenterOffsetBindable")
			{
				return new NSSet(nameof(CenterOffsetX), nameof(CenterOffsetY), nameof(StickerImage));
			}
			return new NSSet();
		}

		[Export("CenterOffsetBindable")]
		NSPoint2D CenterOffsetBindable
		{
			// Turns the offset, which is relative to the image centre, into an aim point in image
			// coordinates. For a 200x100 image with offsets (10,-5), the getter gives (110,45).
			// With no image the size counts as 0, so the aim point equals the offset.
			get
			{
				return new NSPoint2D(CenterOffsetX + (StickerImage?.Size.Width ?? 0) / 2, CenterOffsetY + (StickerImage?.Size.Height ?? 0) / 2);
			}
			set
			{
				// Reverses the getter and rounds halves away from zero. For example, aim X 110.5
				// on a 200-wide image gives 10.5, which becomes 11.
				CenterOffsetX = (int)Math.Round(value.X - (StickerImage?.Size.Width ?? 0) / 2, MidpointRounding.AwayFromZero);
				CenterOffsetY = (int)Math.Round(value.Y - (StickerImage?.Size.Height ?? 0) / 2, MidpointRounding.AwayFromZero);
			}
		}

		void UpdateOffsetAim()
		{
			CenterOffsetValueChanged?.Invoke(this, EventArgs.Empty);
		}


		[Export("StickerImage")]
		NSImage StickerImage
		{
			get
			{
				return stickerImage;
			}
			set
			{
				// Disposes the previous image before storing the new one, so no NSImage assigned
				// here may still be used elsewhere after it is replaced.
				StickerImage?.Dispose();
				this.SetProperty(ref stickerImage, value);
			}
		}

		public StickerEditorWindowController(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public StickerEditorWindowController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// Loads the window from the "StickerEditorWindow" nib; all three constructors end in
		/// Initialize.
		/// </summary>
		public StickerEditorWindowController() : base("StickerEditorWindow")
		{
			Initialize();
		}

		void Initialize()
		{
		}

		/// <summary>
		/// Installed as Window.Delegate in WindowDidLoad; its Closing and Closed events drive the
		/// unsaved-changes prompt and the teardown.
		/// </summary>
		NSWinDelegate winDelegate = new NSWinDelegate();

        public override StickerEditorWindow Window => (StickerEditorWindow)base.Window;

        /// <summary>
        /// Starts empty so it is non-null before WindowDidLoad fills it with the two preview row
        /// stacks.
        /// </summary>
        NSStackView [] previewRows = Array.Empty<NSStackView>();
        NSObject? previewStackBoundsChangedObserver;

		public override void WindowDidLoad()
		{
			base.WindowDidLoad();
			Window.Delegate = winDelegate;
			winDelegate.Closing += OnWindowClosing;
			winDelegate.Closed += OnWindowClose;
			previewCancelButtonZeroWidthConstrain.Active = true;
			previewCancelButtonZeroWidthConstrain.Priority = (float)AppKit.NSLayoutPriority.Required;
			previewProgressDistanceConstrain.Active = true;
			// Fills the visible frame of the window's screen, falling back to the main screen; if
			// neither exists, the nib frame is kept.
			var screen = Window.Screen ?? NSScreen.MainScreen;
			if (screen != null)
			{
				Window.SetFrame(screen.VisibleFrame, true);
			}
			// Two-way link: the view's AimPosition follows CenterOffsetBindable, and the reverse
			// binding writes dragged aim points back, which sets CenterOffsetX/Y.
			stickerImageView.Bind("Image", this, "StickerImage", null);
			stickerImageView.Bind("AimPosition", this, "CenterOffsetBindable", null);
			this.Bind("CenterOffsetBindable", stickerImageView, "AimPosition", null);

			// Created after the bindings, with this controller passed in as its UI.
			editor = new SpriteEditor(this, Value, ServiceProvider, false);

			// Each face feature is wrapped in an NSFaceFeature so the array controller can bind to
			// it.
			faceFeaturesArrayController.AddObjects(NSArray.FromObjects(editor.FaceFeatures.Select(x => new NSFaceFeature(x)).ToArray()));

            // Each of the four views gets the shared localizer plus its own predefined and default
            // positions, then InitLegend. All four report through one PositionChanged handler.
            facePositionView.Localizer = PositionEditorCommons<SQMethodRasterization.EditableParams>.SpriteControlLocalizer;
            facePositionView.PredefinedPositions = editor.PredefinedFacePositions;
			facePositionView.DefaultPosition = editor.DefaultFacePosition;
			facePositionView.InitLegend();
			facePositionView.PositionChanged += FacePositionView_PositionChanged;
            skeletonPositionView.Localizer = PositionEditorCommons<SQMethodRasterization.EditableParams>.SpriteControlLocalizer;
            skeletonPositionView.PredefinedPositions = editor.PredefinedSkeletonPositions;
			skeletonPositionView.DefaultPosition = editor.DefaultSkeletonPosition;
			skeletonPositionView.InitLegend();
			skeletonPositionView.PositionChanged += FacePositionView_PositionChanged;
            animalFacePositionView.Localizer = PositionEditorCommons<SQMethodRasterization.EditableParams>.SpriteControlLocalizer;
            animalFacePositionView.PredefinedPositions = editor.PredefinedAnimalFacePositions;
			animalFacePositionView.DefaultPosition = editor.DefaultAnimalFacePosition;
			animalFacePositionView.InitLegend();
			animalFacePositionView.PositionChanged += FacePositionView_PositionChanged;
            tattooPositionView.Localizer = PositionEditorCommons<SQMethodRasterization.EditableParams>.SpriteControlLocalizer;
            tattooPositionView.PredefinedPositions = editor.PredefinedTattooFacePositions;
			tattooPositionView.DefaultPosition = editor.DefaultTattooFacePositions;
			tattooPositionView.InitLegend();
			tattooPositionView.PositionChanged += FacePositionView_PositionChanged;

			// Six preview views, matching the indices 0–5 that GetImageViewByIndex accepts.
			for (int i = 0; i < 6; i++)
			{
				GetImageViewByIndex(i).Localize();
			}

			editor.UIReady();

			ReinitMainMenu(true);

            previewRows = new[] { previewFirstRow, previewLastRow };

            // Frame-change posting is turned on explicitly so the observer below receives the
            // stack's frame changes.
            previewVerticalStack.PostsFrameChangedNotifications = true;

            previewStackBoundsChangedObserver = 
                NSView.Notifications.ObserveFrameChanged(previewVerticalStack, OnPreviewStackBoundsChanged);

			// Group mode: shows the composite of the visible linked stickers, wraps each linked
			// method for the sidebar and subscribes to its three change events before adding it to
			// LinkedMethods.
			if (editor.SpriteGroup != null)
			{
				Window.Title = StringResources.SpriteFormGroupTitle;
				IsGroupEditor = true;
				UpdateStickerImageForGroups();
				var linkedMethodArray = this.editor.LinkedMethods.Select(x => new NSMethodDisplayInfo(x)).ToArray();
				foreach (var item in linkedMethodArray)
				{
					item.PositionUsedChanged += Method_PositionUsedChanged;
                    item.UseBlendingChanged += Method_UseBlendingChanged;
                    item.VisibleChanged += Method_VisibleChanged;
				}
				LinkedMethods.AddObjects(linkedMethodArray);
				groupSidebarView.Bind((NSString)groupSidebarView.GetExportName(x => x.LinkedStickers), this, this.GetExportName(x => x.LinkedMethods), null);
				// More than one distinct parameter set means the linked stickers disagree, so the
				// use-position column and both warnings are shown.
				if (editor.DifferentParams.Count > 1)
				{
					groupSidebarView.ShowUsePositionColumn = true;
					var subgroup = StringResources.SpriteFormColumnSubgroup;
					var learnMore = StringResources.SpriteFormGroupPositionWarningLinkText;
					groupSidebarView.PositionConflictWarningText = new NSMutableAttributedString(String.Format(
						StringResources.SpriteFormGroupPositionWarningFmt2, subgroup, learnMore));
					groupSidebarView.PositionConflictWarningVisible = true;

					NSStringAttributes attr = new NSStringAttributes();
					attr.ForegroundColor = NSColor.Red;
					groupSidebarView.ObjectsFilterConflictWarningText = 
						new NSMutableAttributedString(new NSAttributedString(StringResources.SpriteFormGroupPositionWarningCheckConflicts, attr));
					groupSidebarView.ObjectsFilterConflictWarningVisible = true;
				}
				else
				{
					groupSidebarView.ShowUsePositionColumn = false;
				}
			}
			else
            {
				Window.Title = String.Format(StringResources.SpriteFormTitleFmt1, editor.StickerName);
                StickerImage = new NSImage(editor.StickerViewImagePath);
				IsGroupEditor = false;
				StickerImage = new NSImage(editor.StickerViewImagePath);
			}

			// Runs after StickerImage is set in either branch, so the zoom fits the loaded image.
			stickerImageView.ZoomToFit();
		}

		void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Prompts only when the window was not closed by its buttons and the parameters differ
			// from the editor's copy. A Cancel answer keeps the window open; any other answer lets
			// it close.
			var currentValue = (SQMethodRasterization.EditableParams)Value;
			if ((!closedByButtons) && !currentValue.Equals(editor.EditableParamsCopy))
			{
				var result = Show(StringResources.ThereAreUnsavedChangesQuestion, StringResources.Question, UserResponseOption.StopCancel, SystemDialogs.MessageType.Question);
				e.Cancel = result == UserResponse.Cancel;
				return;
			}
			e.Cancel = false;
		}
		void OnWindowClose(object sender, EventArgs e)
		{
            // UIClose runs before Value is read from the editor.
            editor.UIClose();
			Value = editor.Value;
			ReinitMainMenu(false);

			this.copyMenuCleanup?.Dispose();
			this.copyMenuCleanup = null;

			this.showMoreMenuCleanup?.Dispose();
			this.showMoreMenuCleanup = null;

			// Ends the RunModalForWindow loop started in ShowWindow.
			NSApplication.SharedApplication.StopModal();
		}

		public override void ShowWindow(NSObject sender)
		{
			base.ShowWindow(sender);
			// Blocks here until OnWindowClose calls StopModal.
			NSApplication.SharedApplication.RunModalForWindow(Window);
		}

		[Action("OpenOnlineHelp:")]
		void OpenOnlineHelp(NSObject sender)
		{
			editor.ShowHelpInBrowser();
		}

		/// <summary>
		/// Titles are refreshed on both paths. Calls with true and false must be paired so the same
		/// three items are added and then removed. Nothing happens when there is no main menu.
		/// </summary>
		void ReinitMainMenu(bool show)
		{
			var menu = NSApplication.SharedApplication.MainMenu;
			if (menu == null)
			{
				return;
			}

			CopyFromMenu.UpdateMainMenuItemTitle();
			ShowMoreMenu.UpdateMainMenuItemTitle();
			positionModeMenu.UpdateMainMenuItemTitle();

			if (show)
			{
				menu.AddItem(CopyFromMenu);
				menu.AddItem(ShowMoreMenu);
				menu.AddItem(positionModeMenu);
				menu.Update();
			}
			else
			{
				menu.RemoveItem(CopyFromMenu);
				menu.RemoveItem(ShowMoreMenu);
				menu.RemoveItem(positionModeMenu);
			}
		}

		ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView GetImageViewByIndex(int index)
		{
			switch (index)
			{
				case 0:
					return previewView0;
				case 1:
					return previewView1;
				case 2:
					return previewView2;
				case 3:
					return previewView3;
				case 4:
					return previewView4;
				case 5:
					return previewView5;
			}
			throw new ArgumentOutOfRangeException(nameof(index));
		}

		private void FacePositionView_PositionChanged(object sender, EventArgs e)
		{
			// All four position views forward here, and the event is re-raised with this
			// controller as sender.
			PositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
		}

        /// <summary>
        /// Fallbacks for when a binding pushes nil (for example, an emptied numeric field): size 1,
        /// offsets 0.
        /// </summary>
        Dictionary<string, NSObject> nonZeroKeys = new Dictionary<string, NSObject>()
		{
			{ "FaceSize", NSObject.FromObject(1) },
			{ "CenterOffsetX", NSObject.FromObject(0) },
			{ "CenterOffsetY", NSObject.FromObject(0) },
		};

		[Export("setNilValueForKey:")]
		void setNilValueForKey(NSString key)
		{
			if (nonZeroKeys.TryGetValue(key, out var value))
			{
				// Goes through KVC so the property setters, and their change events, still run.
				this.SetValueForKey(value, key);
				return;
			}
			// For keys not in the table, Cocoa's default setNilValueForKey raises
			// NSInvalidArgumentException.
			base.SetNilValueForKey(key);
		}

		[Export("IsGroupEditor")]
		bool IsGroupEditor
		{
			get { return _isGroupEditor; }
			set { this.SetProperty(ref _isGroupEditor, value); }
		}

		/// <summary>
		/// While a guard is open, the sidebar handlers return at once, so the item changes they
		/// make themselves do not re-enter them.
		/// </summary>
		ControlLibrary.EventsSuppressor eventsSupressor = new ControlLibrary.EventsSuppressor();

		private void Method_VisibleChanged(object sender, EventArgs e)
		{
			if (!eventsSupressor.EventsEnabled)
			{
				return;
			}
			using (eventsSupressor.CreateGuard())
			{
				var method = (sender as NSMethodDisplayInfo)!;
				// The visible count comes from editor.LinkedMethods. If no item is left visible
				// and this one was just hidden, it is shown again so at least one sticker stays
				// displayed.
				if (editor.LinkedMethods.Where(x => x.Visible).Count() == 0 && !method.Visible)
                {
					//Force one stick to be displayed
                    method.Visible = true;
                    groupSidebarView.RefreshData();
					return;
				}
				// Otherwise the composite is rebuilt from the visible stickers and a preview is
				// requested.
				UpdateStickerImageForGroups();
				editor.DoPreviewIfAllowed();
			}
        }

        private void Method_UseBlendingChanged(object sender, EventArgs e)
        {
            if (!eventsSupressor.EventsEnabled)
            {
                return;
            }
            using (eventsSupressor.CreateGuard())
            {
                editor.DoPreviewIfAllowed();
            }
        }

        private void Method_PositionUsedChanged(object sender, EventArgs e)
        {
			if (!eventsSupressor.EventsEnabled)
			{
				return;
			}
			using (eventsSupressor.CreateGuard())
			{
				// Unchecking is reverted. Checking tries to copy that sticker's position.
				var method = (sender as NSMethodDisplayInfo)!;
				if (!method.PositionUsed)
				{
					//Stickers with unique params cannot be unchecked
					method.PositionUsed = true;
					groupSidebarView.RefreshData();
					return;
				}
				//If copy success
				if (editor.CopyPositionFromItem(method.info.originalMethod))
                {
					// After a successful copy, each other item is checked only if it shares this
					// diffIndex. For example, items with diffIndex 0, 1, 0 where the first is
					// checked end up checked, unchecked, checked.
					int diffIndex = method.info.diffIndex;

					//All stickers with same original index must be also checked (diffIndex=>originalIndex may be 1:N)
                    foreach (var linkedMethod in LinkedMethods.Except(LangUtils.EnumerableFromItem(method)))
                    {
						if (linkedMethod.info.diffIndex == diffIndex)
                        {
							linkedMethod.PositionUsed = true;
						}
						else
                        {
							linkedMethod.PositionUsed = false;
						}
					}
					return;
                }
				// The copy failed, so the checkbox is reverted.
				method.PositionUsed = false;
				groupSidebarView.RefreshData();
			}
        }

        /// <summary>
        /// The composite covers only visible linked stickers, within the first one's group bounds.
        /// If none is visible or the first has no group, StickerImage keeps its current image.
        /// </summary>
        void UpdateStickerImageForGroups()
		{
			var templateSpriteInfos = this.editor.LinkedMethods.Where(x => x.Visible).Select(x => x.method.Sprite);

			var firstSprite = templateSpriteInfos.FirstOrDefault();
			if (firstSprite?.group != null)
			{ 
                // The intermediate image is disposed once converted; the old NSImage is disposed
                // by the StickerImage setter.
                using var image = PhotoTestTool2.TemplateExport.ImageExporter.MakeImage(templateSpriteInfos, firstSprite.group.Bounds);
                StickerImage = image.ToNsImage();
            }
		}

		[Export("LinkedMethods")]
		NSMutableArray<NSMethodDisplayInfo> LinkedMethods
		{
			get
			{
				return linkedMethods;
			}
		}

		[Export("splitView:canCollapseSubview:")]
		public bool CanCollapse(NSSplitView splitView, NSView subview)
		{
			// Only the split view's second subview may collapse.
			return subview == splitView.Subviews?[1];
		}

		[Export("splitView:shouldHideDividerAtIndex:")]
		public bool ShouldHideDivider(NSSplitView splitView, nint dividerIndex)
		{
			// The divider shows only in group mode.
			return !IsGroupEditor;
		}

        public UserResponse Show(string message, string caption, UserResponseOption aOpts, MessageType mtype, MessageDefaultButton defaultButton = MessageDefaultButton.First, string helpFilePath = null)
        {
			return AppDelegate.UserInteractionProvider!.Show(message, caption, aOpts, mtype, defaultButton, helpFilePath);
        }

        public object ContextInstance => Context.Instance;

        /// <summary>
        /// Off the main thread, the action is queued asynchronously and dropped if the controller
        /// has been disposed by the time it runs. On the main thread, it runs synchronously.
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
					action.Invoke();
				});
			}
			else
            {
				action.Invoke();
			}
        }

        /// <summary>
        /// KVO-compliant through SetProperty, so bound controls update.
        /// </summary>
        [Export("AutoPreviewAllowed")]
        public bool AutoPreviewAllowed
        {
            get
            {
                return autoPreviewAllowed;
            }
            set { this.SetProperty(ref autoPreviewAllowed, value); }
        }
    }
}
