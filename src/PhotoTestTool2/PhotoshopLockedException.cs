/*
 * Exception type that carries only a message.
 */
using System;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2;

[Serializable]
public class PhotoshopLockedException : Exception
{
    public PhotoshopLockedException(string msg) : base(msg)
    {
    }
}
