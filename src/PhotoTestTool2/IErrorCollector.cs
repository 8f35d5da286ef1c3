/*
 * Declares a sink that receives error messages one at a time and can be reset.
 */
namespace PhotoTestTool2
{
    public interface IErrorCollector
    {
        void ReportError(string message);
        void Reset();
    }
}
