#pragma warning disable CA1416 // Validate platform compatibility
#pragma warning disable IDE0079

using System.Diagnostics;

namespace SysLib;

public static class SystemUtils
{
	public static void OpenHyperlink(string url) => OpenFile(url);

	public static void OpenFile(string url)
	{
		ArgumentException.ThrowIfNullOrWhiteSpace(url);

		// Passing the target to the OS shell is equivalent to
		// double-clicking it in Explorer: the associated program
		// launches. UseShellExecute is required for this.
		var startInfo = new ProcessStartInfo
		{
			FileName = url,
			UseShellExecute = true
		};

		// Process.Start can return null when no new process is started; using tolerates null and
		// only releases the handle.
		using var _ = Process.Start(startInfo);
	}
}
