/*
 * Sends application telemetry to Application Insights through one static TelemetryClient. The
 * static constructor builds that client with a persistence channel under the app-data folder and a
 * shared context holding the user id, a random session id, OS, hardware and app version. It also
 * hooks unobserved task exceptions and unhandled domain exceptions, and each handler sends an
 * event plus an exception record. Callers use SendScreenView, the SendException overloads or the
 * nested event classes, whose Send methods all pass through Track with a fixed category.
 * FlushAndWait gives queued telemetry a bounded time to go out.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using PhotoTestTool2.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace PhotoTestTool2.GoogleAnalytics
{
	public static class GA
	{
		private static readonly TelemetryClient tracker;
		private static readonly IPlatformInfoProvider platformInfoProvider;

		static GA()
		{
			// FillContext reads from this provider, and its constructor needs
			// PlatformInfoProvider.CustomScreenInfoProvider to be set already, so that assignment
			// must happen before GA is first used.
			platformInfoProvider = new PlatformInfoProvider();

			var telemetryConfiguration = CreateConfiguration();
			// Подписка на глобальные события необработанных исключений
			TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
			AppDomain.CurrentDomain.UnhandledException += CoreApplication_UnhandledErrorDetected;

			// Создаем клиент телеметрии
			tracker = new TelemetryClient(telemetryConfiguration);
			// An exception here, such as the unsupported-platform check, fails the type
			// initializer, and every later use of GA then throws TypeInitializationException.
			FillContext(tracker.Context);
		}

		private static TelemetryConfiguration CreateConfiguration()
		{
			// Folder for persistence channel storage
			var channelFolderPath = Path.Combine(SharedPathLogic.GetMyAppDataSubfolder(), "Telemetry");

			var config = new TelemetryConfiguration()
			{
				ConnectionString = "InstrumentationKey=00000000-0000-0000-0000-000000000000;IngestionEndpoint=https://westeurope-5.in.applicationinsights.azure.com/;LiveEndpoint=https://westeurope.livediagnostics.monitor.azure.com/;ApplicationId=00000000-0000-0000-0000-000000000000",
				TelemetryChannel = new ApplicationInsights.WindowsServer.PersistenceChannel.PersistenceChannel(channelFolderPath, 1)
				{
					// Enable telemetry transmission in developer mode while a debugger is attached.
					DeveloperMode = System.Diagnostics.Debugger.IsAttached
				}
			};
			return config;
		}

		private static void FillContext(TelemetryContext ctx)
		{
			// Общие для всей телеметрии данные: идентификаторы, информация об ОС и т.д.
			ctx.User.Id = platformInfoProvider.AnonymousClientId;
			// A new session id is made on each process start, while the user id is kept across
			// runs through the settings.
			ctx.Session.Id = Guid.NewGuid().ToString();
			ctx.Device.OperatingSystem = Environment.OSVersion.ToString();

			ctx.GlobalProperties.Add("ProcessorCount", Environment.ProcessorCount.ToString());
			ctx.GlobalProperties.Add("ProcessArchitecture", RuntimeInformation.ProcessArchitecture.ToString());
			ctx.GlobalProperties.Add("ClrVersion", Environment.Version.ToString());

			// This check runs after the first properties are added, and on any other OS the
			// exception aborts the static constructor.
			if (!OperatingSystem.IsWindows() && !OperatingSystem.IsMacOS() && !OperatingSystem.IsLinux())
			{
				throw new Exception("GA: Unsupported platform");
			}

			ctx.GlobalProperties.Add("Language", platformInfoProvider.UserLanguage);
			ctx.GlobalProperties.Add("ScreenResolution", platformInfoProvider.ScreenResolution.ToString() );
			ctx.GlobalProperties.Add("ScreenColorDepth", platformInfoProvider.ScreenColors.ToString() );
			ctx.GlobalProperties.Add("MonitorCount", platformInfoProvider.MonitorCount.ToString() );

			Version? appVersion = Assembly.GetEntryAssembly()?.GetName().Version;
			ctx.Component.Version = appVersion?.ToString();
			// When the entry assembly has no version, Component.Version stays null but the user
			// agent still gets "rv:0.0".
			appVersion ??= new Version(0, 0);
			ctx.User.UserAgent = BuildUserAgent(appVersion);
		}

		private static string BuildUserAgent(Version appVersion)
		{
			var os = Environment.OSVersion;

			var userAgent = new System.Text.StringBuilder();
			userAgent.Append("TestTool2 (");

			if (OperatingSystem.IsWindows())
			{
				// For example, a 64-bit Windows reporting 10.0 with app version 2.3 gives
				// "TestTool2 (Windows NT 10.0; Win64; x64; rv:2.3) WhoCares".
				userAgent.Append($"Windows NT {os.Version.Major}.{os.Version.Minor}");

				// Проверьте, является ли система 64-битной (x64)
				if (Environment.Is64BitOperatingSystem)
					userAgent.Append($"; Win64; x64");
			}
			else if (OperatingSystem.IsMacOS())
			{
				// X64 — архитектура Intel, Arm64 — Apple (M1/M2 и выше)
				string archarcitecture = RuntimeInformation.OSArchitecture.ToString();

				userAgent.Append($"Macintosh; {archarcitecture} Mac OS X {os.Version.Major}.{os.Version.Minor}");
			}

			// On Linux neither branch adds anything, which gives "TestTool2 (; rv:2.3) WhoCares".
			userAgent.Append($"; rv:{appVersion.Major}.{appVersion.Minor}");
			userAgent.Append(") WhoCares");

			return userAgent.ToString();
		}


		public static string ClientId => tracker.Context.User.Id;

		public static void SendScreenView(string screenName)
		{
			tracker.TrackPageView(screenName);
		}

		/// <summary>
		/// Only the message and severity are sent here, while the other overloads add a
		/// "stacktrace" property, and the Exception overload also adds the full ToString text.
		/// </summary>
		public static void SendException(string description, bool isFatal)
		{
			var ex = new ExceptionTelemetry()
			{
				Message = description,
				SeverityLevel = isFatal ? SeverityLevel.Critical : SeverityLevel.Error,
				ProactiveSamplingDecision = SamplingDecision.None,
			};
			tracker.TrackException(ex);
		}

		public static void SendException(string description, string stackTrace, bool isFatal)
		{
			var ex = new ExceptionTelemetry()
			{
				Message = description,
				SeverityLevel = isFatal ? SeverityLevel.Critical : SeverityLevel.Error,
				ProactiveSamplingDecision = SamplingDecision.None,
				Properties =
				{
					{ "stacktrace", stackTrace }
				}
			};
			tracker.TrackException(ex);
		}

		public static void SendException(Exception ex, bool isFatal)
		{
			var exceptionTelemetry = new ExceptionTelemetry(ex)
			{
				SeverityLevel = isFatal ? SeverityLevel.Critical : SeverityLevel.Error,
				ProactiveSamplingDecision = SamplingDecision.None,
				Properties =
				{
					{ "stacktrace", ex.StackTrace },
					{ "full", ex.ToString() },
				}
			};

			tracker.TrackException(exceptionTelemetry);
		}

		private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
		{
			// Task exceptions arrive wrapped in an AggregateException, so the first inner
			// exception is reported when there is one, while "full" keeps the text of the whole
			// aggregate.
			var ex = e.Exception.InnerException ?? e.Exception;

			tracker.TrackEvent("unobserved task exception", new Dictionary<string, string>
			{
				["Message"] = ex.Message,
				["stacktrace"] = ex.StackTrace ?? string.Empty,
				["full"] = e.Exception.ToString(),
			});
			// This is reported as non-fatal, unlike the unhandled-exception handler below.
			SendException(ex, false);
		}

		private static void CoreApplication_UnhandledErrorDetected(object sender, UnhandledExceptionEventArgs e)
		{
			var ex = (Exception)e.ExceptionObject;
			tracker.TrackEvent("unhandled exception", new Dictionary<string, string>
			{
				["Message"] = ex.Message,
				["stacktrace"] = ex.StackTrace ?? string.Empty,
				["full"] = e.ExceptionObject.ToString() ?? string.Empty
			});

			SendException(ex, true);

			// Waits up to 2 seconds so the fatal report can be handed to the channel before the
			// process goes down.
			FlushAndWait(2000);
			throw ex;
		}

		/// <summary>
		/// Гарантия отправки событий в GA перед принудительным закрытием приложения
		/// </summary>
		/// <param name="milliseconds"></param>
		public static void FlushAndWait(int milliseconds = 3000)
		{
			// The token cancels the flush after the same interval the caller waits, so this call
			// blocks for at most about that many milliseconds.
			using var cts = new CancellationTokenSource();
			Task task = FlushAsync(cts.Token);
			cts.CancelAfter(milliseconds);
			task.Wait(milliseconds);
		}

		public static async Task FlushAsync(CancellationToken token = default)
		{
			await tracker.FlushAsync(token);
		}

		private static Dictionary<string, string> BuildProps(string category, string? label = null, string? tag = null)
		{
			var properties = new Dictionary<string, string>
			{
				{ "category", category }
			};
			// A blank or whitespace label or tag is left out, so ("program", "start", "", "x")
			// gives category "program" and tag "x" only.
			if (!string.IsNullOrWhiteSpace(label))
				properties.Add("label", label);
			if (!string.IsNullOrWhiteSpace(tag))
				properties.Add("tag", tag);

			return properties;
		}
		private static void Track(string category, string action, string? label = null, string? tag = null)
		{
			var properties = BuildProps(category, label, tag);

			// The action becomes the event name, and category, label and tag go with it as custom
			// properties.
			tracker.TrackEvent(action, properties);
		}

		/// <summary>
		/// Each nested class only fixes the category, so ProgramEvent.Send("start") records event
		/// "start" with category "program".
		/// </summary>
		public static class ProgramEvent
		{
			private const string category = "program";
			public static void Send(string action, string? label = null, string? tag = null)
			{
				Track(category, action, label, tag);
			}
		}

		public static class ScreenEvent
		{
			private const string category = "screens";
			public static void Send(string action, string? label = null, string? tag = null)
			{
				Track(category, action, label, tag);
			}
		}

		public static class FilterEditorEvent
		{
			private const string category = "CollectionEditor";
			public static void Send(string action, string? label = null, string? tag = null)
			{
				Track(category, action, label, tag);
			}
		}

		public static class StartupEvent
		{
			private const string category = "startup";
			public static void Send(string action, string? label = null, string? tag = null)
			{
				Track(category, action, label, tag);
			}
		}

		public static class ProcessingEvent
		{
			private const string category = "processing";
			public static void Send(string action, string? label = null, string? tag = null)
			{
				Track(category, action, label, tag);
			}
		}

		public static class ParseEvent
		{
			private const string category = "parse";
			public static void Send(string action, string? label = null, string? tag = null)
			{
				Track(category, action, label, tag);
			}
		}



		public static class FeatureEvent
		{
			private const string category = "feature";
			public static void Send(string action, string? label = null, string? tag = null)
			{
				Track(category, action, label, tag);
			}
		}
	}
}
