using System;
using System.IO;

namespace PhotoTestTool2
{
    /// <summary>
    /// Paths the program shares between its parts (telemetry, the local worker's in/out folders).
    /// </summary>
    public static class SharedPathLogic
    {
        private const string MyAppDataFolderName = "TestTool2";

        /// <summary>
        /// The program's own folder in the user's local application data (macOS: ~/Library/Application
        /// Support, Windows: %LOCALAPPDATA%, Linux: ~/.local/share). Callers create what they need in it.
        /// </summary>
        public static string GetMyAppDataSubfolder()
        {
            // With DoNotVerify, the path is returned even if the folder does not exist yet, so
            // callers must create it before use.
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.DoNotVerify);
            return Path.Combine(appData, MyAppDataFolderName);
        }
    }
}
