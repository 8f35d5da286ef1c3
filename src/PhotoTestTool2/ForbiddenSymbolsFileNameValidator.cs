/*
 * Checks only the file-name part of each path for forbidden symbols, and a true result here makes
 * the base class reject the whole selection.
 */
using IOLib;

namespace PhotoTestTool2
{
    public class ForbiddenSymbolsFileNameValidator : ForbiddenSymbolsValidatorBase
    {
        protected override bool IsPathValid(string path)
        {
            var fileName = System.IO.Path.GetFileName(path);
            return FilePathUtils.PathContainsForbiddenSymbols(fileName);
        }
    }
}
