/*
 * Lists the areas a diagnostic log entry can belong to; Processing is 0 and the default.
 */
namespace PhotoTestTool2.Logging;

public enum DiagnosticArea
{
    Processing,
    Documents,
    ZipExport,
    UI,
    Lifecycle,
}
