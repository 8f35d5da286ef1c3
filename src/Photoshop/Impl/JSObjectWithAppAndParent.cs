/*
 * Adds a Parent property that resolves the script object's parent to the matching wrapper type.
 */
using System;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public class JSObjectWithAppAndParent : JSObjectWithApp, IJSObject
	{
              
		internal JSObjectWithAppAndParent(string variableName, JSApplication app) : base(variableName, app)
		{
		}

		internal JSObjectWithAppAndParent(JSApplication app, string refId) : base(app, refId)
		{
		}
		
		public object Parent
		{
			get
			{
				// Two round trips: the parent is first stored as a reference, then its string form
				// is read and matched by prefix. An application parent returns the existing app
				// wrapper, and an unmatched kind throws with that string in the message.
				string refId = StorePropertyRefNotNull("parent");
				if (refId != null)
				{
					string typeAndToString = ExecuteGetStringProperty("parent");
					if (typeAndToString.StartsWith("[ArtLayer"))
					{
						return Fabric.CreateArtLayer(refId);
					}

					if (typeAndToString.StartsWith("[LayerSet"))
					{
						return Fabric.CreateLayerSet(refId);
					}
					
					if (typeAndToString.StartsWith("[Document "))
					{
						return Fabric.CreateDocument(refId);
					}
					
					if (typeAndToString.StartsWith("[Application "))
					{
						return app;
					}

					throw new NotImplementedException("unsupported parent type: " + typeAndToString);
				}

				return null;
			}
		}
	}
}
