/*
 * Creates Photoshop scripting objects on macOS. CreateApplication clears the Fabric cache, builds
 * an executor over a new Mac JSX plugin connection, starts its engine and wraps it in an
 * Application. TeardownApplication clears the cache again and destroys that engine. The other
 * Create methods hand construction straight to Fabric.
 */
using System;
using Photoshop;
using Photoshop.Impl;
using Photoshop.PhotoshopInterop;
using PSWrapper;


namespace PhotoshopInterop
{
	public class PhotoshopFactoryMac : IPhotoshopFactory
	{
		private readonly System.Func<bool> showJsxProgressBar;


		public PhotoshopFactoryMac(System.Func<bool> showJsxProgressBar)
		{
			this.showJsxProgressBar = showJsxProgressBar;
		}


		/// <summary>
		/// The progress-bar callback is called anew for each executor, so a change in its answer
		/// applies to the next application created.
		/// </summary>
		private JSXPluginActionExecuter CreateExecutor()
		{
			return new JSXPluginActionExecuter(new JSXPluginConnectionMac.JSXPluginConnectionMac()) {
				JsxHostProgressIndicator = showJsxProgressBar()
			};
		}


		public bool AllInstancesCanBeCreated() => true;


		public bool IsConcurrentReadsSupported => false;


		public Application CreateApplication()
		{
			Fabric.ClearCache();
			var ar = CreateExecutor();
			ar.CreateEngine();
			return Fabric.CreateApplication(ar);
		}


		public Application RecreateApplication()
		{
			return null;
		}

		public bool TeardownApplication(Application application)
		{
			Fabric.ClearCache();
			((JSApplication)application).executer.DestroyEngine();
			return true;
		}


		public ActionList CreateActionList()
		{
			return Fabric.CreateActionList();
		}


		public ActionReference CreateActionReference()
		{
			return Fabric.CreateActionReference();
		}


		public ActionDescriptor CreateActionDescriptor()
		{
			return Fabric.CreateActionDescriptor();
		}


		public RGBColor CreateRGBColor()
		{
			return Fabric.CreateRGBColor();
		}


		public BMPSaveOptions CreateBMPSaveOptions()
		{
			return Fabric.CreateBMPSaveOptions();
		}


		public PNGSaveOptions CreatePNGSaveOptions()
		{
			return Fabric.CreatePNGSaveOptions();
		}

		public SolidColor CreateSolidColor()
		{
			return Fabric.CreateSolidColor();
		}
	}
}
