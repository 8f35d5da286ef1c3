/*
 * Wraps an RGB colour referenced by refId and exposes its Red, Green and Blue channels as doubles.
 * Each channel getter reads the matching lowercase property through ExecuteGetDoubleProperty. Each
 * setter formats the double with InteropUtils.MakeArgument before calling ExecuteAssignProperty.
 * Setting a full colour therefore takes three separate assignments, one per channel.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
using System.ComponentModel;using System.Collections;
namespace Photoshop.Impl
{
public class JSRGBColor : JSObjectWithApp, RGBColor, _RGBColor
{
   internal JSRGBColor(JSApplication app, string refId) : base(app, refId)
   {
   }
   
   #region Implementation of RGBColor
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Double object</value>
   
   public double Blue
   {
	 // No range check is made on this side; the double from ExecuteGetDoubleProperty is returned
	 // as is.
	 get { return ExecuteGetDoubleProperty("blue"); }
		 set { 
	
	// The value is neither clamped nor read back here, so whether an out-of-range number is
	// accepted depends on ExecuteAssignProperty and the target.
	ExecuteAssignProperty("blue", InteropUtils.MakeArgument(value)); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Double object</value>
   
   public double Green
   {
	 get { return ExecuteGetDoubleProperty("green"); }
		 set { 
	
	ExecuteAssignProperty("green", InteropUtils.MakeArgument(value)); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A String object</value>
   
   public String HexValue
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.RGBColor object</value>
   
   public Photoshop.RGBColor ObjectValue
   {
	 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <param name="param">A Photoshop.RGBColor value.</param>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public void let_ObjectValue(Photoshop.RGBColor param)
   {
	 throw new System.NotImplementedException();
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Double object</value>
   
   public double Red
   {
	 // Red uses the same read and assign helpers as Blue and Green, keyed by "red".
	 get { return ExecuteGetDoubleProperty("red"); }
		 set { 
	
	ExecuteAssignProperty("red", InteropUtils.MakeArgument(value)); }
   }
   #endregion
   
   #region Implementation of _RGBColor
   
   #endregion
}   
}
