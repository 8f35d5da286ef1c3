/*
 * COMException that wraps any exception's message and inner exception under a fixed HResult that
 * callers can test.
 */
using System;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2;

[Serializable]
public class PhotoshopRetryLaterException : System.Runtime.InteropServices.COMException
{
    public PhotoshopRetryLaterException(Exception cause) : base(cause.Message, cause)
    {
        HResult = -2147417846; // RPC_E_SERVERCALL_RETRYLATER
    }
}
