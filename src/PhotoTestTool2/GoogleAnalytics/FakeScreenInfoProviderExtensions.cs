/*
 * Registers the fixed screen-value provider in an Autofac container builder as the single shared
 * IScreenInfoProvider, and returns the builder for chaining.
 */
using Autofac;

namespace PhotoTestTool2.GoogleAnalytics
{
	public static class FakeScreenInfoProviderExtensions
	{
		public static ContainerBuilder UseFakeScreenInfoProvider(this ContainerBuilder builder)
		{
			builder.RegisterType<FakeScreenInfoProvider>()
				   .As<IScreenInfoProvider>()
				   .SingleInstance();
			return builder;
		}
	}
}
