/*
 * Pairs a success flag with a need-reparse flag; Deconstruct lets callers unpack both as var (ok,
 * reparse) = result.
 */
namespace PhotoTestTool2.Core;

public class SplitJoinResult
{
    public bool Success { get; set; }

    public bool NeedReparse { get; set; }

    public SplitJoinResult(bool success, bool needReparse)
    {
        Success = success;
        NeedReparse = needReparse;
    }

    public void Deconstruct(out bool success, out bool needReparse)
    {
        success = Success;
        needReparse = NeedReparse;
    }
}
