/*
 * Internal wrapper that reads and writes a metadata object's rawData string property through the
 * base helpers, keeping no local copy.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
namespace Photoshop.Impl
{
internal class JSXmpMetadata : JSObjectWithAppAndParent ,XMPMetadata
{
   public JSXmpMetadata(JSApplication app, string refId) : base(app, refId)
   {
   }
   
   
	
	public string RawData
	{
	  get => ExecuteGetStringProperty("rawData"); 
		  
	  set => ExecuteAssignProperty("rawData", InteropUtils.MakeArgument(value)); 
	}
	  
	
}   
}
