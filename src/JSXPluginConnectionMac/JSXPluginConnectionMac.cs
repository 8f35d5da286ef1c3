using System;
using System.Runtime.InteropServices;

using AppKit;
using Foundation;
using ObjCRuntime;
using ScriptingBridge;
using PhotoshopScriptingBridgeBindings;
using PSWrapper;

namespace JSXPluginConnectionMac
{
	/// <summary>
	/// Registers this type under the Objective-C name PhotoshopApplication so the ScriptingBridge
	/// runtime can hand back instances of it; the NativeHandle constructor lets the runtime wrap an
	/// existing native object.
	/// </summary>
	[Register ("PhotoshopApplication")]
	public class PhotoshopApplication : SBApplication, IPhotoshopApplication
	{
		public PhotoshopApplication (NativeHandle handle) : base (handle)
		{
		}
	}


	public partial class JSXPluginConnectionMac : IJSXPluginCommandExecuter
	{

		private const int kSBMacErrorApplicationNotFound = -2147023174;
		private const int kSBMacErrorSBReturnedNull = 6;
		private const int kSBMacErrorOtherError = 8192;
		public const int kSBMacErrorBadResultFormat = 16001;
		public const int kSBMacWrapperJSRuntimeError = 16002;

		public const int RPC_E_SERVERCALL_RETRYLATER = -2147417846;
		public const int RPC_E_DISCONNECTED = -2147417848;

		private static readonly char[] DylibResSplitChars = ['\n'];
		/// <summary>
		/// Created lazily by ExecuteJSX, reused across calls, and set back to null whenever an
		/// unexpected exception occurs, so the next call builds a fresh connection.
		/// </summary>
		private PhotoshopApplication? sbApp;

		/// <summary>
		/// Saves the application's current timeout on construction and writes it back on Dispose;
		/// the two-argument constructor saves first and only then applies the new value, so a using
		/// block restores the earlier timeout.
		/// </summary>
		class TimeoutKeeper : IDisposable
		{
			private readonly nint timeout;
			private readonly SBApplication app;

			public TimeoutKeeper(SBApplication application)
			{
				app = application;
				timeout = app.Timeout;
			}

			public TimeoutKeeper(SBApplication application, nint newTimeout): this(application)
			{
				application.Timeout = newTimeout;
			}

			public void Dispose ()
			{
				app.Timeout = timeout;
			}
		}

		/// <summary>
		/// Doubled braces are escaped braces for string.Format. Placeholder {0} receives the
		/// command integer, {1} is placed between single quotes as a script string literal, and {2}
		/// is the code reported when the script itself throws. The script returns the code and
		/// message joined by a newline, which SendCommand splits apart.
		/// </summary>
		private const string pluginExecuteCodeFmt= """
			;(function(){{
			try{{
			var a=app,
			i='charIDToTypeID',
			e=a.stringIDToTypeID('d00bb1d3-be55-4de7-b1e9-c64fb14d0404'),
			d=new ActionDescriptor(),
			k=a[i]('VmRM'),c,m;
			d.putInteger(a[i]('VmCM'),{0});
			d.putString(a[i]('VmCD'),'{1}');
			d=a.executeAction(e,d,DialogModes.NO);
			m=d.hasKey(k)?d.getString(k):'';
			c=d.getInteger(a[i]('VmEC'));
			}}catch(e){{
			c={2};m=e.message;
			}}
			return String(c)+'\n'+m;
			}})();
			""";

		// :::::: Constants :::::::
		private static readonly nint errAETimeout = -1712;
		private static readonly nint errAEEventNotPermitted = -1743;
		private static readonly nint connectionInvalid = -609;
		private static readonly nint kAEDefaultTimeout = -1;
		private static readonly nint kNoTimeOut = -2;

		/// <summary>
		/// NSApplication.Init must run before AppKit is used; an InvalidOperationException is
		/// ignored because it is thrown when initialization already happened.
		/// </summary>
		static JSXPluginConnectionMac()
		{
			try
			{
				NSApplication.Init();
			}
			catch (InvalidOperationException)
			{
				// Handle the case where the application is already initialized
			}
		}

		/// <summary>
		/// Invariant culture keeps the integers free of culture-specific formatting inside the
		/// generated script.
		/// </summary>
		private static string CreateCodeStringToSendCommand(int command, string code)
		{
			return string.Format(
				System.Globalization.CultureInfo.InvariantCulture,
				pluginExecuteCodeFmt, command, code, kSBMacWrapperJSRuntimeError);
		}

		/// <summary>
		/// Returns true for any non-empty code, and false only for null or empty.
		/// </summary>
		public bool IsBase64EncodingRequired(string jsxCode)
		{
			return !string.IsNullOrEmpty(jsxCode);
		}

		public JSXPluginCommandResult SendCommand(int command, string code)
		{
			string codeString = CreateCodeStringToSendCommand(command, code);

			// Splitting into at most two parts keeps any newlines inside the message; for example
			// "0\nok\nmore" gives "0" and "ok\nmore", and "-5" alone gives just "-5" with an empty
			// message.
			string[] dialogResult = ExecuteJSX(codeString).Split(DylibResSplitChars, 2);
			if (dialogResult == null || dialogResult.Length == 0)
			{
				throw new Photoshop.PhotoshopInterop.PhotoshopInteropException(
					"Expected a new line character that separates error code and message",
					kSBMacErrorBadResultFormat);
			}

			int result;
			if (!int.TryParse(dialogResult[0], out result))
			{
				throw new Photoshop.PhotoshopInterop.PhotoshopInteropException(
					"First line is expected to contain a 32 bit integer error code",
					kSBMacErrorBadResultFormat);
			}

			string message = string.Empty;
			if (dialogResult.Length > 1)
				message = dialogResult[1];

			return new JSXPluginCommandResult(result, message);
		}


		#region ::: Photoshop App Execution :::

		/// <summary>
		/// Validates the script, creates the connection if needed, and launches Photoshop if it is
		/// not running. It then pings with a short timeout and runs the script with no timeout,
		/// restoring the old timeout afterwards.
		/// </summary>
		private string ExecuteJSX(string jsx)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(jsx))
				{
					throw new Photoshop.PhotoshopInterop.PhotoshopInteropException(
						"[Client side error] Code string is null");
				}

				if (sbApp == null)
				{
					sbApp = CreateSbApplication();
				}

				if (!sbApp.IsRunning)
					ActivatePhotoshop();

				if (!Ping(out var error))
				{
					ThrowOnSbError(error);
				}

				using (var timeoutKeeper = new TimeoutKeeper(sbApp, kNoTimeOut))
				{
					// Very slow if command requires user feedback
					string? result = DoJavaScript(jsx, out error);
					if (result == null)
					{
						ThrowOnSbError(error);
					}

					// Reaching here implies a non-null result, because ThrowOnSbError always
					// throws.
					return result;
				}
			}
			catch (Exception ex) when (ex is not Photoshop.PhotoshopInterop.PhotoshopInteropException)
			{
				// A PhotoshopInteropException passes through and keeps the cached connection. Any
				// other exception, such as the COMException from CreateSbApplication, clears it
				// and is wrapped with kSBMacErrorOtherError.
				sbApp = null;
				throw new Photoshop.PhotoshopInterop.PhotoshopInteropException(
					$"{ex.GetType().Name}: {ex.Message}", 
					kSBMacErrorOtherError,
					ex);
			}
		}

		/// <summary>
		/// Translates the AppleEvent error into a message and number and always throws. A timeout
		/// maps to RPC_E_SERVERCALL_RETRYLATER, an invalid connection to RPC_E_DISCONNECTED, a
		/// permission error keeps its own code, and anything else becomes
		/// kSBMacErrorSBReturnedNull.
		/// </summary>
		private static void ThrowOnSbError(NSError? nsError)
		{
			string errorMessage = "<unset>";
			int errorMessageNumber = int.MinValue;
			if (nsError != null)
			{
				if (nsError.Code == errAETimeout)
				{
					errorMessage = "Photoshop is busy or not available (doJavascript AppleEvent timed out): " + nsError.Description;
					errorMessageNumber = RPC_E_SERVERCALL_RETRYLATER;
				}
				else if (nsError.Code == errAEEventNotPermitted)
				{
					errorMessage = $"No permission to automate Photoshop {nameof(errAEEventNotPermitted)} {errAEEventNotPermitted}, {nsError.Description}";
					errorMessageNumber = (int)nsError.Code;
				}
				else if (nsError.Code == connectionInvalid)
				{
					errorMessage = "Photoshop is closed (doJavascript connectionInvalid): " + nsError.Description;
					errorMessageNumber = RPC_E_DISCONNECTED;
				}
				else
				{
					errorMessage = nsError.Description;
					errorMessageNumber = kSBMacErrorSBReturnedNull;
				}
			}
			else
			{
				errorMessage = "doJavascript returned nil but lastError is not set";
				errorMessageNumber = kSBMacErrorSBReturnedNull;
			}

			throw new Photoshop.PhotoshopInterop.PhotoshopInteropException(errorMessage, errorMessageNumber);
		}

		/// <summary>
		/// A null or empty reply is treated as a failure and paired with LastError. A non-empty
		/// reply returns with error set to null.
		/// </summary>
		private string? DoJavaScript(string nsJSX, out NSError? error)
		{
			var result = sbApp.DoJavascript(nsJSX, null, psE940.Never);
			if (string.IsNullOrEmpty(result))
			{
				error = sbApp.LastError;
				return result;
			}

			error = null;
			return result;
		}

		/// <summary>
		/// Evaluates "42;" under a 500 timeout and succeeds only if the reply is exactly "42".
		/// </summary>
		private bool Ping(out NSError? error)
		{
			using (new TimeoutKeeper(sbApp, 500))
			{
				return DoJavaScript("42;", out error) == "42";
			}
		}

		private void ActivatePhotoshop()
		{
			// Activate launches Photoshop.
			// Photoshop may not respond to the AppleEvent because it just launched and is not ready.
			sbApp.Activate();
			// A timeout on the first probe prompts a second Activate call; other failures are left
			// for the Ping that follows in ExecuteJSX.
			if (string.IsNullOrEmpty(DoJavaScript("42;", out var error)))
			{
				if (error != null && error.Code == errAETimeout)
				{
					sbApp.Activate();
				}
			}
		}

		#endregion
		#region ::: Utility methods :::

		private PhotoshopApplication CreateSbApplication()
		{
			// Looks the application up by bundle identifier; a null result means it could not be
			// found.
			PhotoshopApplication? app = SBApplication.GetApplication<PhotoshopApplication>("com.adobe.photoshop");
			if (app == null)
				throw new COMException("Could not find an application or scripting bridge interface with bundle id com.adobe.photoshop.");

			return app;
		}

		#endregion
	}
}
