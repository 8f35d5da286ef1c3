/*
 * Wraps a gray color by reference. Gray reads and writes the gray property of the script object
 * directly, so every access is a round trip and nothing is cached.
 */
using System;
using System.ComponentModel;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public class JSGrayColor : JSObjectWithApp, GrayColor, _GrayColor
	{
		internal JSGrayColor(JSApplication app, string refId) : base(app, refId)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void let_ObjectValue(GrayColor param)
		{
			throw new NotImplementedException();
		}

		public double Gray
		{
			get { return ExecuteGetDoubleProperty("gray"); }
			set
			{
				string grayColorArg = InteropUtils.MakeArgument(value);
				ExecuteAssignProperty("gray", grayColorArg);
			}
		}

		public GrayColor ObjectValue
		{
			set { throw new System.NotImplementedException(); }
		}
	}
}
