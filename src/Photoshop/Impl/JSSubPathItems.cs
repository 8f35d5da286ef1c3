/*
 * Collection wrapper for subpaths built on JSCollection. ConstructInstance wraps each element
 * refId as a SubPathItem through Fabric.CreateSubPathItem.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
namespace Photoshop.Impl
{
public class JSSubPathItems : JSCollection<SubPathItem> , SubPathItems
{
   internal JSSubPathItems(JSApplication app, string refId) : base(app, refId)
   {
   }
   
   protected override SubPathItem ConstructInstance(string refId)
   {
	 return Fabric.CreateSubPathItem(refId);
   }

}
}
