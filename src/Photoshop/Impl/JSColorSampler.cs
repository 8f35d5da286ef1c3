/*
 * Wraps one color sampler held by reference. Reading Color stores a new reference to its color
 * property and wraps it as a SolidColor on each access. Delete runs the sampler's remove method.
 */
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public class JSColorSampler : JSObjectWithAppAndParent, ColorSampler
	{
		internal JSColorSampler(JSApplication app, string refId) : base(app, refId)
		{
		}

		public SolidColor Color
		{
			get
			{
				string code = PropertyString("color");
				return Fabric.CreateSolidColor(StoreRef(code));
			}
		}

		public object Position
		{
			get { throw new System.NotImplementedException(); }
		}

		public void Delete()
		{
			string op = InteropUtils.MethodStringWithLf(VariableName, "remove");
			Execute(op);
		}

		public void Move(object Position)
		{
			throw new System.NotImplementedException();
		}
	}
}
