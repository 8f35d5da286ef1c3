/*
 * Wraps one path point by refId. Anchor is read as a comma-separated string and converted into an
 * array of boxed doubles.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
using System.Runtime.InteropServices;using System.Collections;
namespace Photoshop.Impl
{
public class JSPathPoint : JSObjectWithAppAndParent ,PathPoint
{
   internal JSPathPoint(JSApplication app, string refId) : base(app, refId)
   {
   }
   
   #region Implementation of PathPoint
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>An Object object</value>
   
   public Object Anchor
   {
	 // Splits on every comma and parses each piece with InteropUtils.FloatNumberFormat. For
	 // example, "10.5,20" yields an object[] holding 10.5 and 20.0. The element count follows the
	 // string, and an empty string or a non-numeric piece makes double.Parse throw
	 // FormatException.
	 get { return ExecuteGetStringProperty("anchor").Split(',').Select(x => (Object)double.Parse(x, InteropUtils.FloatNumberFormat)).ToArray(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsPointKind object</value>
   
   public Photoshop.PsPointKind Kind
   {
	 get { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>An Object object</value>
   
   public Object LeftDirection
   {
	 get { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>An Object object</value>
   
   public Object RightDirection
   {
	 get { throw new System.NotImplementedException(); }
   }
   #endregion
}   
}
