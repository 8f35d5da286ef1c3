/*
 * Outcome of one processing run: success, result path, error message and duration.
 */
namespace PhotoTestTool2.Processing;

public class ProcessingResult
{
    public string? ErrorMessage;
    public string? ResultPath;
    public bool Success;
    public TimeSpan? Duration;
}
