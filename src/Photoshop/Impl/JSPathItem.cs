/*
 * Wraps a path item referenced by refId. Name reads and writes, and the Delete, Deselect and
 * Select actions, are forwarded to the base helpers. Each action builds a call string with
 * MethodStringWithLF and runs it through Execute. The subpath collection is created lazily on the
 * first SubPathItems access and then reused for the life of this wrapper.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
using System.Runtime.InteropServices;using System.Collections;
namespace Photoshop.Impl
{
public class JSPathItem : JSObjectWithAppAndParent ,PathItem
{
   internal JSPathItem(JSApplication app, string refId) : base(app, refId)
   {
		// A Lazy<T> built from a factory uses ExecutionAndPublication mode.
		// StorePropertyRef("subPathItems") and Fabric.CreateSubPathItems therefore run at most
		// once, even with concurrent readers. If the factory throws, that exception is cached and
		// rethrown on every later read.
		_subPathItems = new Lazy<SubPathItems>( () => Fabric.CreateSubPathItems(StorePropertyRef("subPathItems")));
   }
   
   #region Implementation of PathItem
   
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>A Photoshop.PsPathKind object</value>
   
   public Photoshop.PsPathKind Kind
   {
	 get { throw new System.NotImplementedException(); }
		 set { throw new System.NotImplementedException(); }
   }
   
   /// <summary>
   /// The path name.
   /// </summary>
   /// <value>A String object</value>
   
   public String Name
   {
	 get { return ExecuteGetStringProperty("name");}
		 set { 
	
	ExecuteAssignProperty("name", InteropUtils.MakeArgument(value)); }
   }
   
   
   private Lazy<SubPathItems> _subPathItems;
   
   /// <summary>
   /// 
   /// </summary>
   /// <value>An SubPathItems object</value>
   
   public SubPathItems SubPathItems
   {
	 get { return _subPathItems.Value; }
   }
   
   public void Delete()
   {
	 // The C# name Delete is sent as the method "remove", so editing this string changes which
	 // method runs.
	 string methodString = MethodStringWithLF("remove");
    Execute(methodString);
   }
   
   
   public void Deselect()
   {
	 string methodString = MethodStringWithLF("deselect");
    Execute(methodString);
   }
   
   
   public PathItem Duplicate([Optional] object Name)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void FillPath([Optional] object FillColor,[Optional] object Mode,[Optional] object Opacity,
		   [Optional] object PreserveTransparency,[Optional] object Feather,[Optional] object AntiAlias,
		   [Optional] object WholePath)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void MakeClippingPath([Optional] object Flatness)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void MakeSelection([Optional] object Feather,[Optional] object AntiAlias,[Optional] object Operation)
   {
	 throw new System.NotImplementedException();
   }
   
   
   public void Select()
   {
	 string methodString = MethodStringWithLF("select");
    Execute(methodString);
   }
   
   
   
   public void StrokePath([Optional] object Tool,[Optional] object SimulatePressure)
   {
	 throw new System.NotImplementedException();
   }
   
   #endregion
   
   
   
   
}   
}
