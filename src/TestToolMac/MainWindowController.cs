/*
 * Controls the main window of a photo test tool: it builds a TestTool and quits the app when its
 * Photoshop check fails, then ties the window's views to that tool through Cocoa bindings.
 * AwakeFromNib runs first: it creates the video binding helpers, calls InitBindings, and registers
 * this controller as a set of services the layers property grid can look up. WindowDidLoad then
 * loads default test photos, tries to open a project for the active PSD, and picks an initial
 * orientation. Command-clicks on the result views switch between the current and previous result
 * tabs, and the two views share their view parameters as the tabs change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using AppKit;
using AVKit;
using CoreUI;
using CoreUI.CocoaUtils;
using CoreUI.GoogleAnalytics;
using PhotoTestTool2.Core;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Project;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using CoreGraphics;

using Foundation;

using ObjCRuntime;

using MacPropertyGrid;

using CocoaUtils;

using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using static TestToolMac.MethodEditor.MethodEditor;
using SystemDialogs;
using ControlLibraryMac;
using ControlLibraryMac.PanAndZoomImageUI;
using TestToolMac.MultiPhotoForm;
using ControlLibraryMac.AVPlayerUtils;
using static PhotoTestTool2.Entities.UserImage;

namespace TestToolMac
{
    [Register("MainWindowController")]
    public partial class MainWindowController : NSGaTrackedWindowController, INSWindowDelegate, INSMenuValidation, IEditorChangeNotificationReceiver, IDetectorVersionProvider, IItemsProvider<TemplateImageLayerInfo>, IItemsProviderEx<GradientMap>
    {
        #region Fields

        /// <summary>
        /// Labels for OrientationSelectionControl, passed to LocalizeSegmentedControl in
        /// WindowDidLoad; the list order is the order the segments receive.
        /// </summary>
        List<string> OrientationNames = new List<string>()
        {
            StringResources.MainFormOrientationVertical,
            StringResources.MainFormOrientationHorizontal,
            StringResources.MainFormOrientationSquare,
            StringResources.MainFormOrientationStories,
            StringResources.MainFormOrientationUniversal
        };

        List<NSTestPhoto> testPhotos = new List<NSTestPhoto>();

        /// <summary>
        /// Backing store for FilteredTestPhotos; the property always returns this same instance, so
        /// bindings observe one array for the controller's lifetime.
        /// </summary>
        NSMutableArray<NSTestPhoto> filteredTestPhotos = new NSMutableArray<NSTestPhoto>();

        global::CocoaUtils.ObserversManager observers = new global::CocoaUtils.ObserversManager();

        /// <summary>
        /// Indices into centerTabView used by SelectAt and compared with IndexOf results; they must
        /// match the tab order in the window's layout.
        /// </summary>
        readonly nint TestPhotoTabNumber = 1;
        readonly nint CurrentResultTabNumber = 2;
        readonly nint PreviousResultTabNumber = 3;

        /// <summary>
        /// Lookup from string keys to UserImageType; each of the four keys maps to a different
        /// type.
        /// </summary>
        Dictionary<string, UserImageType> userImageTypes = new Dictionary<string, UserImageType>()
        {
            { "changeLayerTypeFrame", UserImageType.Frame },
            { "changeLayerTypeFace", UserImageType.Face },
            { "changeLayerTypeFigure", UserImageType.Figure },
            { "changeLayerTypeFigureCropped", UserImageType.FigureCropped }
        };

        NSMutableArray<NSTemplateFrameInfo> internalFrames = new NSMutableArray<NSTemplateFrameInfo>();

        bool shouldValidateTemplateBeforeProcessing = true;

        #endregion

        #region Properties

        // Template
        public TemplateInfo Template
        {
            // Forwards to the tool, so the value changes whenever the tool loads another template
            // and can be null; WindowDidLoad checks it before reading frames.
            get
            {
                return Tool.Template;
            }
        }

        // Project
        public Ptt2Project Project
        {
            get
            {
                return Tool.Project;
            }
        }

        #endregion

        #region FilteredTestPhotos

		/// <summary>
		/// Exported under the key testPhotosArray so Objective-C key-value coding and bindings can
		/// reach this managed array by name.
		/// </summary>
		[Export("testPhotosArray")]
		NSMutableArray<NSTestPhoto> FilteredTestPhotos
		{
			get
			{
                return filteredTestPhotos;
			}
		}

		#endregion
        #region Constructors

        // Called when created from unmanaged code
        public MainWindowController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public MainWindowController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public MainWindowController() : base("MainWindow")
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
            // Every constructor runs Initialize, so the tool exists before AwakeFromNib and
            // WindowDidLoad use it.
            Tool = new TestTool(ApplicationDelegate, new RestoreDocuments.RestoreDocumentsMac());
            Tool.Processing.UseLocalProcessing = false;

            // When the check fails, analytics are flushed with a 3000 ms wait before the app is
            // asked to terminate, so queued events are sent before the process ends.
            if (!Tool.CheckPhotoshop())
            {
                PhotoTestTool2.GoogleAnalytics.GA.FlushAndWait(3000);
                NSApplication.SharedApplication.Terminate(this);
            }
        }

        #endregion

        void SwitchViewTab(nint tabNumber)
        {
            // Tab numbers are zero-based indices in the tab view.
            centerTabView.SelectAt(tabNumber);
        }

        void SwitchCurrentAndPreviousResult(NSEvent mouseEvent, bool toCurrent)
        {
            // Only clicks with Command held switch tabs; plain clicks leave the tab unchanged. For
            // example, a Command-click on resultImageView arrives with toCurrent false and selects
            // tab 3, the previous result.
            if (mouseEvent.ModifierFlags.HasFlag(NSEventModifierMask.CommandKeyMask))
            {
                SwitchViewTab(toCurrent ? CurrentResultTabNumber : PreviousResultTabNumber);
            }
        }

        void OnFilteredTestPhotosUpdate()
        {
            // Walks only the indices of the filtered array; GetItem yields null or another item
            // type for some indices, and those are skipped.
            for (nint i = 0; i < (nint)FilteredTestPhotos.Count; i++)
            {
                var collectionViewItem = testPhotosCollectionView.GetItem(i) as TestPhotoCollectionViewItem;
                if (collectionViewItem == null)
                {
                    continue;
                }
                // After a click on a test photo, a visible layer tab is replaced by the test photo
                // tab so the chosen photo is shown.
                collectionViewItem.AfterMouseDown += (_, _) =>
                {
                    if (centerTabView.IndexOf(centerTabView.Selected) == LayerTabNumber)
                    {
                        SwitchViewTab(TestPhotoTabNumber);
                    }
                };
            }
        }

        private void CenterTabView_WillSelect(object? sender, NSTabViewItemEventArgs e)
        {
            // WillSelect fires before the switch, so Selected is still the old tab and e.Item is
            // the new one.
            var curIdx = centerTabView.IndexOf(centerTabView.Selected);
            var newIdx = centerTabView.IndexOf(e.Item);
            // Only a direct move between tabs 2 and 3 copies parameters, taken from the view being
            // left into the one being shown, so both results keep the same view; any other change
            // copies nothing.
            if (newIdx == CurrentResultTabNumber && curIdx == PreviousResultTabNumber)
            {
                resultImageView?.CopyViewParameters(previousResultImageView);
            }
            else if (newIdx == PreviousResultTabNumber && curIdx == CurrentResultTabNumber)
            {
                previousResultImageView?.CopyViewParameters(resultImageView);
            }
        }

        private void InitBindings()
        {
            // Key paths are built from the export names of members, so a rename of an exported
            // member updates these bindings instead of leaving stale strings.
            var layerImageKey = (NSString)typeof(NSLayerInfo).GetExportName(nameof(NSLayerInfo.FullImage));
            var testPhotoExpordKey = (NSString)typeof(NSTestPhoto).GetExportName(nameof(NSTestPhoto.FullImage));
            var processedVideoUrlKey = (NSString)typeof(NSTestPhoto).GetExportName(nameof(NSTestPhoto.ProcessedVideoUrl));
            var processedImageKey = (NSString)typeof(NSTestPhoto).GetExportName(nameof(NSTestPhoto.ProcessedImage));
            var previousPrecessedVideoUrlKey = (NSString)typeof(NSTestPhoto).GetExportName(nameof(NSTestPhoto.PreviousProcessedVideoUrl));
            var previousProcessedImageKey = (NSString)typeof(NSTestPhoto).GetExportName(nameof(NSTestPhoto.PreviousProcessedImage));
            var sourceImageBindKey = (NSString)typeof(PanAndZoomImageView).GetExportName(nameof(PanAndZoomImageView.Image));

            // The property grid edits the LayerInfo of whichever layer wrapper is selected in
            // LayersArrayController.
            LayersPropertyGrid.Bind((NSString)LayersPropertyGrid.GetExportName(x => x.SelectedObject), LayersArrayController, $"selection.{typeof(NSLayerInfoWrapper).GetExportName(nameof(NSLayerInfoWrapper.LayerInfo))}", null);

            layerImageView.Bind(sourceImageBindKey, LayersArrayController, $"selection.LayerInfo.{layerImageKey}", null);
            // The source, current and previous result views all follow the one test photo selected
            // in TestPhotosArrayController, each showing a different image of it.
            sourceImageView.Bind(sourceImageBindKey, TestPhotosArrayController, $"selection.{testPhotoExpordKey}", null);
            resultImageView.Bind(sourceImageBindKey, TestPhotosArrayController, $"selection.{processedImageKey}", null);
            previousResultImageView.Bind(sourceImageBindKey, TestPhotosArrayController, $"selection.{previousProcessedImageKey}", null);

            resultImageView.AfterMouseDown += (_, e) => SwitchCurrentAndPreviousResult(e.MouseEvent, false);
            previousResultImageView.AfterMouseDown += (_, e) => SwitchCurrentAndPreviousResult(e.MouseEvent, true);

            // The player views pass the NSEvent itself, while the image views wrap it in event
            // args.
            resultPlayserView.AfterMouseDown += (_, e) => SwitchCurrentAndPreviousResult(e, false);
            previousResultPlayerView.AfterMouseDown += (_, e) => SwitchCurrentAndPreviousResult(e, true);

            // These bindings keep SelectedFrame and SelectedLayer in step with the selections of
            // the frames and layers array controllers.
            Bind((NSString)this.GetExportName(x => x.SelectedFrame), framesArrayController, $"selection.self", null);

            Bind((NSString)this.GetExportName(x => x.SelectedLayer), LayersArrayController, $"selection.self.LayerInfo", null);

            // The helpers are created in AwakeFromNib just before this method runs; binding them
            // earlier would dereference null.
            resultsVideoBindingHelper.Bind((NSString)resultsVideoBindingHelper.GetExportName(t => t.Url), TestPhotosArrayController, $"selection.{processedVideoUrlKey}", null);
            previousResultsVideoBindingHelper.Bind((NSString)previousResultsVideoBindingHelper.GetExportName(t => t.Url), TestPhotosArrayController, $"selection.{previousPrecessedVideoUrlKey}", null);

            layerImageView.PhoneButtonVisible = true;
            sourceImageView.PhoneButtonVisible = true;
            resultImageView.PhoneButtonVisible = true;
            previousResultImageView.PhoneButtonVisible = true;

            // The transformer inverts the boolean: the show and hide constraints below are bound
            // to the same IsAnimated key and differ only in this option.
            var toggleControlsBindingOptions = new NSBindingOptions()
            {
                ValueTransformerName = NSValueTransformer.BooleanTransformerName,
            };
            // The grid is enabled while no processing runs, and the zero-width constraint that
            // hides the cancel button is active only while idle.
            LayersPropertyGrid.Bind((NSString)LayersPropertyGrid.GetExportName(x => x.Enabled), this, (NSString)this.GetExportName(x => x.ProcessingInProgress), toggleControlsBindingOptions);
            CancelButtonZeroWidthConstarint.Bind((NSString)"active", this, (NSString)this.GetExportName(x => x.ProcessingInProgress), toggleControlsBindingOptions);

            // Exactly one of the two constraint groups is active at a time: show while IsAnimated
            // is true, hide while it is false.
            showAnimationControlsConstraints.Bind((NSString)"active", this, (NSString)this.GetExportName(x => x.IsAnimated), null);
            hideAnimationControlsConstraints.Bind((NSString)"active", this, (NSString)this.GetExportName(x => x.IsAnimated), toggleControlsBindingOptions);
            FilterOptions.Bind((NSString)FilterOptions.GetExportName(x => x.SelectedOrientation), this, (NSString)this.GetExportName(x => x.SelectedOrientation), null);
        }

        #region Project management and processing

        internal void EditProject()
        {
            // The dialog is disposed when the using block ends, whatever path EditProject takes.
            using (var editProjectController = new TestToolMac.ProjectEditors.EditProjectDialogController(Tool, Tool.Project, Tool.Template))
            {
                var editProjectResult = Tool.EditProject(editProjectController);

                if (!editProjectResult.Success)
                {
                    return;
                }

                // Parsed template data is dropped before the frames are reloaded from Template;
                // both flags can be set in a single edit.
                if (editProjectResult.ShouldDropParsedTemplateData)
                {
                    DropParsedTemplateData();
                }

                if (editProjectResult.ShouldResetTemplateAndUIState)
                {
                    ReloadFramesArray(Template);
                }
            }
        }

        #endregion

        #region NSWindow implementation

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();

            // Each helper drives one of the player views; they must exist before InitBindings
            // binds their Url.
            resultsVideoBindingHelper = new AVPlayerBindingHelper(resultPlayserView);
            previousResultsVideoBindingHelper = new AVPlayerBindingHelper(previousResultPlayerView);

            InitBindings();

            // The site lets property grid editors resolve the four interfaces as services, all
            // served by this controller.
            var customSite = new CustomSiteMac(null, (NSString)nameof(CustomSiteMac));
            customSite
                .AddService(typeof(IEditorChangeNotificationReceiver), this)
                .AddService(typeof(IDetectorVersionProvider), this)
                .AddService(typeof(IItemsProvider<TemplateImageLayerInfo>), this)
                .AddService(typeof(IItemsProviderEx<GradientMap>), this);

            LayersPropertyGrid.Site = customSite;
            LayersPropertyGrid.PropertyValueChanged += LayersPropertyGrid_PropertyValueChanged;
            FilterOptions.ParametersChanged += (s, e) => FilterPhotos();
            Tool.ProcessingFinished += AfterProcessing;
            Tool.TPLDisplayElement += DisplayElementCallback;
            centerTabView.WillSelect += CenterTabView_WillSelect;
            // The distortion and fixed ratio title follows the selected layer row.
            LayersTableView.SelectionDidChange += (s, e) => UpdateDistortionAndFixedRatioModeTitle();
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();
            // This subscription is the only place settings changes reach the image views.
            Settings.Default.PropertyChanged += Default_PropertyChanged;

            layerImageView.Localize();
            sourceImageView.Localize();
            resultImageView.Localize();
            previousResultImageView.Localize();

            // Both constraint groups are made required so the active one wins over other layout
            // constraints.
            showAnimationControlsConstraints.Priority = (float)NSLayoutPriority.Required;
            hideAnimationControlsConstraints.Priority = (float)NSLayoutPriority.Required;

            FilterOptions.SelectableOrientation = false;

            Tool.LoadDefaultTestPhotos(128, 128);
            AddTestPhotos(Tool.TestImages);

            OnProjectUpdate("");

            Tool.PropertyChanged += testTool_PropertyChanged;

            // Runs after the tool's PropertyChanged handler is attached, so property changes
            // raised while opening the project reach testTool_PropertyChanged.
            Tool.TryToOpenProjectForActivePSD();

            if (Template != null)
            {
                // The initial orientation is the first orientation key of the first frame;
                // FirstOrDefault yields the default value if that frame has no orientations.
                SelectedOrientation = NSEnumWrapper.Create(Template.Frames[0].orientations.Keys.FirstOrDefault());
            }

            LocalizationHelper.LocalizeSegmentedControl(OrientationSelectionControl, OrientationNames);

            // Dropped files are checked first and, if accepted, opened as a project.
            WindowView.CheckDraggedData = filename => CheckDraggedData(filename);
            WindowView.ProcessDraggedData = filename => OpenProject(filename);

            layerImageView.DrawBorder = true;
            sourceImageView.DrawBorder = true;
            resultImageView.DrawBorder = true;
            previousResultImageView.DrawBorder = true;

            // скругление только на последней ячейке, поэтому рисуем границы превью вручную
            LayersTableView.DidAddRowView += (s, e) => AddPreviewBorder(e.RowView);
        }

        private void Default_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only FixZoomModeEnabled is handled, and it is copied to the source and both result
            // views through one chained assignment; layerImageView is left unchanged.
            if (e.PropertyName == nameof(Settings.FixZoomModeEnabled))
            {
                sourceImageView.FixZoomModeEnabled = resultImageView.FixZoomModeEnabled = previousResultImageView.FixZoomModeEnabled = Settings.Default.FixZoomModeEnabled;
            }
        }

        private void AddPreviewBorder(NSTableRowView? rowView)
        {
            // A null row view, or a first column that is not a table cell view, passes null to the
            // helper.
            PreviewHelper.AddPreviewBorder(rowView?.ViewAtColumn(0) as NSTableCellView);
        }

        private bool CheckDraggedData(string filenameData)
        {
            // Drops are refused while any modal window is open, so a project cannot be opened
            // under a dialog.
            if (NSApplication.SharedApplication.ModalWindow is not null)
            {
                return false;
            }

            return DragAndDroppableView.CheckDraggedFileExtension(filenameData, ".pttp2");
        }

        [Export("windowShouldClose:")]
        public bool WindowShouldClose(NSObject sender)
        {
            // Runs before closing; returning false cancels the close.
            return Tool.ProposeProjectSaveIfNotSaved() != UserResponse.Cancel; // Close the window if the project was saved or user refused saving
        }

        [Export("windowWillClose:")]
        public void WillClose(NSObject sender)
        {
            // Closes the accumulating message alert so it does not remain after the main window is
            // gone.
            Utilities.AccumulatingMessageAlertController.CloseAlert();
        }

        [Export("windowDidBecomeKey:")]
        public void DidBecomeKey(Foundation.NSNotification notification)
        {
            // Runs whenever the main window becomes key, passing control to the shared
            // modal-window helper.
            global::CocoaUtils.NSWinDelegate.FixModalWindowToKey();
        }

        #endregion

    }
}
