/*
 * Collection wrapper for path points built on JSCollection. Its ConstructInstance override wraps
 * each element refId as a PathPoint through Fabric.CreatePathPoint.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
namespace Photoshop.Impl
{
public class JSPathPoints : JSCollection<PathPoint> ,PathPoints
{
   internal JSPathPoints(JSApplication app, string refId) : base(app, refId)
   {
   }
   
   protected override PathPoint ConstructInstance(string refId)
   {
	 return Fabric.CreatePathPoint(refId);
   }
}
}
