/*
 * Runs a modal macOS dialog that collects tween settings and returns them as a TweenParams value
 * together with a UserResponse. Show calls ShowWindow, which blocks in RunModalForWindow until the
 * window closes. The window delegate's Closed event then calls StopModal, so Show can return
 * DialogResult. Each setting is an exported property bound through Cocoa key-value coding. The OK
 * action commits pending edits through the object controller before it validates and closes.
 */
namespace TestToolMac.TweenFramesDialog
{
    using System.Linq;
    using AppKit;
    using CoreUI;
    using CoreUI.GoogleAnalytics;
    using Foundation;
    using global::CocoaUtils;
    using ObjCRuntime;
    using PhotoTestTool2.CustomUI;
    using PhotoTestTool2.PhotoshopInterop.DataStructs;
    using PhotoTestTool2.Properties;
    using PhotoTestTool2.TemplateExport;
    using SystemDialogs;
    using TestToolMac.CocoaUtils;
#pragma warning disable SA1600,CS1591,SA1601
    [Register(nameof(TweenFramesDialogController))]
    public class TweenFramesDialogController : NSGaTrackedWindowController, ITweenForm
    {
        public TweenFramesDialogController(NativeHandle handle)
            : base(handle)
        {
        }
        [Export("initWithCoder:")]
        public TweenFramesDialogController(NSCoder coder)
            : base(coder)
        {
        }

        /// <summary>
        /// Loads the window from the nib named after TweenFramesDialog.
        /// </summary>
        public TweenFramesDialogController()
            : base(nameof(TweenFramesDialog))
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
        /// <summary>
        /// The cast throws if the loaded window is not a TweenFramesDialog.
        /// </summary>
        public override TweenFramesDialog Window => (TweenFramesDialog)base.Window!;
        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            // This handler ends the modal session begun in ShowWindow. Without it,
            // RunModalForWindow would never return after PerformClose closes the window.
            winDelegate.Closed += (s, e) =>
            {
                NSApplication.SharedApplication.StopModal();
            };
            Window.Delegate = winDelegate;

            //make NSEnumWrapper classes
            TweenTypes = new NSMutableArray<NSEnumWrapper<TweenType>>(
                                NSEnumWrapper.GetValues<TweenType>().Where(x => x != TweenType.TweenTypes).ToArray()
                                );
            // The list excludes the TweenTypes member, and TweenFrames is selected by default.
            // First throws if no wrapper matches TweenFrames.
            SelectedTweenType = TweenTypes.AsEnumerable().First(x => x == TweenType.TweenFrames);
        }

        public override void ShowWindow(NSObject sender)
        {
            base.ShowWindow(sender);
            // Blocks here until the Closed handler calls StopModal.
            NSApplication.SharedApplication.RunModalForWindow(Window!);
        }

        [Export("setNilValueForKey:")]
        public override void SetNilValueForKey(NSString key)
        {
            // When a binding pushes nil into FramesCount, for example because the field was
            // cleared, it is reset to 1. Nil for any other key is ignored, since the base method
            // is not called.
            if ((string)key == this.GetExportName<TweenFramesDialogController, int>(x => x.FramesCount))
            {
                SetValueForKey(new NSNumber(1), key);
            }
        }

        /// <summary>
        /// Snapshots the current property values. Call it after CommitEditing so that text still
        /// being typed is included.
        /// </summary>
        public TweenParams GetTweenParams()
        {
            return new TweenParams
            {
                tweenType = SelectedTweenType.WrappedEnumItem,
                animateAllLayers = AnimateAllLayers,
                animateEffects = AnimateEffects,
                animateOpacity = AnimateOpacity,
                animatePosition = AnimatePosition,
                framesCount = FramesCount
            };
        }


        private string? title;
        [Export(nameof(Title))]
        public string? Title
        {
            get => title;

            set => this.SetProperty(ref title, value);
        }
        private NSMutableArray<NSEnumWrapper<TweenType>>? tweenTypes;
        [Export(nameof(TweenTypes))]
        public NSMutableArray<NSEnumWrapper<TweenType>>? TweenTypes
        {
            get => tweenTypes;

            set => this.SetProperty(ref tweenTypes, value);
        }
        private NSEnumWrapper<TweenType>? selectedTweenType;
        [Export(nameof(SelectedTweenType))]
        public NSEnumWrapper<TweenType>? SelectedTweenType
        {
            get => selectedTweenType;

            set => this.SetProperty(ref selectedTweenType, value);
        }
        /// <summary>
        /// Starts at 1, the same value SetNilValueForKey restores.
        /// </summary>
        private int framesCount = 1;
        [Export(nameof(FramesCount))]
        public int FramesCount
        {
            get => framesCount;

            set => this.SetProperty(ref framesCount, value);
        }
        private bool animateAllLayers = true;
        [Export(nameof(AnimateAllLayers))]
        public bool AnimateAllLayers
        {
            get => animateAllLayers;

            set => this.SetProperty(ref animateAllLayers, value);
        }
        private bool animatePosition = true;
        [Export(nameof(AnimatePosition))]
        public bool AnimatePosition
        {
            get => animatePosition;

            set => this.SetProperty(ref animatePosition, value);
        }
        private bool animateOpacity = true;
        [Export(nameof(AnimateOpacity))]
        public bool AnimateOpacity
        {
            get => animateOpacity;

            set => this.SetProperty(ref animateOpacity, value);
        }
        private bool animateEffects = true;
        [Export(nameof(AnimateEffects))]
        public bool AnimateEffects
        {
            get => animateEffects;

            set => this.SetProperty(ref animateEffects, value);
        }
        #region Designer Outlets
        [Outlet]
        private NSObjectController mainObjectController { get; set; } = null!;

        #endregion
        #region Designer Actions
        [Action("CancelButtonAction:")]
        private void CancelButtonAction(NSObject sender)
        {
            DialogResult = UserResponse.Cancel;
            Window.PerformClose(this);
        }

        [Action("OkButtonAction:")]
        private void OkButtonAction(NSObject sender)
        {
            // Pushes an edit still in progress in a bound field into its property, so validation
            // sees what the user typed.
            mainObjectController.CommitEditing();
            // On invalid input, an error message is shown and the dialog stays open with
            // DialogResult unchanged.
            if (!GetTweenParams().IsValid(out string err))
            {
                AppDelegate.UserInteractionProvider.Show(
                    err,
                    StringResources.MBTitleError, UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
                return;
            }
            // DialogResult must be set before PerformClose, because closing stops the modal loop
            // and Show reads DialogResult immediately afterwards.
            DialogResult = UserResponse.OK;
            Window.PerformClose(this);
        }
        #endregion

        /// <summary>
        /// Only OkButtonAction sets OK, so closing the window any other way leaves the initial
        /// Cancel.
        /// </summary>
        public UserResponse DialogResult { get; private set; } = UserResponse.Cancel;

        /// <summary>
        /// Created with the controller and attached as the window delegate in WindowDidLoad.
        /// </summary>
        private readonly NSWinDelegate winDelegate = new();

        public UserResponse Show()
        {

            // Returns only after the modal session has ended.
            ShowWindow(this);
            return DialogResult;
        }

        private void ReleaseDesignerOutlets()
        {
            // Disposes the outlet and clears it, so a second call does nothing.
            if (mainObjectController != null)
            {
                mainObjectController.Dispose();
                mainObjectController = null!;
            }
        }

    }
}
