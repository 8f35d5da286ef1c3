/*
 * Exposes five Boolean save settings, AlphaChannels, Annotations, EmbedColorProfile, Layers and
 * SpotColors, each tied to a camelCase property of the object referred to by refId. Each of the
 * five getters reads through ExecuteGetBoolProperty. Each setter formats the bool with
 * InteropUtils.MakeArgument and hands the result to ExecuteAssignProperty. No value is kept in a
 * field, so a read after a write returns what the base helper reports, not a local copy.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
using System.ComponentModel;using System.Collections;
namespace Photoshop.Impl
{
public class JSPhotoshopSaveOptions : JSObjectWithApp, PhotoshopSaveOptions, _PhotoshopSaveOptions
{
   internal JSPhotoshopSaveOptions(JSApplication app, string refId) : base(app, refId)
   {
   }
   
   #region Implementation of _PhotoshopSaveOptions
   
   [EditorBrowsable(EditorBrowsableState.Never)]
   public void let_ObjectValue(Photoshop.PhotoshopSaveOptions param)
   {
	 throw new System.NotImplementedException();
   }
   #endregion
   
   #region Implementation of PhotoshopSaveOptions
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool AlphaChannels
   {
	 // The string "alphaChannels" is the only link between this C# property and its target, so a
	 // misspelling is not caught at compile time.
	 get { return ExecuteGetBoolProperty("alphaChannels"); }
		 set { 
	
	// ExecuteAssignProperty receives the output of InteropUtils.MakeArgument, never the raw bool.
	ExecuteAssignProperty("alphaChannels", InteropUtils.MakeArgument(value)); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool Annotations
   {
	 get { return ExecuteGetBoolProperty("annotations"); }
		 set { 
	
	ExecuteAssignProperty("annotations", InteropUtils.MakeArgument(value)); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool EmbedColorProfile
   {
	 get { return ExecuteGetBoolProperty("embedColorProfile"); }
		 set { 
	
	ExecuteAssignProperty("embedColorProfile", InteropUtils.MakeArgument(value)); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool Layers
   {
	 get { return ExecuteGetBoolProperty("layers"); }
		 set { 
	
	ExecuteAssignProperty("layers", InteropUtils.MakeArgument(value)); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PhotoshopSaveOptions object</value>
   
   public Photoshop.PhotoshopSaveOptions ObjectValue
   {
	 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool SpotColors
   {
	 // SpotColors uses the same read and assign pair as the other four flags, keyed by
	 // "spotColors".
	 get { return ExecuteGetBoolProperty("spotColors"); }
		 set { 
	
	ExecuteAssignProperty("spotColors", InteropUtils.MakeArgument(value)); }
   }
   #endregion
   
}   
}
