/*
 * Layer set collection indexed by position or by name. Add calls add with no arguments and wraps
 * the stored reference of the new set as a LayerSet.
 */
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	internal class JSLayerSets : JSCollectionWithNames<LayerSet>, LayerSets
	{
		internal JSLayerSets(JSApplication app, string refId) : base(app, refId)
		{
		}

		protected override LayerSet ConstructInstance(string refId)
		{
			return Fabric.CreateLayerSet(refId);
		}

		public LayerSet Add()
		{
			string code = MethodString("add");
			return Fabric.CreateLayerSet(StoreRef(code));
		}

		public void Remove(LayerSet Item)
		{
			throw new System.NotImplementedException();
		}

		public void RemoveAll()
		{
			throw new System.NotImplementedException();
		}
	}
}
