/*
 * COMException that pairs the resource busy message with the caller's HResult and keeps the cause
 * as inner exception.
 */
using System;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2;

[Serializable]

public class PhotoshopUnavailableException : System.Runtime.InteropServices.COMException
{
    public PhotoshopUnavailableException(int hResult, Exception cause) : base(message: StringResources.ExPhotoshopBusy, inner: cause) {
        base.HResult = hResult;
    }
}
