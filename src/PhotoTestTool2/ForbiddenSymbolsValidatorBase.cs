/*
 * Shared base for forbidden-symbol validators: subclasses judge each path, and
 * PathContainsForbiddenSymbols fails the whole set when any one path is flagged, returning false
 * with the shared error text.
 */
using System.Linq;

namespace PhotoTestTool2
{
    public abstract class ForbiddenSymbolsValidatorBase
    {
        /// <summary>
        /// Built once from a resource format string and the list of forbidden symbols, so every
        /// validator reports the same message.
        /// </summary>
        public static readonly string ErrorMessage = string.Format(Properties.StringResources.PathContainsForbiddenSymbols,
            IOLib.FilePathUtils.ForbiddenSymbolsStr);

        protected abstract bool IsPathValid(string path);

        public bool PathContainsForbiddenSymbols(SystemDialogs.SelectFileOptionsBase options, string[] paths, out string? errorMessage)
        {
            errorMessage = null;

            // A true result from IsPathValid means the path was flagged; Any stops at the first
            // flagged path, and an empty array passes.
            if (paths.Any(x => IsPathValid(x)))
            {
                errorMessage = ErrorMessage;
                return false;
            }
            return true;
        }

    }
}
