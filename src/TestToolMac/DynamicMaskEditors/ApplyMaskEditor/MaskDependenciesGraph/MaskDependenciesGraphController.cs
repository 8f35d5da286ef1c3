/*
 * Builds a dependency-graph image for a template and shows it, with a legend, in a full-screen
 * modal window that can be panned and zoomed. Each private constructor picks a graph worker,
 * renders the graph to a stream and turns it into an NSImage. The worker is kept so that
 * AwakeFromNib can ask the same worker for a matching legend image once the nib is loaded.
 * ShowWindow blocks in a modal loop, and the loop ends only through the Closed handler that
 * WindowDidLoad attaches to the window delegate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using AppKit;
using CocoaUtils;
using CoreUI.GoogleAnalytics;
using ControlLibraryMac.PanAndZoomImageUI;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.CustomUI.MaskDependencies;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;

namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph {
	[Register ("MaskDependenciesGraphController")]
	public class MaskDependenciesGraphController : NSGaTrackedWindowController {
		#region public API
		/// <summary>
		/// Factory for the graph of a whole orientation, with both mask and position dependencies.
		/// </summary>
		public static MaskDependenciesGraphController CreateMasksAndPositionDependencyGraphVisualizationForm (TemplateOrientationInfo info)
		{
			return new MaskDependenciesGraphController (info);
		}

		/// <summary>
		/// Factory for the position-only graph of one edited layer. cycleFound stays null when no
		/// cycle is known, and its presence is passed to the worker as a flag.
		/// </summary>
		public static MaskDependenciesGraphController CreatePositionDependencyGraphVisualizationForm (TemplateOrientationInfo info,
		                                                                              TemplateLayerInfoBase editedLayer,
		                                                                              DynamicMaskGeometry editedGeometry,
		                                                                              List<TemplateLayerInfoBase> cycleFound = null)
		{
			return new MaskDependenciesGraphController(info, editedLayer, editedGeometry, cycleFound);
		}
		#endregion
		#region constructors
		public MaskDependenciesGraphController (NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public MaskDependenciesGraphController (NSCoder coder) : base (coder)
		{
		}

		MaskDependenciesGraphController (TemplateOrientationInfo info, TemplateLayerInfoBase editedLayer, DynamicMaskGeometry editedGeometry, List<TemplateLayerInfoBase> cycleFound) : base ("MaskDependenciesGraph")
		{
			try {
				// The flag is true only when a cycle list is supplied, which lets the worker
				// render in its cycle mode.
				var positionWorker = new DynamicPositionGraphWorker (cycleFound != null);
				// The worker is stored before rendering, so it is still set if rendering throws.
				worker = positionWorker;
				var stream = positionWorker.CreateGraphAndSaveImage (info, editedLayer, editedGeometry, cycleFound);
				// If rendering throws GraphException, the error is shown to the user and
				// GraphCreated stays false, so callers should check it before showing the window.
				GraphImage = new NSImage (NSData.FromStream (stream));
				LegendHidden = false;
				GraphCreated = true;
			} catch (GraphWorkerBase.GraphException e) {
				AppDelegate.UserInteractionProvider.Show (e.Message, StringResources.MBTitleError);
			}
		}

		MaskDependenciesGraphController (TemplateOrientationInfo info) : base ("MaskDependenciesGraph")
		{
			try {
				var masksAndPositionWorker = new DynamicMasksAndPositionGraphWorker ();
				worker = masksAndPositionWorker;
				var stream = masksAndPositionWorker.CreateGraphAndSaveImage (info);
				GraphImage = new NSImage (NSData.FromStream (stream));
				LegendHidden = false;
				GraphCreated = true;
			} catch (GraphWorkerBase.GraphException e) {
				AppDelegate.UserInteractionProvider.Show (e.Message, StringResources.MBTitleError);
			}
		}
		#endregion
		/// <summary>
		/// True only after the graph image was built without a GraphException.
		/// </summary>
		public bool GraphCreated { get; private set; }
		/// <summary>
		/// Shared by the constructors and AwakeFromNib so the legend matches the graph that was
		/// drawn.
		/// </summary>
		readonly GraphWorkerBase worker;
		NSImage graphImage;
		NSImage legendImage;
		bool legendHidden;
		PanAndZoomImageView graphPanAndZoom;
		NSImageView legendImageView;
		readonly NSWinDelegate winDelegate = new ();

		public override void ShowWindow (NSObject sender)
		{
			Window.CollectionBehavior = NSWindowCollectionBehavior.FullScreenPrimary;
			// Sizes the window to the full frame of its current screen.
			Window.SetFrame (Window.Screen.Frame, true);
			GraphPanAndZoom.Image = GraphImage;
			GraphPanAndZoom.ZoomToFit ();
			base.ShowWindow (sender);
			// Blocks until StopModal is called from the Closed handler wired in WindowDidLoad.
			NSApplication.SharedApplication.RunModalForWindow (Window);
		}

		[SuppressMessage (category: "Minor Code Smell", checkId: "S1185:Overriding members should do more than simply call the same member in the base class", Justification = "<Pending>")]
		public override void WindowDidLoad ()
		{
			base.WindowDidLoad ();
			Window.Delegate = winDelegate;
			// Without this handler, closing the window would leave the modal loop started in
			// ShowWindow running.
			winDelegate.Closed += (_, _) => NSApplication.SharedApplication.StopModal ();
			GraphPanAndZoom.Localize ();
		}

		[SuppressMessage (category: "Minor Code Smell", checkId: "S1185:Overriding members should do more than simply call the same member in the base class", Justification = "<Pending>")]
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			// Builds the legend from the worker's separate drawing of it.
			if (!LegendHidden)
				LegendImage = new NSImage (NSData.FromStream (worker.DrawAndSaveLegend ()));
		}

		public override MaskDependenciesGraph Window => (MaskDependenciesGraph)base.Window;

		[Export ("GraphImage")]
		public NSImage GraphImage {
			get => graphImage;
			set {
				// The previous image is disposed before it is replaced, so assigning a new image
				// releases the old native one.
				graphImage?.Dispose ();
				this.SetProperty (ref graphImage, value);
			}
		}

		[Export ("LegendImage")]
		public NSImage LegendImage {
			get => legendImage;
			set {
				legendImage?.Dispose ();
				this.SetProperty (ref legendImage, value);
			}
		}

		[Export ("LegendHidden")]
		public bool LegendHidden {
			get => legendHidden;
			set {
				this.SetProperty (ref legendHidden, value);
			}
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				// Going through the properties reaches the same fields that their setters dispose.
				GraphImage?.Dispose ();
				LegendImage?.Dispose ();
			}
			base.Dispose (disposing);
		}

		#region Computed Properties
		[Outlet]
		PanAndZoomImageView GraphPanAndZoom { get => graphPanAndZoom; set => graphPanAndZoom = value; }

		[Outlet]
		NSImageView LegendImageView { get => legendImageView; set => legendImageView = value; }
		#endregion
		/// <summary>
		/// Disposes each outlet view and sets it to null, so a second call does nothing.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (GraphPanAndZoom != null) {
				GraphPanAndZoom.Dispose ();
				GraphPanAndZoom = null;
			}
			if (LegendImageView != null) {
				LegendImageView.Dispose ();
				LegendImageView = null;
			}
		}
	}
}
