/*
 * Adds the owning application to a wrapper and shares that application's executer. Built from a
 * variable name, the wrapper has no reference id; built from a reference id, it derives its
 * variable name from that id.
 */
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public class JSObjectWithApp : JSObject, IJSObject
	{
		protected readonly JSApplication app;

		internal JSObjectWithApp(string variableName, JSApplication app)
			: base(variableName, null, app.executer)
		{
			this.app = app;
		}

		internal JSObjectWithApp(JSApplication app, string refId)
			: base(InteropUtils.VariableById(refId), refId, app.executer)
		{
			this.app = app;
		}

		public Application Application
		{
			get { return app; }
		}
	}
}
