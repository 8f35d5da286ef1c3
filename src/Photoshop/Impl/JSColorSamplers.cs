/*
 * Color sampler collection reachable only by position, because it derives from the base collection
 * without names, so string keys throw. Add passes the position array to add and wraps the stored
 * result.
 */
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public class JSColorSamplers : JSCollection<ColorSampler>, ColorSamplers
	{
		internal JSColorSamplers(JSApplication app, string refId) : base(app, refId)
		{
		}

		protected override ColorSampler ConstructInstance(string refId)
		{
			return Fabric.CreateColorSampler(refId);
		}

		public ColorSampler Add(object Position)
		{
			string positionArg = InteropUtils.MakeArgument(Position as object[]);
			string code = MethodString("add", positionArg);
			return Fabric.CreateColorSampler(StoreRef(code));
		}

		public void RemoveAll()
		{
			throw new System.NotImplementedException();
		}
	}
}
