/*
 * Carries a plug-in's own error text in PluginErrorMessage, alongside the message and numeric code
 * that ExternalException stores as ErrorCode.
 */
using System.Runtime.InteropServices;

namespace PhotoTestTool2.PhotoshopInterop
{
    [Serializable]
    public class PlugInException : ExternalException
    {
        public string PluginErrorMessage { get; }

        public PlugInException(int code, string message, string pluginMessage) : base(message, code)
        {
            PluginErrorMessage = pluginMessage;
        }
    }
}
