/*
 * Holds one available update's version, optional notes and download address.
 */
namespace PhotoTestTool2.UpdateChecker
{
    public class UpdateInfo
    {
        public Version Version { get; set; }
        public string? WhatsNew { get; set; }
        public string Url { get; set; }
    }
}
