using System;
using System.Linq;
using System.Reflection;
using Autofac;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

namespace PhotoTestTool2.Methods.Reflection
{
    /// <summary>
    /// The registry of the method parameters' converters: every converter class of the program, found by
    /// the types it converts, in a container that also gives a converter the converters it is made of
    /// (a nullable's converter takes the converter of its value).
    /// A converter that has a version (<see cref="IParamConverter{T, TVersion}"/>) is given only to the
    /// parameters that ask for that version; the others get the type's own converter, and a generic one
    /// (for any enum, list, dictionary…) only where the type has no own converter. The converters that
    /// split composite values get their parser from the one <see cref="MethodStringParserFactory"/>.
    /// </summary>
    public class CompositionRoot
    {
        private readonly IContainer container;

        /// <param name="configure">Further registrations, made after the program's converters (they win).</param>
        public CompositionRoot(Action<ContainerBuilder>? configure)
        {
            var builder = new ContainerBuilder();
            // Order matters: Autofac lets the last registration of a service win, so configure
            // runs after the program's converters and can replace them.
            RegisterParamConverters(builder, typeof(CompositionRoot).Assembly);
            builder.RegisterType<MethodStringParserFactory>().SingleInstance();
            configure?.Invoke(builder);
            container = builder.Build();
        }

        public IParamConverter? GetParamConverter(Type type)
        {
            return GetParamConverter(type, null);
        }

        /// <summary>
        /// No fallback between plain and versioned converters. A marker with no converter
        /// registered for it returns null, not the plain converter.
        /// </summary>
        public IParamConverter? GetParamConverter(Type type, Type? versionMarker)
        {
            ArgumentNullException.ThrowIfNull(type);

            Type service = versionMarker == null
                ? typeof(IParamConverter<>).MakeGenericType(type)
                : typeof(IParamConverter<,>).MakeGenericType(type, versionMarker);

            return container.TryResolve(service, out object? converter) ? (IParamConverter)converter : null;
        }

        private static void RegisterParamConverters(ContainerBuilder builder, Assembly assembly)
        {
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly fails to
            // load.
            var converterTypes = assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IParamConverter).IsAssignableFrom(t))
                .ToList();

            // Open generic classes are registered against the open interface, and Autofac closes
            // them on request. Example: IParamConverter<Dictionary<string, int>> resolves to
            // DictionaryParamConverter<string, int>.
            foreach (Type type in converterTypes.Where(t => t.IsGenericTypeDefinition))
            {
                foreach (Type service in GetServices(type))
                {
                    builder.RegisterGeneric(type).As(service.GetGenericTypeDefinition()).SingleInstance();
                }
            }

            // ContainsGenericParameters also excludes classes nested in generic types.
            foreach (Type type in converterTypes.Where(t => !t.ContainsGenericParameters))
            {
                builder.RegisterType(type).As(GetServices(type)).SingleInstance();
            }
        }

        /// <summary>The versioned converter interfaces a class implements, or else its plain ones.</summary>
        private static Type[] GetServices(Type converterType)
        {
            // A class implementing both a versioned and a plain interface is registered only for
            // the versioned one, so unversioned parameters never get it.
            Type[] interfaces = converterType.GetInterfaces().Where(i => i.IsGenericType).ToArray();
            Type[] versioned = interfaces.Where(i => i.GetGenericTypeDefinition() == typeof(IParamConverter<,>)).ToArray();
            return versioned.Length > 0
                ? versioned
                : interfaces.Where(i => i.GetGenericTypeDefinition() == typeof(IParamConverter<>)).ToArray();
        }
    }
}
