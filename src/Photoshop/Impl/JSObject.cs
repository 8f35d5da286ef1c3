/*
 * Base for script object wrappers. It holds the variable name that names the object in script
 * code, an optional reference id, and the executer that runs code. Its helpers build property and
 * method expressions on that variable name and run them through the executer. Through them, a
 * wrapper assigns values, reads typed results, or stores results as new references that other
 * wrappers are built from.
 */
using System;
using Photoshop.PhotoshopInterop;
using System.Diagnostics;

namespace Photoshop.Impl
{
	public class JSObject : IJSObject
	{
		public readonly IActionExecuter executer;
		/// <summary>
		/// Null for wrappers made from a bare variable name; RemoveSelfRef acts only when it is
		/// set.
		/// </summary>
		private readonly string _refId;
		/// <summary>
		/// Set by MarkInvalid and checked by ThrowIfInvalid, both only in DEBUG builds.
		/// </summary>
		private bool _invalid;

		internal JSObject(string variableName, string refId, IActionExecuter executer)
		{
			VariableName = variableName;
			_refId = refId;
			this.executer = executer;
		}

		public string VariableName { get; }

		protected string StoreRef(string propertyOrMethod)
		{
			return InteropUtils.StoreRef(executer, propertyOrMethod);
		}

		/// <summary>
		/// Because of Conditional("DEBUG"), calls to this method and to ThrowIfInvalid are dropped
		/// from other builds, so the flag stays false there.
		/// </summary>
		[Conditional("DEBUG")]
		internal void MarkInvalid()
		{
			_invalid = true;
		}
		
		[Conditional("DEBUG")]
		internal void ThrowIfInvalid()
		{
			if (_invalid)
			{
				throw new ObjectDisposedException("Attempt to call JSX object wrapper after leaving BorrowApplication callback, where this object was created.");
			}
		}
		
		[Conditional("DEBUG")]
		protected static void ThrowIfInvalid(object obj,  string argName = null)
		{
			if (!(obj is JSObject))
			{
				throw new ArgumentException("JSObject-derived object expected, but got " + obj.GetType().Name + ".", argName ?? string.Empty);
			}
		}

		protected string StoreRefNotNull(string propertyOrMethod)
		{
			return InteropUtils.StoreRefNotNull(executer, propertyOrMethod);
		}

		/// <summary>
		/// Stores the value of one property of this object as a new reference and returns its id,
		/// which a wrapper is then built on.
		/// </summary>
		protected string StorePropertyRef(string propertyname)
		{
			string code = PropertyString(propertyname);
			return StoreRef(code);
		}

		protected string StorePropertyRefNotNull(string propertyname)
		{
			string code = PropertyString(propertyname);
			return StoreRefNotNull(code);
		}

		protected void RemoveSelfRef()
		{
			if (_refId != null)
			{
				InteropUtils.RemoveRef(executer, _refId);
			}
		}

		protected string PropertyString(string propertyName)
		{
			return InteropUtils.PropertyString(VariableName, propertyName);
		}

		protected string PropertyStringWithLF(string propertyName)
		{
			return InteropUtils.PropertyStringWithLf(VariableName, propertyName);
		}

		protected string MethodString(string methodName)
		{
			return InteropUtils.MethodString(VariableName, methodName);
		}

		protected string MethodStringWithLF(string methodName)
		{
			return InteropUtils.MethodStringWithLf(VariableName, methodName);
		}

		protected string MethodString(string methodName, string arg1)
		{
			return InteropUtils.MethodString(VariableName, methodName, arg1);
		}

		protected string MethodStringWithLF(string methodName, string arg1)
		{
			return InteropUtils.MethodStringWithLf(VariableName, methodName, arg1);
		}

		protected string MethodString(string methodName, string arg1, string arg2)
		{
			return InteropUtils.MethodString(VariableName, methodName, arg1, arg2);
		}

		protected string MethodStringWithLF(string methodName, string arg1, string arg2)
		{
			return InteropUtils.MethodStringWithLf(VariableName, methodName, arg1, arg2);
		}

		protected string MethodString(string methodName, string arg1, string arg2, string arg3)
		{
			return InteropUtils.MethodString(VariableName, methodName, arg1, arg2, arg3);
		}

		protected string MethodStringWithLF(string methodName, string arg1, string arg2, string arg3)
		{
			return InteropUtils.MethodStringWithLf(VariableName, methodName, arg1, arg2, arg3);
		}

		/// <summary>
		/// Variadic form in which the caller chooses withLF; it is used for calls with many
		/// optional arguments.
		/// </summary>
		protected string MethodString(string methodName, bool withLF, params string[] args)
		{
			return InteropUtils.MethodString(VariableName, methodName, withLF, args);
		}

		protected void Execute(string code)
		{
			InteropUtils.Execute(executer, code);
		}

		protected bool ExecuteGetBool(string code)
		{
			return InteropUtils.ExecuteGetBool(executer, code);
		}

		protected int ExecuteGetInt(string code)
		{
			return InteropUtils.ExecuteGetInt(executer, code);
		}

		protected double ExecuteGetDouble(string code)
		{
			return InteropUtils.ExecuteGetDouble(executer, code);
		}

		protected string ExecuteGetString(string code)
		{
			return InteropUtils.ExecuteGetString(executer, code);
		}

		protected string ExecuteGetPath(string code)
		{
			// Path values are read as their fsName. Callers pass the plain property expression,
			// and this method adds that final access before running it.
			string pathCode = InteropUtils.PropertyStringWithLf(code, "fsName");
			return ExecuteGetString(pathCode);
		}

		protected bool ExecuteGetBoolProperty(string propertyName)
		{
			string code = PropertyStringWithLF(propertyName);
			return ExecuteGetBool(code);
		}

		protected int ExecuteGetIntProperty(string propertyName)
		{
			string code = PropertyStringWithLF(propertyName);
			return ExecuteGetInt(code);
		}

		protected double ExecuteGetDoubleProperty(string propertyName)
		{
			string code = PropertyStringWithLF(propertyName);
			return ExecuteGetDouble(code);
		}

		protected string ExecuteGetStringProperty(string propertyName)
		{
			string code = PropertyStringWithLF(propertyName);
			return ExecuteGetString(code);
		}

		protected string ExecuteGetPathProperty(string propertyName)
		{
			// Built with the plain PropertyString, not the WithLF form, because ExecuteGetPath
			// appends the fsName access to this expression.
			string code = PropertyString(propertyName);
			return ExecuteGetPath(code);
		}

		protected bool ExecuteExists(string propertyOrMethod)
		{
			return InteropUtils.ExecuteExists(executer, propertyOrMethod);
		}

		/// <summary>
		/// Checks that the variable a reference id maps to exists.
		/// </summary>
		protected bool ExecuteRefExists(string refId)
		{
			return ExecuteExists(InteropUtils.VariableById(refId));
		}

		protected void ExecuteAssignProperty(string propertyName, string variableOrValue)
		{
			// Assigns to this object's property. variableOrValue is already script text, such as a
			// MakeArgument result or a variable name.
			string propertyString = PropertyString(propertyName);
			InteropUtils.ExecuteAssign(executer, propertyString, variableOrValue);
		}
	}
}
