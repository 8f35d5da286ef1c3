/*
 * Minimal ITypeDescriptorContext that exposes only the instance and its property descriptor. It
 * offers no container and no services, and it accepts change notifications without acting on them.
 */
using System;
using System.ComponentModel;

namespace PhotoTestTool2.CustomUI;

public class SimpleDescriptorContext : ITypeDescriptorContext
{
	public SimpleDescriptorContext(object instance, PropertyDescriptor propertyDescriptor)
	{
		Instance = instance;
		PropertyDescriptor = propertyDescriptor;
	}

	public void OnComponentChanged()
	{
	}

	public IContainer Container => null;

	/// <summary>
	/// Always lets a change proceed.
	/// </summary>
	public bool OnComponentChanging() => true;

	public object Instance { get; private set; }

	public PropertyDescriptor PropertyDescriptor { get; }

	object IServiceProvider.GetService(Type serviceType) => null;
}
