/*
 * COMException that wraps another COMException, keeping its message and HResult and storing it as
 * the inner exception.
 */
using System;

// ReSharper disable once CheckNamespace
namespace PhotoTestTool2;

[Serializable]
public class PhotoshopCustomInteropException : System.Runtime.InteropServices.COMException
{
    public PhotoshopCustomInteropException(System.Runtime.InteropServices.COMException cause) : base(cause.Message,
        cause)
    {
        HResult = cause.HResult;
    }
}
