/*
 * Collection wrapper for path items that supplies the element factory and inherits the rest of its
 * behaviour from JSCollectionWithNames.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
namespace Photoshop.Impl
{
public class JSPathItems : JSCollectionWithNames<PathItem> , PathItems
{
   internal JSPathItems(JSApplication app, string refId) : base(app, refId)
   {
   }
   
   /// <summary>
   /// Turns one element's refId into a PathItem wrapper through Fabric.CreatePathItem.
   /// </summary>
   protected override PathItem ConstructInstance(string refId)
   {
	 return Fabric.CreatePathItem(refId);
   }
   #region Implementation of PathItems
   

   public PathItem Add(String Name, object EntirePath)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void RemoveAll()
   {
	 throw new System.NotImplementedException();
   }
   #endregion
   
   
   
   
}   
}
