/*
 * Gives a component a runtime site that is never in design mode and has no container, and answers
 * service requests through a RuntimeServiceProvider built from the component's existing site.
 */
using System;
using System.ComponentModel;

namespace PhotoTestTool2.CustomUI;

public class CustomSiteBase : ISite
{
    protected readonly RuntimeServiceProvider serviceProvider;

    public CustomSiteBase(IComponent component, string name)
    {
        Component = component;
        Container = null;
        Name = name;
        // Reads the component's current site once, at construction. A null component or an unsited
        // one passes null to the provider.
        serviceProvider = new RuntimeServiceProvider(component?.Site);
    }
    
    public IComponent Component { get; private set; }
    
    public IContainer Container { get; private set; }

    public bool DesignMode => false;

    public string Name { get; set; }

    public object GetService(Type serviceType) => serviceProvider.GetService(serviceType);
}
