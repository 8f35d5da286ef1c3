namespace PhotoTestTool2.Project;

/// <summary>
/// In the format overloads, an unescaped brace or a placeholder index beyond the supplied arguments
/// makes string.Format throw FormatException here.
/// </summary>
[Serializable]
public class ProjectOpenException : Exception
{
    /// <summary>
    ///   Creates exception.
    /// </summary>
    public ProjectOpenException(string message)
        : base(message)
    {
    }

    /// <summary>
    ///   Creates exception.
    /// </summary>
    public ProjectOpenException(string message, Exception cause)
        : base(message, cause)
    {
    }

    /// <summary>
    ///   Creates exception, using string.Format().
    /// </summary>
    public ProjectOpenException(string format, params object?[] args)
        : base(string.Format(format, args))
    {
    }

    /// <summary>
    ///   Creates exception with internal exception, using string.Format().
    /// </summary>
    public ProjectOpenException(string format, Exception cause, params object?[] args)
        : base(string.Format(format, args), cause)
    {
    }
}
