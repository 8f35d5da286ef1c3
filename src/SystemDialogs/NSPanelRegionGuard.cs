/*
 * A process-wide event, signaled while free, marks whether a panel region is active. Constructing
 * a guard claims it, disposing releases it, and Wait blocks callers until it is released.
 */
namespace SystemDialogs;

using System.Threading;

using System;
class NSPanelRegionGuard : IDisposable
{
    static readonly ManualResetEvent evnt = new ManualResetEvent(initialState: true);
    public NSPanelRegionGuard()
    {
        EnterNSPanelCode();
    }

    internal static void Wait()
    {
        evnt.WaitOne();
    }

    public void Dispose()
    {
        ExitNSPanelCode();
    }

    void EnterNSPanelCode()
    {
        // do not allow wait more tnen 0
        if (!evnt.WaitOne(0))
        {
            throw new InvalidOperationException("more then one panel not allowed, see PTT-2283");
        }

        evnt.Reset();
    }

    void ExitNSPanelCode()
    {
        evnt.Set();
    }
}
