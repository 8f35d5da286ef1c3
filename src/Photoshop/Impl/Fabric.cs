/*
 * Builds and caches the C# wrappers for script-side objects, keyed by the reference string that
 * identifies each object. One JSApplication is held statically and passed to every wrapper.
 * CreateApplication must run before any parameterless Create method, because those read
 * app.executer so that InteropUtils.StoreRef can create the script object and return its
 * reference. Every Create method funnels through CheckedInstance, so asking twice for the same
 * reference yields the same wrapper instance. ClearCache drops both the application and the cache,
 * and a later CreateApplication then builds a fresh application.
 */
using Photoshop.PhotoshopInterop;
using System.Collections.Generic;
using System.Diagnostics;

namespace Photoshop.Impl
{
	public static class Fabric
	{
		/// <summary>
		/// Shared by every wrapper built here; null until CreateApplication runs, and null again
		/// after ClearCache.
		/// </summary>
		private static JSApplication app;

		// key: object reference
		// value: the created instance of the object
		private static readonly Dictionary<string, JSObject> allObjects = new Dictionary<string, JSObject>();

		/// <summary>
		/// Returns the cached wrapper for id, or calls createInstance and stores its result. The
		/// factory runs only on a miss, so one reference maps to one wrapper for the life of the
		/// cache. The cast throws InvalidCastException if id was first cached as an object that is
		/// not a T.
		/// </summary>
		private static T CheckedInstance<T>(string id, System.Func<T> createInstance)
			where T : JSObject
		{
			JSObject obj;
			if (allObjects.TryGetValue(id, out obj))
			{
				return (T)obj;
			}

			// The wrapper is created before it is inserted, so an exception from the factory
			// leaves the cache unchanged.
			T result = createInstance();
			allObjects[id] = result;
			return result;
		}

		/// <summary>
		/// After this, a lookup of a previously seen reference builds a new wrapper instead of
		/// returning the old one.
		/// </summary>
		public static void ClearCache()
		{
			app = null;
			allObjects.Clear();
		}

		public static JSApplication CreateApplication(IActionExecuter executer)
		{
			// if there's already an app, ignore this, so that we don't break the caching mechanism
			if (app != null)
			{
				return app;
			}

			// The null check comes after the early return, so a null executer is accepted while an
			// application already exists, and the existing application is returned.
			if (executer == null)
			{
				throw new System.ArgumentNullException(nameof(executer));
			}

			app = new JSApplication(executer);
			return app;
		}

		/// <summary>
		/// Creation takes two steps: the script evaluates the constructor expression and stores the
		/// result under a new reference, then the overload taking refId wraps it. A
		/// NullReferenceException is thrown if CreateApplication has not run, because app.executer
		/// is read.
		/// </summary>
		public static JSActionDescriptor CreateActionDescriptor()
		{
			string refId = InteropUtils.StoreRef(app.executer, "new ActionDescriptor()");
			return CreateActionDescriptor(refId);
		}

		public static JSActionDescriptor CreateActionDescriptor(string refId)
		{
			return CheckedInstance<JSActionDescriptor>(refId, () => new JSActionDescriptor(app, refId));
		}

		public static JSActionReference CreateActionReference()
		{
			string refId = InteropUtils.StoreRef(app.executer, "new ActionReference()");
			return CreateActionReference(refId);
		}

		public static JSActionReference CreateActionReference(string refId)
		{
			return CheckedInstance<JSActionReference>(refId, () => new JSActionReference(app, refId));
		}

		public static JSActionList CreateActionList()
		{
			string refId = InteropUtils.StoreRef(app.executer, "new ActionList()");
			return CreateActionList(refId);
		}

		public static JSActionList CreateActionList(string refId)
		{
			return CheckedInstance<JSActionList>(refId, () => new JSActionList(app, refId));
		}

		/// <summary>
		/// The save options and the gray colour have no overload taking refId, so the fresh
		/// reference is passed to CheckedInstance directly.
		/// </summary>
		public static JSPNGSaveOptions CreatePNGSaveOptions()
		{
			string refId = InteropUtils.StoreRef(app.executer, "new PNGSaveOptions()");
			return CheckedInstance<JSPNGSaveOptions>(refId, () => new JSPNGSaveOptions(app, refId));
		}

		public static JSBMPSaveOptions CreateBMPSaveOptions()
		{
			string refId = InteropUtils.StoreRef(app.executer, "new BMPSaveOptions()");
			return CheckedInstance<JSBMPSaveOptions>(refId, () => new JSBMPSaveOptions(app, refId));
		}

		public static JSPhotoshopSaveOptions CreatePhotoshopSaveOptions()
		{
			string refId = InteropUtils.StoreRef(app.executer, "new PhotoshopSaveOptions()");
			return CheckedInstance<JSPhotoshopSaveOptions>(refId, () => new JSPhotoshopSaveOptions(app, refId));
		}

		public static JSGrayColor CreateGrayColor()
		{
			string refId = InteropUtils.StoreRef(app.executer, "new GrayColor()");
			return CheckedInstance<JSGrayColor>(refId, () => new JSGrayColor(app, refId));
		}

		public static JSSolidColor CreateSolidColor()
		{
			string refId = InteropUtils.StoreRef(app.executer, "new SolidColor()");
			return CreateSolidColor(refId);
		}

		public static JSSolidColor CreateSolidColor(string refId)
		{
			return CheckedInstance<JSSolidColor>(refId, () => new JSSolidColor(app, refId));
		}

		public static JSRGBColor CreateRGBColor()
		{
			string refId = InteropUtils.StoreRef(app.executer, "new RGBColor()");
			return CreateRGBColor(refId);
		}

		public static JSRGBColor CreateRGBColor(string refId)
		{
			return CheckedInstance<JSRGBColor>(refId, () => new JSRGBColor(app, refId));
		}

		/// <summary>
		/// These internal factories create no script object; they wrap a reference the caller
		/// already holds, looking it up in the cache or filling the cache.
		/// </summary>
		internal static JSDocument CreateDocument(string refId)
		{
			return CheckedInstance<JSDocument>(refId, () => new JSDocument(app, refId));
		}

		internal static JSArtLayer CreateArtLayer(string refId)
		{
			return CheckedInstance<JSArtLayer>(refId, () => new JSArtLayer(app, refId));
		}

		internal static JSLayerSet CreateLayerSet(string refId)
		{
			return CheckedInstance<JSLayerSet>(refId, () => new JSLayerSet(app, refId));
		}

		internal static JSColorSampler CreateColorSampler(string refId)
		{
			return CheckedInstance<JSColorSampler>(refId, () => new JSColorSampler(app, refId));
		}

		internal static JSPathItem CreatePathItem(string refId)
		{
			return CheckedInstance<JSPathItem>(refId, () => new JSPathItem(app, refId));
		}

		internal static JSPathPoint CreatePathPoint(string refId)
		{
			return CheckedInstance<JSPathPoint>(refId, () => new JSPathPoint(app, refId));
		}

		internal static JSSubPathItem CreateSubPathItem(string refId)
		{
			return CheckedInstance<JSSubPathItem>(refId, () => new JSSubPathItem(app, refId));
		}

		internal static JSSelection CreateSelection(string refId)
		{
			return CheckedInstance<JSSelection>(refId, () => new JSSelection(app, refId));
		}

		internal static JSColorSamplers CreateColorSamplers(string refId)
		{
			return CheckedInstance<JSColorSamplers>(refId, () => new JSColorSamplers(app, refId));
		}

		internal static JSXmpMetadata CreateXmpMetadata(string refId)
		{
			return CheckedInstance<JSXmpMetadata>(refId, () => new JSXmpMetadata(app, refId));
		}

		public static JSDocuments CreateDocuments(string refId)
		{
			return CheckedInstance<JSDocuments>(refId, () => new JSDocuments(app, refId));
		}

		public static JSPreferences CreatePreferences(string refId)
		{
			return CheckedInstance<JSPreferences>(refId, () => new JSPreferences(app, refId));
		}

		/// <summary>
		/// The declared return type is the Layers interface, but the cached instance is a JSLayers.
		/// A later CheckedInstance&lt;JSLayers&gt; for the same reference therefore returns this
		/// same object.
		/// </summary>
		public static Layers CreateLayers(string refId)
		{
			return CheckedInstance<JSLayers>(refId, () => new JSLayers(app, refId));
		}
		internal static JSArtLayers CreateArtLayers(string refId)
		{
			return CheckedInstance<JSArtLayers>(refId, () => new JSArtLayers(app, refId));
		}

		internal static JSLayerSets CreateLayerSets(string refId)
		{
			return CheckedInstance<JSLayerSets>(refId, () => new JSLayerSets(app, refId));
		}

		internal static JSPathItems CreatePathItems(string refId)
		{
			return CheckedInstance<JSPathItems>(refId, () => new JSPathItems(app, refId));
		}

		internal static JSSubPathItems CreateSubPathItems(string refId)
		{
			return CheckedInstance<JSSubPathItems>(refId, () => new JSSubPathItems(app, refId));
		}

		internal static JSPathPoints CreatePathPoints(string refId)
		{
			return CheckedInstance<JSPathPoints>(refId, () => new JSPathPoints(app, refId));
		}

		/// <summary>
		/// Conditional("DEBUG") removes every call to this method when the DEBUG symbol is not
		/// defined. The null-conditional check fails both when no application exists and when the
		/// application has no executer.
		/// </summary>
		[Conditional("DEBUG")]
		private static void ThrowIfNoApp()
		{
			if (app?.executer == null)
			{
				throw new System.InvalidOperationException("You should create Application and JSX engine before calling this.");
			}
		}

	}
}
