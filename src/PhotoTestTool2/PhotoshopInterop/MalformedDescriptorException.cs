namespace PhotoTestTool2.PhotoshopInterop
{
    [Serializable]
    public class MalformedDescriptorException : Exception
    {
        // ReSharper disable once MemberCanBeProtected.Global Use in potential catch
        public MalformedDescriptorException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as the inner exception so its stack trace is preserved.
        /// </summary>
        public MalformedDescriptorException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
