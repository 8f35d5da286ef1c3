/*
 * Reports whether a template was prepared, with any error message.
 */
namespace PhotoTestTool2.Processing;

public class PreparationResult
{
    public string? ErrorMessage;
    public bool Success;
}
