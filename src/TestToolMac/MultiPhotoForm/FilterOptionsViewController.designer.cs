#pragma warning disable CS0169

using Foundation;
using PhotoTestTool2;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Core;
using PhotoTestTool2.TemplateExport;
using static PhotoTestTool2.Core.TestTool;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AppKit;
using CocoaUtils;
using TestToolMac.CocoaUtils;
using CoreUI;
using ObjCRuntime;

namespace TestToolMac.MultiPhotoForm {
	[Register ("FilterOptionsViewController")]
	public partial class FilterOptionsViewController : NSViewController, INSPopoverDelegate {
		private bool filterByOrientation;
		private bool filterBySubsizes;
		private bool filterEnabled;
		private NSMutableArray<NSEnumWrapper<TemplateOrientation>> orientations;
		private NSEnumWrapper<TemplateOrientation> selectedOrientation;
		private bool selectableOrientation;
		private NSMutableArray<NSSubsizeInfo> subsizes;
		private NSSubsizeInfo selectedSubsize;

		public FilterOptionsViewController (NativeHandle handle) : base (handle){
			orientations = new NSMutableArray<NSEnumWrapper<TemplateOrientation>> ();
            subsizes = new NSMutableArray<NSSubsizeInfo>();
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public FilterOptionsViewController (NSCoder coder) : base (coder){
			orientations = new NSMutableArray<NSEnumWrapper<TemplateOrientation>> ();
            subsizes = new NSMutableArray<NSSubsizeInfo>();
            Initialize ();
		}

		public void Initialize(FilterOptionsViewController source = null)
		{
            SetOrientations();

            if (source != null) {
                FilterEnabled = source.FilterEnabled;
                FilterBySubsizes = source.FilterBySubsizes;
                SetSubsizes(source.Subsizes);
                SelectedSubsize = source.SelectedSubsize;
                FilterByOrientation = source.FilterByOrientation;
                SelectedOrientation = source.SelectedOrientation;
            }
		}

		[Export ("popoverWillShow:")]
		public void WillShow (Foundation.NSNotification notification)
		{
            OrientationHiddenConstraint.Active = !SelectableOrientation;
		}

		public new FilterOptionsView View => (FilterOptionsView) base.View;
		public event EventHandler ParametersChanged;

		[Export("filterByOrientation")]
		public bool FilterByOrientation
		{
			get => filterByOrientation;
			set 
			{
				this.SetProperty(ref filterByOrientation, value);
                ParametersChanged?.Invoke(this, EventArgs.Empty);
			}
		}

        [Export("filterBySubsizes")]
		public bool FilterBySubsizes
		{
			get => SubsizesEnabled && filterBySubsizes;
			set 
			{
                this.SetProperty(ref filterBySubsizes, value);
                ParametersChanged?.Invoke(this, EventArgs.Empty);
			}
		}

        private bool AnyFilterEnabled => FilterByOrientation || FilterBySubsizes;

        [Export("filterEnabled")]
		public bool FilterEnabled
		{
			get => filterEnabled && AnyFilterEnabled;
			set 
			{
                if (FilterEnabled == value) return;

                if (value == true && !AnyFilterEnabled)
                {
                    FilterByOrientation = true;
                }

                this.SetProperty(ref filterEnabled, value);
                ParametersChanged?.Invoke(this, EventArgs.Empty);
			}
		}

        [Export("subsizesEnabled")]
        public bool SubsizesEnabled => Subsizes.Count > 0;

        [Export ("orientations")]
        public NSMutableArray<NSEnumWrapper<TemplateOrientation>> Orientations
        {
            get => orientations;
            set => orientations = value;
        }

        [Export("selectedOrientation")]
        public NSEnumWrapper<TemplateOrientation> SelectedOrientation
        {
            get => selectedOrientation;
            set
            {
                if (value != SelectedOrientation)
                {
                    this.SetProperty(ref selectedOrientation, value);
                    ParametersChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void SetSelectedOrientation(TemplateOrientation orientation)
        {
            SelectedOrientation = Orientations.AsEnumerable().First(x => x.WrappedEnumItem.Equals(orientation));
        }

        [Export("selectableOrientation")]
        public bool SelectableOrientation
        {
            get => selectableOrientation;
            set 
            {
                this.SetProperty(ref selectableOrientation, value);
            }
        }

        private void SetOrientations() {
            this.WillChangeValue(x => x.Orientations);
            Orientations.RemoveAllObjects();
            foreach (var orientation in NSEnumWrapper.GetValues<TemplateOrientation>())
            {
                Orientations.Add(orientation);
            }
            SetSelectedOrientation(TemplateOrientation.Unspecified);
            this.DidChangeValue(x => x.Orientations);
        }

        public class NSSubsizeInfo: NSObject
        {
            public SubsizeInfo Info;

            [Export("info")]
            public string InfoString => Info.ToString();
        }

        [Export("subsizes")]
        private NSMutableArray<NSSubsizeInfo> Subsizes => subsizes;

        [Export("selectedSubsize")]
        public NSSubsizeInfo SelectedSubsize
        {
            get => selectedSubsize;
            set
            {
                this.SetProperty(ref selectedSubsize, value);
                ParametersChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetSubsizes(IEnumerable<SubsizeInfo> subsizeOptions)
        {
            var subsizeInfoList = new List<NSSubsizeInfo>();
            if (subsizeOptions != null)
            {
                subsizeInfoList.AddRange(subsizeOptions.Select(subsize => new NSSubsizeInfo() { Info = subsize }));
            }

            SetSubsizes(subsizeInfoList);
        }

        private void SetSubsizes(IEnumerable<NSSubsizeInfo> subsizeOptions) {

            this.WillChangeValue(x => x.Subsizes);

            Subsizes.RemoveAllObjects();
            Subsizes.AddObjects(subsizeOptions.ToArray());

            this.DidChangeValue(x => x.Subsizes);

            this.WillDidChangeValue(x => x.SubsizesEnabled);
            SelectedSubsize = Subsizes.Count > 0 ? Subsizes[0] : null;
        }

        public void FilterPhotos(IEnumerable<NSTestPhoto> testPhotos, NSMutableArray<NSTestPhoto> resultArray, TestTool tool)
        {
            resultArray.RemoveAllObjects();

			var orientation = SelectedOrientation.WrappedEnumItem.GetFriendlyName().FromLayerSetName();
			TemplateOrientation orientationFilter = orientation.HasValue && FilterByOrientation ? orientation.Value : TemplateOrientation.Unspecified;
            SubsizeInfo subsizeFilter = FilterBySubsizes ? SelectedSubsize.Info : null;

			foreach (var photo in testPhotos) {
                var testImage = photo.TestImage;
                var subSize = tool.GetSubsize(testImage.Width, testImage.Height);

                if (!FilterEnabled || 
                    ((testImage.Orientation == orientationFilter || orientationFilter == TemplateOrientation.Unspecified)
                        && (!FilterBySubsizes || subsizeFilter == null || subsizeFilter.size == subSize)))
                {
                    string tooltip = $"{testImage.Width}x{testImage.Height}";
                    if (SubsizesEnabled)
                    {
                        if (subSize < 0)
                        {
                            tooltip += $" ({StringResources.MainFormOriginalSize})";
                        }
                        else
                        {
                            tooltip += $" ({StringResources.MainFormSubsize}: {subSize})";
                        }
                    }
                    photo.TooltipText = tooltip;
                    resultArray.Add(photo);
                }
			}

            this.WillDidChangeValue(x => x.FilterEnabled);
        }
	}
}
#pragma warning restore CS0169
