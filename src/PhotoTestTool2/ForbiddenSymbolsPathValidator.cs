/*
 * Checks whole paths for forbidden symbols, either as full paths or relative to an optional base
 * path given at construction.
 */
using IOLib;

namespace PhotoTestTool2
{
    public class ForbiddenSymbolsPathValidator : ForbiddenSymbolsValidatorBase
    {
        private readonly string? basePath;

        public ForbiddenSymbolsPathValidator(string? basePath)
        {
            // A blank or whitespace base path becomes null, so IsPathValid falls back to checking
            // the full path.
            if (string.IsNullOrWhiteSpace(basePath))
                basePath = null;

            this.basePath = basePath;
        }

        protected override bool IsPathValid(string path)
        {
            if (basePath is null)
                return FilePathUtils.PathContainsForbiddenSymbols(path);
            else
                return FilePathUtils.PathContainsForbiddenSymbolsRelative(path, basePath);
        }
    }
}
