/*
 * Exposes PNG save settings as properties that read and write named properties of the object
 * referred to by refId. Compression and Interlaced each map one C# property to one property name.
 * The getter goes through a typed base-class helper, and the setter formats the value with
 * InteropUtils.MakeArgument before calling ExecuteAssignProperty. The class declares no fields, so
 * every access goes through the base helpers.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
using System.ComponentModel;using System.Collections;
namespace Photoshop.Impl
{
public class JSPNGSaveOptions : JSObjectWithApp, PNGSaveOptions, _PNGSaveOptions
{
   internal JSPNGSaveOptions(JSApplication app, string refId) : base(app, refId)
   {
   }
   
   #region Implementation of PNGSaveOptions
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Int32 object</value>
   
   public int Compression
   {
	 // Reads an Int32 through ExecuteGetIntProperty. The literal "compression" is passed
	 // unchanged, so it must match the target property name exactly.
	 get { return ExecuteGetIntProperty("compression"); }
		 set { 
	
	ExecuteAssignProperty("compression", InteropUtils.MakeArgument(value)); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <param name="param">A Photoshop.PNGSaveOptions value.</param>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public void let_ObjectValue(Photoshop.PNGSaveOptions param)
   {
	 throw new System.NotImplementedException();
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool Interlaced
   {
	 get { return ExecuteGetBoolProperty("interlaced"); }
		 set { 
	
	ExecuteAssignProperty("interlaced", InteropUtils.MakeArgument(value)); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PNGSaveOptions object</value>
   
   public Photoshop.PNGSaveOptions ObjectValue
   {
	 set { throw new System.NotImplementedException(); }
   }
   #endregion
}
}
