/*
 * These are the Objective-C-visible wrappers that let Cocoa bindings show a template's frames,
 * orientations and layers, plus outlet release and a value transformer for binding selection.
 * NSTemplateFrameInfo builds one NSTemplateOrientationInfo per key of an orientation mapping, in
 * ascending key order. Each of those holds NSLayerInfoWrapper items for the layers left after
 * filtering and sorting. Disposal cascades downward: a frame disposes its orientations, each
 * orientation disposes its wrappers, and each wrapper disposes its NSLayerInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CoreUI;
using CoreUI.GoogleAnalytics;
using Foundation;
using AppKit;
using ObjCRuntime;
using ControlLibraryMac;
using ControlLibraryMac.PanAndZoomImageUI;
using CocoaUtils;
using SystemDialogs;
using PhotoTestTool2;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.CustomUI;
using GeometryPrimitives;
using PhotoTestTool2.Project;
using SpriteLib;
using System.IO;
using System.Runtime.CompilerServices;
using TestToolMac.MethodEditor;
using TestToolMac.CocoaUtils;

namespace TestToolMac {
	public partial class MainWindowController : NSGaTrackedWindowController,INSWindowDelegate,INSMenuValidation,MethodEditor.MethodEditor.IEditorChangeNotificationReceiver,IDetectorVersionProvider,IItemsProvider<TemplateImageLayerInfo>,IItemsProviderEx<GradientMap>,IItemsProvider<GradientMap> {
		#region default values
		/// <summary>
		/// Keys fix positions once a mapping is sorted by key, as NSTemplateFrameInfo does with the
		/// mapping it receives. With this table, Portrait lands at index 0 and TallPortrait at
		/// index 4.
		/// </summary>
		static readonly Dictionary<int,TemplateOrientation> OrientationMappings=new Dictionary<int,TemplateOrientation>() {
			[0]=TemplateOrientation.Portrait,
			[1]=TemplateOrientation.Landscape,
			[2]=TemplateOrientation.Square,
			[3]=TemplateOrientation.WideLandscape,
			[4]=TemplateOrientation.TallPortrait,
		};
		#endregion
		/// <summary>
		/// The trailing colon in the selector makes Cocoa pass the sender, which this action
		/// ignores.
		/// </summary>
		[Action("ShowMethodEditorForCurrentLayer:")]
		void ShowMethodEditorForCurrentLayer(NSObject sender) {
			NSLayerInfo layer=GetClickedLayer();
			// The method gives up silently when nothing was clicked or when the clicked layer is
			// not a user image layer, so the editor only opens for TemplateUserImageInfo.
			TemplateUserImageInfo layerInfo=layer?.TemplateLayer as TemplateUserImageInfo;
			if(layerInfo==null)
				return;
			ShowMethodEditor(layerInfo);
		}

		#region IDisposable
		/// <summary>
		/// Each outlet is disposed and then set to null. The null checks make a repeated call
		/// harmless, since already released outlets are skipped.
		/// </summary>
		void ReleaseDesignerOutlets() {
			if(addButton!=null) {
				addButton.Dispose();
				addButton=null;
			}
			if(AddRasterizationMenuItem!=null) {
				AddRasterizationMenuItem.Dispose();
				AddRasterizationMenuItem=null;
			}
			if(cancelButton!=null) {
				cancelButton.Dispose();
				cancelButton=null;
			}
			if(CancelButtonZeroWidthConstarint!=null) {
				CancelButtonZeroWidthConstarint.Dispose();
				CancelButtonZeroWidthConstarint=null;
			}
			if(centerTabView!=null) {
				centerTabView.Dispose();
				centerTabView=null;
			}
			if(ChangeRasterizationMenuItem!=null) {
				ChangeRasterizationMenuItem.Dispose();
				ChangeRasterizationMenuItem=null;
			}
			if(exportButton!=null) {
				exportButton.Dispose();
				exportButton=null;
			}
			if(FilterOptions!=null) {
				FilterOptions.Dispose();
				FilterOptions=null;
			}
			if(FilterPopover!=null) {
				FilterPopover.Dispose();
				FilterPopover=null;
			}
			if(framesArrayController!=null) {
				framesArrayController.Dispose();
				framesArrayController=null;
			}
			if(hideAnimationControlsConstraints!=null) {
				hideAnimationControlsConstraints.Dispose();
				hideAnimationControlsConstraints=null;
			}
			if(layerImageView!=null) {
				layerImageView.Dispose();
				layerImageView=null;
			}
			if(LayersArrayController!=null) {
				LayersArrayController.Dispose();
				LayersArrayController=null;
			}
			if(LayersPropertyGrid!=null) {
				LayersPropertyGrid.Dispose();
				LayersPropertyGrid=null;
			}
			if (LayersTableView != null) {
				LayersTableView.Dispose();
				LayersTableView = null;
			}
			if(layerViewMenu!=null) {
				layerViewMenu.Dispose();
				layerViewMenu=null;
			}
			if(orientationArrayController!=null) {
				orientationArrayController.Dispose();
				orientationArrayController=null;
			}
			if(OrientationSelectionControl!=null) {
				OrientationSelectionControl.Dispose();
				OrientationSelectionControl=null;
			}
			if(parsePSDButton!=null) {
				parsePSDButton.Dispose();
				parsePSDButton=null;
			}
			if(previousResultImageView!=null) {
				previousResultImageView.Dispose();
				previousResultImageView=null;
			}
			if(previousResultPlayerView!=null) {
				previousResultPlayerView.Dispose();
				previousResultPlayerView=null;
			}
			if(processButton!=null) {
				processButton.Dispose();
				processButton=null;
			}
			if(resultImageView!=null) {
				resultImageView.Dispose();
				resultImageView=null;
			}
			if(resultPlayserView!=null) {
				resultPlayserView.Dispose();
				resultPlayserView=null;
			}
			if(showAnimationControlsConstraints!=null) {
				showAnimationControlsConstraints.Dispose();
				showAnimationControlsConstraints=null;
			}
			if(sourceImageView!=null) {
				sourceImageView.Dispose();
				sourceImageView=null;
			}
			if(TestPhotosArrayController!=null) {
				TestPhotosArrayController.Dispose();
				TestPhotosArrayController=null;
			}
			if(testPhotosCollectionView!=null) {
				testPhotosCollectionView.Dispose();
				testPhotosCollectionView=null;
			}
			if(WindowView!=null) {
				WindowView.Dispose();
				WindowView=null;
			}
		}
		#endregion

		#region Nested types
		/// <summary>
		/// Exposes one orientation of a frame to bindings as a wrapped enum plus a mutable array of
		/// layer wrappers. The IsEmpty flag marks placeholders for orientations the frame lacks.
		/// </summary>
		public class NSTemplateOrientationInfo :NSObject,IDisposable {
			TemplateOrientationInfo info;
			NSEnumWrapper<TemplateOrientation> orientation;
			NSMutableArray<NSLayerInfoWrapper> layers;
			bool isEmpty;
			[Export("Orientation")]
			public NSEnumWrapper<TemplateOrientation> Orientation { 
				get { return orientation; }
			}
			[Export("Layers")]
			public NSMutableArray<NSLayerInfoWrapper> Layers { 
				get { return layers; }
			}
			[Export("IsEmpty")]
			public bool IsEmpty { 
				get { return isEmpty; }
			}
			public NSTemplateOrientationInfo(TemplateOrientationInfo info) {
				this.info=info;
				this.orientation=NSEnumWrapper.Create(info.Orientation);
				// Hidden layer kinds are dropped, the rest are ordered by the shared sorter, and
				// each layer is wrapped twice. The result is materialised with ToArray, so layers
				// added to info later do not appear here.
				this.layers=new NSMutableArray<NSLayerInfoWrapper>(
						info.EnumerateAllLayers().
						Where(x=>!NeedHideLayer(x)).
						OrderBy(x=>x,layersSorter).
							Select(x=>new NSLayerInfoWrapper(new NSLayerInfo(x))).
							ToArray()
					);
			}
			/// <summary>
			/// Only Empty reaches this constructor. It leaves info null and the layer array empty,
			/// and it is the only path that sets isEmpty.
			/// </summary>
			NSTemplateOrientationInfo(TemplateOrientation orientation) {
				this.orientation=NSEnumWrapper.Create(orientation);
				this.layers=new NSMutableArray<NSLayerInfoWrapper>();
				this.isEmpty=true;
			}
			public static NSTemplateOrientationInfo Empty(TemplateOrientation orientation) {
				return new NSTemplateOrientationInfo(orientation);
			}
			static TemplateLayerInfoSorter layersSorter=new TemplateLayerInfoSorter();
			/// <summary>
			/// Displacement maps and basis layers never show in the layer list.
			/// </summary>
			static bool NeedHideLayer(TemplateLayerInfoBase x) {
				return x is TemplateDisplacementMapInfo || x is TemplateBasisLayerInfo;
			}
			/// <summary>
			/// Wrappers are disposed only on an explicit Dispose, where disposing is true, and not
			/// on the finalizer path.
			/// </summary>
			protected override void Dispose(bool disposing) {
				if(disposing) {
					foreach(NSLayerInfoWrapper item in Layers)
						item.Dispose();
				}
				base.Dispose(disposing);
			}
		}
		/// <summary>
		/// Wraps one template frame with its index and a fixed-order list of orientations, so
		/// bindings can show every orientation for every frame.
		/// </summary>
		public class NSTemplateFrameInfo :NSObject,IDisposable {
			TemplateFrameInfo info;
			int index;
			NSMutableArray<NSTemplateOrientationInfo> orientations;
			[Export("Index")]
			public int Index { 
				get { return index; }
			}
			[Export("Orientations")]
			public NSMutableArray<NSTemplateOrientationInfo> Orientations { 
				get { return orientations; }
				set { this.SetProperty(ref orientations,value); }
			}
			public NSTemplateFrameInfo(TemplateFrameInfo info,Dictionary<int,TemplateOrientation> orientationMapping) {
				this.info=info;
				this.index=info.index;
				// Keys are sorted first, then each orientation is looked up in the frame. Example:
				// for keys {2,0} against a frame holding only Portrait, the list is Portrait with
				// its layers followed by an Empty Square placeholder. Frames built from one
				// mapping therefore all have the same length and order.
				this.Orientations=new NSMutableArray<NSTemplateOrientationInfo>(orientationMapping.Keys.OrderBy(x=>x).Select(x=>orientationMapping[x]).
					Select(x=>info.orientations.TryGetValue(x,out TemplateOrientationInfo templateOrientation) ? new NSTemplateOrientationInfo(templateOrientation) : NSTemplateOrientationInfo.Empty(x)).
					ToArray());
			}
			protected override void Dispose(bool disposing) {
				if(disposing) {
					// This walks the Orientations property, which is the array assigned in the
					// constructor unless it has been replaced through the setter since.
					foreach(NSTemplateOrientationInfo item in Orientations)
						item.Dispose();
				}
				base.Dispose(disposing);
			}
		}
		/// <summary>
		/// Holds an NSLayerInfo so that array controllers can compare layer entries by value
		/// through isEqual:.
		/// </summary>
		public class NSLayerInfoWrapper :NSObject,IDisposable {
			NSLayerInfo layerInfo;
			[Export("LayerInfo")]
			public NSLayerInfo LayerInfo {
				get { return layerInfo; }
			}
			public NSLayerInfoWrapper(NSLayerInfo layerInfo) {
				this.layerInfo=layerInfo;
			}
			[Export("isEqual:")]
			public override bool IsEqual(NSObject anObject) {
				NSLayerInfoWrapper otherInfo=anObject as NSLayerInfoWrapper;
				if(otherInfo==null)
					return false;
				if(this==anObject)
					return true;
				if(LayerInfo==otherInfo.LayerInfo)
					return true;
				if(LayerInfo==null || otherInfo.LayerInfo==null)
					return false;
				NSLayerInfo otherUnderlyingInfo=otherInfo.LayerInfo;
				if(LayerInfo.WrappedObject==otherUnderlyingInfo.WrappedObject)
					return true;
				if(LayerInfo.WrappedObject==null || otherUnderlyingInfo.WrappedObject==null)
					return false;
				if(LayerInfo.WrappedObject.GetType()!=otherUnderlyingInfo.WrappedObject.GetType())
					return false;
				return LayerInfo.WrappedObject.LayerInfo.Id==otherUnderlyingInfo.WrappedObject.LayerInfo.Id;
			}
			protected override void Dispose(bool disposing) {
				if(disposing) {
					// The wrapper owns its NSLayerInfo, so disposing the wrapper also disposes the
					// layer info.
					LayerInfo?.Dispose();
				}
				base.Dispose(disposing);
			}
		}
		[Register("IndexToIndexSetTransformer")]
		public partial class IndexToIndexSetTransformer :NSValueTransformer {
			/// <summary>
			/// Turns a selected-index number into an index set. A value of -1 gives an empty set,
			/// and 3 gives {3}. Anything that is not an NSNumber throws ArgumentException.
			/// </summary>
			public override NSObject TransformedValue(NSObject value) {
				if(value is NSNumber n) {
					if(n.NIntValue==-1)
						return new NSIndexSet();
					else
						return new NSIndexSet(n.NIntValue);
				} else
					throw new ArgumentException();
			}
			/// <summary>
			/// Only the smallest index survives the reverse direction: {2,5} becomes 2. Any value
			/// that is not an index set throws ArgumentException.
			/// </summary>
			public override NSObject ReverseTransformedValue(NSObject value) {
				if(value is NSIndexSet n) {
					return NSNumber.FromNUInt(n.FirstIndex);
				} else
					throw new ArgumentException();
			}
		}
		#endregion
	}
}
