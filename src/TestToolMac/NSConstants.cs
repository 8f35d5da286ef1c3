namespace TestToolMac
{
    /// <summary>
    /// Values mirror AppKit's alert button return codes; compare them against an NSAlert's modal
    /// result.
    /// </summary>
    public static class NSConstants
    {
        /// <summary>
        /// First button in an alert 1000
        /// </summary>
        public const int NSAlertFirstButtonReturn = 1000;
        /// <summary>
        /// Second button in an alert 1001
        /// </summary>
        public const int NSAlertSecondButtonReturn = 1001;
        /// <summary>
        /// Third button in an alert 1002
        /// </summary>
        public const int NSAlertThirdButtonReturn = 1002;
    }
} 
