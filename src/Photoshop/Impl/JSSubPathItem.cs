/*
 * Wraps one subpath by refId. Closed and Operation are read on every access, while the PathPoints
 * collection is built lazily once and reused.
 */
using System;using System.IO;using System.Collections.Generic;using System.Linq;using System.Text;
using Photoshop.PhotoshopInterop;
using System.Runtime.InteropServices;using System.Collections;
namespace Photoshop.Impl
{
public class JSSubPathItem : JSObjectWithAppAndParent, SubPathItem
{
   internal JSSubPathItem(JSApplication app, string refId) : base(app, refId)
   {
		// StorePropertyRef("pathPoints") runs on the first PathPoints access, not here. If that
		// first attempt throws, Lazy caches the exception and rethrows it on later reads.
		_pathPoints = new Lazy<PathPoints>( () => Fabric.CreatePathPoints(StorePropertyRef("pathPoints")));
		
   }
   
	#region Implementation of SubPathItem
	
	/// <summary>
	/// 
	/// </summary>
	/// <value>A Boolean object</value>
	
	public bool Closed
	{
		get { return ExecuteGetBoolProperty("closed"); }
	}
	
	/// <summary>
	/// 
	/// </summary>
	/// <value>A Photoshop.PsShapeOperation object</value>
	
	public PsShapeOperation Operation
	{
		// The string property is mapped to PsShapeOperation by InteropUtils.EnumFromString on each
		// read.
		get { return InteropUtils.EnumFromString<PsShapeOperation>(ExecuteGetStringProperty("operation")); }
	}
	
	
    private Lazy<PathPoints> _pathPoints;
	
	/// <summary>
	/// 
	/// </summary>
	/// <value>An PathPoints object</value>
	
	public PathPoints PathPoints
	{
		get { return _pathPoints.Value; }
	}
	#endregion
	
	
	
	
}
}
