/*
 * Starts the Mac app: makes sure the user config folders exist, builds the Autofac container with
 * Photoshop interop, core and Mac services, checks and upgrades settings, and registers a Color
 * converter. It then hands control to the Cocoa run loop. Any exception on the way is shown in a
 * modal alert and rethrown.
 */
using PhotoshopInterop;
using PhotoTestTool2;
using PhotoTestTool2.CustomUI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Autofac;
using AppKit;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.GoogleAnalytics;
using SkiaSharp;
using Svg.Skia;

namespace TestToolMac
{
	static class MainClass
	{
		static void Main(string[] args)
		{
			try
			{
				FixMacSettings();

				// Set up Autofac 
				ContainerBuilder builder = new ContainerBuilder();
				builder.UsePhotoshopInterop();
				var container = builder
					.UseCore()
					.UseMacSpecificServices()
					.Build();

				// Check settings location and issue warning
				Startup.CheckSettings();

				// Upgrade settings from previous version
				Startup.UpgradeSettings();

				// Add type converter for Color
				TypeDescriptor.AddAttributes(typeof(Color), new TypeConverterAttribute(typeof(PttColorConverter)));

				// Start and run main app
				NSApplication.Init();
				NSApplication.Main(args);
			}
			catch (Exception e)
			{
				// Report error
				string errorMessage = $"Unhandled error:\n{e.Message}\n{e.StackTrace}\n";
				if (e.InnerException != null)
				{
					errorMessage += e.InnerException.Message;
				}

				using (var alert = new NSAlert())
				{
					alert.InformativeText = errorMessage;
					alert.RunModal();
					// Rethrow after the user dismisses the alert so the process still ends with
					// the original exception.
					throw;
				}
			}
		}

		private static void FixMacSettings()
		{
			var homePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

			// Both paths sit under the home folder; CreateDirectory does nothing if a folder
			// already exists, so repeat launches change nothing.
			foreach (var path in new[] { ".config/", ".local/share/" }.Select(x => Path.Combine(homePath, x)).ToArray())
			{
				Directory.CreateDirectory(path);
			}
		}
	}
}
