namespace TestToolMac.ProjectEditors {
    using System;
    using TestToolMac.CocoaUtils;
    
    
    /// <summary>
    /// ProjectTypeView class. Use this class to define strongly-typed UI outlets.
    /// </summary>
    [global::Foundation.Register("ProjectTypeView")]
    public class ProjectTypeView : global::AppKit.NSView {
        
        private System.IDisposable nibContent;
        
        /// <summary>
        /// Designated initializer. Wires up the native object.
        /// </summary>
        /// <param name="handle">
        /// The pointer to the native handle for this piece of memory.
        /// </param>
        public ProjectTypeView(ObjCRuntime.NativeHandle handle) : 
                base(handle) {
        }

        [global::Foundation.ExportAttribute("initWithCoder:")]
        public ProjectTypeView(global::Foundation.NSCoder coder) : 
                base(coder) {
            this.Initialize();
        }
        
        [global::Foundation.ExportAttribute("initWithFrame:")]
        public ProjectTypeView(global::CoreGraphics.CGRect frame) : 
                base(frame) {
            this.Initialize();
        }
        
        /// <summary>
        /// Loads UI from the associated XIB file.
        /// </summary>
        private void Initialize() {
            this.nibContent = global::CocoaUtils.NSBundleExtensions.LoadNibCorrected(global::Foundation.NSBundle.MainBundle, "ProjectTypeView", this);
            CoreUI.CocoaUtils.LocalizationHelper.LocalizeSegmentedControl(this.segmentedType, this.projectTypeNames);
        }
        
        [global::Foundation.ExportAttribute("keyPathsForValuesAffectingValueForKey:")]
        public static new global::Foundation.NSSet keyPathsForValuesAffectingValueForKey(global::Foundation.NSString key) {
            if (((string)(key) == NSObjectExtensions.GetExportName(typeof(ProjectTypeView), nameof(ProjectTypeView.SelectedIndex)))) {
                return new global::Foundation.NSSet(
                    NSObjectExtensions.GetExportName(typeof(ProjectTypeView), nameof(ProjectTypeView.SelectedProjectType))
                );
            }
            return new global::Foundation.NSSet();
        }

        [global::Foundation.Export(nameof(SelectedIndex))]
        int SelectedIndex {
            get => Array.IndexOf(radioTypes, SelectedProjectType.WrappedEnumItem);
            set => SelectedProjectType = CoreUI.NSEnumWrapper.Create(radioTypes[value]);
        }

        [global::Foundation.Export(nameof(SelectedProjectType))]
        public CoreUI.NSEnumWrapper<PhotoTestTool2.Project.Xml.ProjectType> SelectedProjectType {
            get => selectedProjectType;
            set => this.SetProperty(ref selectedProjectType, value, nameof(SelectedProjectType));
        }
        private CoreUI.NSEnumWrapper<PhotoTestTool2.Project.Xml.ProjectType> selectedProjectType = CoreUI.NSEnumWrapper.Create(PhotoTestTool2.Project.Xml.ProjectType.Frame);
        
        readonly PhotoTestTool2.Project.Xml.ProjectType[] radioTypes = [
            PhotoTestTool2.Project.Xml.ProjectType.Frame, PhotoTestTool2.Project.Xml.ProjectType.Face, PhotoTestTool2.Project.Xml.ProjectType.Sticker, 
            PhotoTestTool2.Project.Xml.ProjectType.Figure, PhotoTestTool2.Project.Xml.ProjectType.Filter
        ];

        readonly System.Collections.Generic.List<string> projectTypeNames = new() {
            PhotoTestTool2.Properties.StringResources.ProjectTypeFrame, PhotoTestTool2.Properties.StringResources.ProjectTypeFace, PhotoTestTool2.Properties.StringResources.ProjectTypeSticker, 
            PhotoTestTool2.Properties.StringResources.ProjectTypeFigure, PhotoTestTool2.Properties.StringResources.ProjectTypeFilter
        };

        protected override void Dispose(bool disposing) {
            if (disposing) {
                this.nibContent?.Dispose();
            }
            base.Dispose(disposing);
        }

        [global::Foundation.OutletAttribute]
        private AppKit.NSSegmentedCell radioFace {
            get => field;
            set => field = value;
        }

        [global::Foundation.OutletAttribute]
        private AppKit.NSSegmentedCell radioFigure {
            get => field;
            set => field = value;
        }

        [global::Foundation.OutletAttribute]
        private AppKit.NSSegmentedCell radioFilter {
            get => field;
            set => field = value;
        }

        [global::Foundation.OutletAttribute]
        private AppKit.NSSegmentedCell radioFrame {
            get => field;
            set => field = value;
        }

        [global::Foundation.OutletAttribute]
        private AppKit.NSSegmentedCell radioSticker {
            get => field;
            set => field = value;
        }

        [global::Foundation.OutletAttribute]
        private AppKit.NSView RootView {
            get => field;
            set => field = value;
        }

        [global::Foundation.OutletAttribute]
        private AppKit.NSSegmentedControl segmentedType {
            get => field;
            set => field = value;
        }

        void ReleaseDesignerOutlets() {
            if ((this.segmentedType != null)) {
                this.segmentedType.Dispose();
                this.segmentedType = null;
            }
            if ((this.RootView != null)) {
                this.RootView.Dispose();
                this.RootView = null;
            }
            if ((this.radioFrame != null)) {
                this.radioFrame.Dispose();
                this.radioFrame = null;
            }
            if ((this.radioFace != null)) {
                this.radioFace.Dispose();
                this.radioFace = null;
            }
            if ((this.radioFigure != null)) {
                this.radioFigure.Dispose();
                this.radioFigure = null;
            }
            if ((this.radioSticker != null)) {
                this.radioSticker.Dispose();
                this.radioSticker = null;
            }
            if ((this.radioFilter != null)) {
                this.radioFilter.Dispose();
                this.radioFilter = null;
            }
        }
    }
}
