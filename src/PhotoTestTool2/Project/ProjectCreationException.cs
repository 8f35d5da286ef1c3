namespace PhotoTestTool2.Project;

/// <summary>
/// The format overloads run the message through string.Format, so a literal brace must be doubled,
/// or construction throws FormatException.
/// </summary>
[Serializable]
public class ProjectCreationException : Exception
{
    /// <summary>
    ///   Creates exception.
    /// </summary>
    public ProjectCreationException(string message)
        : base(message)
    {
    }

    /// <summary>
    ///   Creates exception.
    /// </summary>
    public ProjectCreationException(string message, Exception cause)
        : base(message, cause)
    {
    }

    /// <summary>
    ///   Creates exception, using string.Format().
    /// </summary>
    public ProjectCreationException(string format, params object?[] args)
        : base(string.Format(format, args))
    {
    }

    /// <summary>
    ///   Creates exception with internal exception, using string.Format().
    /// </summary>
    public ProjectCreationException(string format, Exception cause, params object?[] args)
        : base(string.Format(format, args), cause)
    {
    }
}
