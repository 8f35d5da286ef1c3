/*
 * Wraps a selection referenced by refId and turns selection operations into method call strings
 * that run through Execute. Solid is read as a Boolean property. Deselect, SelectAll and Select
 * build their call with MethodStringWithLF, while Fill uses MethodString with its flag set to
 * true. Fill converts each of its four inputs into an argument string before assembling the call.
 * Select accepts a region array and requires the other arguments to be left out.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
using System.Reflection;
using System.Runtime.InteropServices;using System.Collections;
namespace Photoshop.Impl
{
public class JSSelection : JSObjectWithAppAndParent ,Selection
{
   internal JSSelection(JSApplication app, string refId) : base(app, refId)
   {
   }
   
   #region Implementation of Selection
   
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>An Object object</value>
   
   public Object Bounds
   {
	 get { throw new System.NotImplementedException(); }
   }
   
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Boolean object</value>
   
   public bool Solid
   {
	 // Solid has no setter, and its value is queried through ExecuteGetBoolProperty on every
	 // access.
	 get { return ExecuteGetBoolProperty("solid"); }
   }
   
   public void Clear()
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Contract(Double By)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Copy([Optional] object Merge)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Cut()
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Deselect()
   {
	 Execute(MethodStringWithLF("deselect"));
   }
   
   
   public void Expand(Double By)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Feather(Double By)
   {
	 throw new System.NotImplementedException();
   }
   
   
    public void Fill(object FillType, [Optional] object Mode, [Optional] object Opacity,
		   [Optional] object PreserveTransparency)
   {
	 // A caller that omits an [Optional] object argument passes Missing.Value. For an omitted
	 // Mode, Opacity or PreserveTransparency, that value is what the argument helpers receive.
	 string fillTypeArg = InteropUtils.MakeArgument(FillType);
	 // Mode goes through MakeEnumArgument<PsColorBlendMode> rather than MakeArgument, so it is
	 // formatted as that enum type. The other three inputs use the general conversion.
	 string modeArg = InteropUtils.MakeEnumArgument<PsColorBlendMode>(Mode);
	 string opacityArg = InteropUtils.MakeArgument(Opacity);
	 string PreserveTransparencyArg = InteropUtils.MakeArgument(PreserveTransparency);
	 
	 // Arguments are passed by position in the order fill type, mode, opacity, preserve
	 // transparency. Reordering them here changes which parameter each value lands in.
	 string methodString = MethodString("fill", true, fillTypeArg, modeArg, opacityArg, PreserveTransparencyArg);
	 Execute(methodString);
   }
   
   
  
   public void Grow(Int32 Tolerance, Boolean AntiAlias)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Invert()
   {
	 throw new System.NotImplementedException();
   }
   
   
    public void Load(Channel From, [Optional] object Combination, [Optional] object Inverting)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void MakeWorkPath([Optional] object Tolerance)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Resize([Optional] object Horizontal, [Optional] object Vertical, [Optional] object Anchor)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void ResizeBoundary([Optional] object Horizontal, [Optional] object Vertical, [Optional] object Anchor)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Rotate(Double Angle, [Optional] object Anchor)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void RotateBoundary(Double Angle, [Optional] object Anchor)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Select(object Region, [Optional] object Type, [Optional] object Feather, [Optional] object AntiAlias)
   {
	 // Only Region may be supplied. Each optional argument is compared by reference with the
	 // Missing.Value singleton. Passing any of Type, Feather or AntiAlias, even as null, throws
	 // before any call is built.
	 if (Type != Missing.Value || Feather != Missing.Value || AntiAlias != Missing.Value)
	 {
		 throw new System.NotImplementedException();
	 }
	 
	 // Region must be an object[] at run time. Array covariance lets an array of arrays such as
	 // double[][] pass the cast, a plain double[] raises InvalidCastException, and null passes
	 // through as null.
	 string region = InteropUtils.MakeArgument((object[]) Region);
	 Execute(MethodStringWithLF("select", region));
	 
   }
   
   
   public void SelectAll()
   {
	 // MethodStringWithLF receives only the method name here because SelectAll takes no arguments.
	 Execute(MethodStringWithLF("selectAll"));
   }
   
   
   public void SelectBorder(Double Width)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Similar(Int32 Tolerance, Boolean AntiAlias)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Smooth(Int32 Radius)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Store(Channel Into, [Optional] object Combination)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Stroke(object StrokeColor, Int32 Width, [Optional] object Location, [Optional] object Mode,
		   [Optional] object Opacity, [Optional] object PreserveTransparency)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Translate([Optional] object DeltaX, [Optional] object DeltaY)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void TranslateBoundary([Optional] object DeltaX, [Optional] object DeltaY)
   {
	 throw new System.NotImplementedException();
   }
   #endregion
   
   
   
   
}   
}
