/*
 * Service provider that first looks in its own type-to-instance map and then falls back to the
 * provider it wraps. AddService returns the same instance, so registrations can be chained.
 */
using System;
using System.Collections.Generic;

namespace PhotoTestTool2.CustomUI
{
    public class RuntimeServiceProvider : IServiceProvider
    {
        private readonly IServiceProvider anotherProvider;
        private readonly IDictionary<Type, object> services = new Dictionary<Type, object>();

        public RuntimeServiceProvider(IServiceProvider anotherProvider)
        {
            this.anotherProvider = anotherProvider;
        }

        public RuntimeServiceProvider AddService(Type serviceType, object service)
        {
            // Dictionary.Add throws if this type is already registered; it does not replace the
            // earlier service.
            services.Add(serviceType, service);

            return this;
        }

        public virtual object? GetService(Type serviceType)
        {
            if (services.TryGetValue(serviceType, out object result))
            {
                return result;
            }

            // A type with no local entry is passed to the wrapped provider. If the wrapped
            // provider is null, the result is null.
            return anotherProvider?.GetService(serviceType);
        }
    }
}
