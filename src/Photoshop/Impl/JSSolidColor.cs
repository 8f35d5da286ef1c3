/*
 * Wraps a solid colour referenced by refId; RGB is the colour space it reads and writes. Reading
 * RGB builds a property reference string, registers it through StoreRef and hands the resulting
 * refId to Fabric.CreateRGBColor. The RGBColor returned is therefore a separate wrapper bound to
 * that stored reference. Writing RGB passes the supplied colour, cast to JSObject, to
 * ExecuteAssignProperty.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
using System.ComponentModel;
using System.Runtime.InteropServices;using System.Collections;
namespace Photoshop.Impl
{
public class JSSolidColor : JSObjectWithApp, SolidColor, _SolidColor
{
   internal JSSolidColor(JSApplication app, string refId) : base(app, refId)
   {
   }
   
	#region Implementation of _SolidColor

	
	#endregion
   
   
   #region Implementation of SolidColor
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>The CMYK.</value>
   
   public Photoshop.CMYKColor CMYK
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   

   public void let_CMYK(CMYKColor value)
   {
     throw new System.NotImplementedException();
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>The gray.</value>
   
   public Photoshop.GrayColor Gray
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   public void let_Gray(GrayColor value)
   {
	 throw new System.NotImplementedException();
   }

   /// <summary>
   /// 
   /// </summary>
   /// <value>The HSB.</value>
   
   public Photoshop.HSBColor HSB
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   

   public void let_HSB(HSBColor value)
   {
	 throw new System.NotImplementedException();
   }
   
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>The lab.</value>
   
   public Photoshop.LabColor Lab
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   public void let_Lab(LabColor value)
   {
	 throw new System.NotImplementedException();
   }
   
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsColorModel object</value>
   
   public Photoshop.PsColorModel Model
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
	/// <summary>
	/// 
	/// </summary>
	/// <value>A Photoshop.RGBColor object</value>
	
	public RGBColor NearestWebColor
	{
	  get { throw new System.NotImplementedException(); }
	}
	
	/// <summary>
	/// 
	/// </summary>
	/// <value>A Photoshop.SolidColor object</value>
	
	public SolidColor ObjectValue
	{
	  set { throw new System.NotImplementedException(); }
	}
	
	/// <summary>
	/// 
	/// </summary>
	/// <param name="param">A Photoshop.SolidColor value.</param>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public void let_ObjectValue(Photoshop.SolidColor param)
   {
	 throw new System.NotImplementedException();
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>The RGB.</value>
   
   public Photoshop.RGBColor RGB
   {
	 get
	 {
		// Nothing is cached here, unlike the Lazy fields in JSPathItem and JSSubPathItem. Each
		// read of RGB calls PropertyString, StoreRef and Fabric.CreateRGBColor again, so repeated
		// reads repeat that work.
		string ret = PropertyString("rgb");
		return Fabric.CreateRGBColor(StoreRef(ret)); 
	 }
		 set { 
	
	// The as cast yields null for a value whose runtime type is not a JSObject, and MakeArgument
	// then receives null. The Red, Green and Blue numbers of the value are not read here; only the
	// object itself becomes the argument.
	ExecuteAssignProperty("rgb", InteropUtils.MakeArgument(value as JSObject)); }
   }
   
   public void let_RGB(Photoshop.RGBColor value)
   {
	 throw new System.NotImplementedException();
   }
   
   

   public bool IsEqual(SolidColor Color)
   {
	 throw new System.NotImplementedException();
   }	
   #endregion   
   
}   
}
