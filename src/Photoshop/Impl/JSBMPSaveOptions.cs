/*
 * Holds bitmap save settings as an engine object, with each property read from or assigned to that
 * object on every access. Booleans go through MakeArgument before assignment, while the depth and
 * operating system settings are exchanged with the engine as strings and mapped to and from their
 * enums by InteropUtils.
 */
using System;
using System.ComponentModel;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
    public class JSBMPSaveOptions : JSObjectWithApp, BMPSaveOptions, _BMPSaveOptions
    {
        internal JSBMPSaveOptions(JSApplication app, string refId) : base(app, refId)
        {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void let_ObjectValue(BMPSaveOptions param)
        {
            throw new NotImplementedException();
        }
        public bool AlphaChannels { get => ExecuteGetBoolProperty("alphaChannels"); set => ExecuteAssignProperty("alphaChannels", InteropUtils.MakeArgument(value)); }
        public PsBMPDepthType Depth {
            // The engine reports the depth as a string, which is mapped back to PsBMPDepthType.
            get => InteropUtils.EnumFromString<PsBMPDepthType>(ExecuteGetStringProperty("depth"));
            set {
                var var = InteropUtils.StringFromEnum(value);
                ExecuteAssignProperty("depth", var);
            }
        }
        public bool FlipRowOrder { get => ExecuteGetBoolProperty("flipRowOrder"); set => ExecuteAssignProperty("flipRowOrder", InteropUtils.MakeArgument(value)); }
        public BMPSaveOptions ObjectValue {
            set => throw new NotImplementedException();
        }

        public PsOperatingSystem OSType {
            // The engine property is named "osType", which differs in case from the C# property
            // name.
            get => InteropUtils.EnumFromString<PsOperatingSystem>(ExecuteGetStringProperty("osType"));
            set {
                var v = InteropUtils.StringFromEnum(value);
                ExecuteAssignProperty("osType", v);
            }
        }
        public bool RLECompression { get => ExecuteGetBoolProperty("rleCompression"); set => ExecuteAssignProperty("rleCompression", InteropUtils.MakeArgument(value)); }
    }
}
