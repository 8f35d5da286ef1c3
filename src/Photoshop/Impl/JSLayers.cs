/*
 * Collection that mixes art layers and layer sets, so its items are typed as object.
 */
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	internal class JSLayers : JSCollectionWithNames<object>, Layers
	{
		internal JSLayers(JSApplication app, string refId) : base(app, refId)
		{
		}
		
		protected override object ConstructInstance(string refId)
		{
			// Reads the stored item's string form and picks the wrapper by its prefix. An item of
			// any other kind comes back as null, and enumeration also yields that null.
			string typeOfItem = ExecuteGetString(InteropUtils.VariableById(refId) + ";\n");
			if (typeOfItem.StartsWith("[ArtLayer"))
			{
				return Fabric.CreateArtLayer(refId);
			}

			if (typeOfItem.StartsWith("[LayerSet"))
			{
				return Fabric.CreateLayerSet(refId);
			}

			return null;
		}

		public void Remove(object Item)
		{
			throw new System.NotImplementedException();
		}

		public void RemoveAll()
		{
			throw new System.NotImplementedException();
		}
	}
}
