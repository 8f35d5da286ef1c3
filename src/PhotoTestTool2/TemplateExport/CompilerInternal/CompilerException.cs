/*
 * Exception type for errors raised while compiling a template export; it derives from
 * PsExportException, so handlers for that type catch it as well.
 */
using System;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    [Serializable]
    public class CompilerException : PsExportException
    {
        public CompilerException(string message) : base(message)
        {
        }

        public CompilerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
