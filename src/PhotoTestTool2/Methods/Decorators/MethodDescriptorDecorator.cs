/*
 * Wraps another item descriptor for methods and forwards every member to it, returning its results
 * unchanged. Every member is virtual, so a subclass can override just the operations it alters and
 * inherit forwarding for the rest. Decorators can be stacked, because each one is itself a
 * descriptor.
 */
using System;
using System.Collections.Generic;
using PhotoTestTool2.CustomUI.CollectionEditor;
using SystemDialogs;

namespace PhotoTestTool2.Methods.Decorators
{
	public class MethodDescriptorDecorator : IItemDescriptor<SQMethodBase>
	{
		/// <summary>
		/// Assigned only in the constructor without a null check, so a null component throws
		/// NullReferenceException on the first forwarded call.
		/// </summary>
		private IItemDescriptor<SQMethodBase> _component;

		public MethodDescriptorDecorator(IItemDescriptor<SQMethodBase> component)
		{
			_component = component;
		}

		/// <summary>
		/// An override that doesn't call the base method leaves the wrapped descriptor without the
		/// message box provider.
		/// </summary>
		public virtual void Init(IMessageBoxProvider messageBoxProvider)
		{
			_component.Init(messageBoxProvider);
		}

		public virtual string GetName(SQMethodBase item)
		{
			return _component.GetName(item);
		}

		public virtual bool CanDelete(SQMethodBase item)
		{
			return _component.CanDelete(item);
		}

		public virtual SQMethodBase Create()
		{
			return _component.Create();
		}

		public virtual SQMethodBase CreateSilent(Type type)
		{
			return _component.CreateSilent(type);
		}

		public virtual string DocumentationId(SQMethodBase item)
		{
			return _component.DocumentationId(item);
		}

		public virtual string DocumentationId(Type t)
		{
			return _component.DocumentationId(t);
		}

		public virtual bool CanCopy(SQMethodBase item)
		{
			return _component.CanCopy(item);
		}

		public virtual bool ClipboardHasItems()
		{
			return _component.ClipboardHasItems();
		}

		public virtual void CopyToClipboard(SQMethodBase[] items)
		{
			_component.CopyToClipboard(items);
		}

		public virtual SQMethodBase[] CopyFromClipboard()
		{
			return _component.CopyFromClipboard();
		}

		public virtual bool GetEnabled(SQMethodBase item)
		{
			return _component.GetEnabled(item);
		}

		public virtual void SetEnabled(SQMethodBase item, bool state)
		{
			_component.SetEnabled(item, state);
		}

		public virtual bool CanDisable(SQMethodBase item)
		{
			return _component.CanDisable(item);
		}

		public virtual Type[] CreateNewItemTypes()
		{
			return _component.CreateNewItemTypes();
		}

		/// <summary>
		/// Wrap and Unwrap return the component's sequence as given, without enumerating it here.
		/// </summary>
		public virtual IEnumerable<SQMethodBase> Wrap(IEnumerable<SQMethodBase> items)
		{
			return _component.Wrap(items);
		}

		public virtual IEnumerable<SQMethodBase> Unwrap(IEnumerable<SQMethodBase> items)
		{
			return _component.Unwrap(items);
		}

		public virtual string WrapActionName()
		{
			return _component.WrapActionName();
		}

		public virtual string GetItemSourceName()
		{
			return _component.GetItemSourceName();
		}

		/// <summary>
		/// Validation is entirely the component's decision; an override can add checks before or
		/// after calling base.
		/// </summary>
		public virtual bool Validate(IEnumerable<SQMethodBase> items)
		{
			return _component.Validate(items);
		}
	}
}
