// Stand-in for Xamarin.Mac's ObjCRuntime.Runtime: the hook for Objective-C exceptions that cross into
// managed code. There is no Objective-C code here, so no such exception arises and the event never fires.
using AppKit;

namespace ObjCRuntime;

public enum MarshalObjectiveCExceptionMode { Default, UnwindManagedCode, ThrowManagedException, Abort, Disable }

public class MarshalObjectiveCExceptionEventArgs : EventArgs
{
    public MarshalObjectiveCExceptionEventArgs(NSException exception, MarshalObjectiveCExceptionMode mode)
    {
        Exception = exception;
        ExceptionMode = mode;
    }

    public NSException Exception { get; }
    public MarshalObjectiveCExceptionMode ExceptionMode { get; set; }
}

public delegate void MarshalObjectiveCExceptionHandler(object sender, MarshalObjectiveCExceptionEventArgs args);

public static class Runtime
{
    public static event MarshalObjectiveCExceptionHandler? MarshalObjectiveCException;
}
