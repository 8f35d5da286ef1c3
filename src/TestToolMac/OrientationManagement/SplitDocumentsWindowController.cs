/*
 * Runs a modal dialog where the user picks a .psd output path for each orientation of a template
 * and chooses what happens to the source documents. The template constructor creates a
 * SplitDocumentFormHelper that holds the per-orientation paths, and the exported properties read
 * from it for bindings. After each path change, UpdateUIState tells the bindings to re-read those
 * properties. ShowWindow blocks in a modal loop until the window closes. The caller then reads
 * DialogResult, SourceFilesAction and Paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppKit;
using CocoaUtils;
using CoreUI.CocoaUtils;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using SystemDialogs;
using PhotoTestTool2;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using TestToolMac.CocoaUtils;

namespace TestToolMac.OrientationManagement
{
    [Register ("SplitDocumentsWindowController")]
    public class SplitDocumentsWindowController : NSGaTrackedWindowController
    {
        private readonly TemplateInfo template;
        private readonly SplitDocumentFormHelper helper;
        /// <summary>
        /// Its Closed event is what ends the modal session that ShowWindow starts, so it is
        /// attached as the window delegate in WindowDidLoad.
        /// </summary>
        private readonly NSWinDelegate winDelegate = new NSWinDelegate();
        /// <summary>
        /// Backing field for the segmented control's selection; it starts at 0, which
        /// SourceFilesAction maps to Rename.
        /// </summary>
        private int currentDocumentActionIndex;
        private NSSegmentedControl sourceDocumentActionSegmentedControl;
        
        public override SplitDocumentsWindow Window => (SplitDocumentsWindow)base.Window;

        /// <summary>
        /// Starts as Cancel, so closing the window any way other than OkAction reports Cancel.
        /// </summary>
        public UserResponse DialogResult { get; private set; } = UserResponse.Cancel;

        /// <summary>
        /// Segment labels, in the order that SourceFilesAction relies on: index 0 is Rename, 1 is
        /// Remove and 2 is Keep.
        /// </summary>
        private readonly List<string> SourceDocumentActionNames = new List<string>()
        {
            StringResources.JoinFormSourceFilesRename,
            StringResources.JoinFormSourceFilesRemove,
            StringResources.JoinFormSourceFilesKeep
        };

        public SplitDocumentsWindowController (NativeHandle handle) : base (handle)
        {
        }
        
        [Export ("initWithCoder:")]
        public SplitDocumentsWindowController (NSCoder coder) : base (coder)
        {
        }

        /// <summary>
        /// Only this constructor sets template and helper, so the path, orientation and OkEnabled
        /// properties need the controller to be created this way.
        /// </summary>
        public SplitDocumentsWindowController(TemplateInfo template) : base("SplitDocumentsWindow")
        {
            this.template = template;
            this.helper = new SplitDocumentFormHelper(template);
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        public override void ShowWindow(NSObject sender)
        {
            base.ShowWindow(sender);

            // RunModalForWindow does not return until WinDelegate_Closed calls StopModal, so
            // ShowWindow returns only after the window has closed.
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();
            
            Window.Delegate = winDelegate;
            winDelegate.Closed += WinDelegate_Closed;
            
            // Labels the segments from SourceDocumentActionNames, one label per segment in list
            // order.
            LocalizationHelper.LocalizeSegmentedControl(SourceDocumentActionSegmentedControl, SourceDocumentActionNames);
        }

        private void WinDelegate_Closed(object sender, EventArgs e)
        {
            NSApplication.SharedApplication.StopModal();
        }

        #region Actions

        [Action("CancelAction:")]
        private void CancelAction(NSObject sender)
        {
            DialogResult = UserResponse.Cancel;
            // DialogResult is set before PerformClose, because the close leads to StopModal and
            // the caller reads the result as soon as ShowWindow returns.
            Window.PerformClose(this);
        }

        [Action("OkAction:")]
        private void OkAction(NSObject sender)
        {
            DialogResult = UserResponse.Ok;
            Window.PerformClose(this);
        }

        [Action("SelectHorizontalPath:")]
        private void SelectHorizontalPath(NSObject sender)
        {
            ShowPathDialog(TemplateOrientation.Horizontal);
        }

        [Action("SelectSquarePath:")]
        private void SelectSquarePath(NSObject sender)
        {
            ShowPathDialog(TemplateOrientation.Square);
        }

        [Action("SelectStoriesPath:")]
        private void SelectStoriesPath(NSObject sender)
        {
            ShowPathDialog(TemplateOrientation.Stories);
        }

        [Action("SelectVerticalPath:")]
        private void SelectVerticalPath(NSObject sender)
        {
            ShowPathDialog(TemplateOrientation.Vertical);
        }
        
        /// <summary>
        /// Opens a save dialog filtered to psd files. If the orientation already has a path, the
        /// dialog is prefilled with that path's directory and file name. Otherwise initialDir stays
        /// null, both for the dialog and for the path validator.
        /// </summary>
        private void ShowPathDialog(TemplateOrientation orientation)
        {
            var interactionProvider = AppDelegate.UserInteractionProvider;
            var options = new SelectFileToWriteOptions();
            options.SetFilter(new[] { "psd" }, false);
            var oldPath = helper.GetPath(orientation);
            string initialDir = null;
            if (!string.IsNullOrEmpty(oldPath))
            {
                initialDir = Path.GetDirectoryName(oldPath);
                options.FileName = Path.GetFileName(oldPath);
                options.InitialDir = initialDir;
            }

            var pathValidator = new ForbiddenSymbolsPathValidator(initialDir);
            options.ValidatePath = pathValidator.PathContainsForbiddenSymbols;
            var path = interactionProvider.SelectFileToWrite(options);
            // A null path means the user dismissed the dialog, so nothing changes.
            if (path != null)
            {
                // When the helper refuses the path, the error below is shown and the bound values
                // are left untouched.
                var result = helper.TrySetNewPath(orientation, path);
                if (result)
                {
                    UpdateUIState();
                }
                else
                {
                    interactionProvider.Show(StringResources.SplitDlgMBPathAlreadyUsed, StringResources.MBTitleError,
                        UserResponseOption.Ok, MessageType.Error);
                }
            }
        }

        private void UpdateUIState()
        {
            // Raises will/did-change notifications so bound fields and the OK button re-read the
            // helper. OkEnabled is included because it depends on all of the paths.
            this.WillDidChangeValue(x => x.VerticalPath);
            this.WillDidChangeValue(x => x.HorizontalPath);
            this.WillDidChangeValue(x => x.SquarePath);
            this.WillDidChangeValue(x => x.StoriesPath);
            this.WillDidChangeValue(x => x.OkEnabled);
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Read-only flags for bindings, true for each orientation the helper reports the template
        /// as having.
        /// </summary>
        [Export("HasVerticalOrientation")]
        private bool HasVerticalOrientation => helper.HasOrientation(TemplateOrientation.Vertical);

        [Export("HasHorizontalOrientation")]
        private bool HasHorizontalOrientation => helper.HasOrientation(TemplateOrientation.Horizontal);

        [Export("HasSquareOrientation")]
        private bool HasSquareOrientation => helper.HasOrientation(TemplateOrientation.Square);

        [Export("HasStoriesOrientation")]
        private bool HasStoriesOrientation => helper.HasOrientation(TemplateOrientation.Stories);

        [Export("VerticalPath")]
        public string VerticalPath => helper.GetPath(TemplateOrientation.Vertical);

        [Export("HorizontalPath")]
        public string HorizontalPath => helper.GetPath(TemplateOrientation.Horizontal);

        [Export("SquarePath")]
        public string SquarePath => helper.GetPath(TemplateOrientation.Square);
        
        [Export("StoriesPath")]
        public string StoriesPath => helper.GetPath(TemplateOrientation.Stories);

        [Export("CurrentDocumentActionIndex")]
        private int CurrentDocumentActionIndex
        {
            get => currentDocumentActionIndex;
            // Bound to the segmented control's selection; SetProperty stores the value on the
            // backing field.
            set => this.SetProperty(ref currentDocumentActionIndex, value);
        }
        
        [Outlet]
        private NSSegmentedControl SourceDocumentActionSegmentedControl
        {
            get { return this.sourceDocumentActionSegmentedControl; }
            set { this.sourceDocumentActionSegmentedControl = value; }
        }
        
        /// <summary>
        /// True only when the helper has at least one path entry and no entry is empty. For
        /// example, two entries with one still empty leave OK disabled.
        /// </summary>
        [Export("OkEnabled")]
        private bool OkEnabled => helper.Paths.Any() && helper.Paths.Values.All(p => !string.IsNullOrEmpty(p));

        #endregion

        #region Public

        /// <summary>
        /// Converts the selected segment index into an action. Any index other than 0, 1 or 2
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public SourceFilesActions SourceFilesAction
        {
            get
            {
                switch (CurrentDocumentActionIndex)
                {
                    case 0:
                        return SourceFilesActions.Rename;
                    case 1:
                        return SourceFilesActions.Remove;
                    case 2:
                        return SourceFilesActions.Keep;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Returns helper.Paths as is, keyed by orientation, for the caller to read after the
        /// dialog closes.
        /// </summary>
        public IDictionary<TemplateOrientation, string> Paths => helper.Paths;
        
        #endregion
        
        void ReleaseDesignerOutlets()
        {
            // Disposes the outlet control and clears the reference, so a repeated call finds null
            // and does nothing.
            if (SourceDocumentActionSegmentedControl != null) {
                SourceDocumentActionSegmentedControl.Dispose ();
                SourceDocumentActionSegmentedControl = null;
            }
        }
    }
}
