/*
 * Defines the exceptions thrown when exporting a Photoshop document into a template fails, all
 * deriving from PsExportException so callers can catch them together. The base class either takes
 * a ready message or builds one with string.Format from a format string and arguments, optionally
 * wrapping an inner cause. The derived types repeat those four constructors to tag the kind of
 * failure, except the contour exception, which supplies its own format string.
 */
using System;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.TemplateExport;

[Serializable]
public class PsExportException : Exception {
    public PsExportException(string message) : base(message) {
    }

    public PsExportException(string message, Exception cause) : base(message, cause) {
    }
    
    /// <summary>
    /// A call with only one string picks the plain-message constructor instead, so braces in such a
    /// message never reach string.Format. A second argument that is an Exception binds to the cause
    /// overload, not to args.
    /// </summary>
    public PsExportException(string format, params object[] args) : base(string.Format(format, args)) {
    }

    public PsExportException(string format, Exception cause, params object[] args) : base(string.Format(format, args), cause) {
    }
}

[Serializable]
public class PsContourExportException : PsExportException {
    /// <summary>
    /// The resource format receives the given message as {0} and the resource string for the
    /// distortion menu item as {1}.
    /// </summary>
    public PsContourExportException(string message) : base(StringResources.ParserExWrongContourFmt1, message, StringResources.MainFormMenuItemEnableDistortion4AL) { }
    
    /// <summary>
    /// The doubled braces leave a literal {2} in the format, which string.Format fills with the
    /// cause's stack trace; {0} and {1} get the cause's message and the menu item text, as in the
    /// other constructor.
    /// </summary>
    public PsContourExportException(Exception cause)
        : base($"{StringResources.ParserExWrongContourFmt1}\nStack Trace:\n{{2}}", cause, cause.Message, StringResources.MainFormMenuItemEnableDistortion4AL, cause.StackTrace) { }
}

[Serializable]
public class PsExportWrongFaceProportionsException : PsExportException {
    public PsExportWrongFaceProportionsException(string message) : base(message) {}
    public PsExportWrongFaceProportionsException(string message, Exception cause) : base(message, cause) {}
    public PsExportWrongFaceProportionsException(string format, params object[] args) : base(format, args) {}
    public PsExportWrongFaceProportionsException(string format, Exception cause, params object[] args) : base(format, cause, args) {}
}

[Serializable]
public class PsExportWrongResolutionException : PsExportException {
    public PsExportWrongResolutionException(string message) : base(message) { }

    public PsExportWrongResolutionException(string message, Exception cause) : base(message, cause) { }
    
    public PsExportWrongResolutionException(string format, params object[] args) : base(format, args) { }

    public PsExportWrongResolutionException(string format, Exception cause, params object[] args) : base(format, cause, args) { }
}

[Serializable]
public class PsExportWrongLayerTypeException : PsExportException {
    public PsExportWrongLayerTypeException(string message) : base(message) { }

    public PsExportWrongLayerTypeException(string message, Exception cause) : base(message, cause) { }
    
    public PsExportWrongLayerTypeException(string format, params object[] args) : base(format, args) { }

    public PsExportWrongLayerTypeException(string format, Exception cause, params object[] args) : base(format, cause, args) { }
}

[Serializable]
public class PsExportWrongDocumentModeException : PsExportException {
    public PsExportWrongDocumentModeException(string message) : base(message) { }

    public PsExportWrongDocumentModeException(string message, Exception cause) : base(message, cause) { }
    
    public PsExportWrongDocumentModeException(string format, params object[] args) : base(format, args) { }

    public PsExportWrongDocumentModeException(string format, Exception cause, params object[] args) : base(format, cause, args) { }
}

[Serializable]
public class PsExportUnsuportedSmartFilterException : PsExportException {
    public PsExportUnsuportedSmartFilterException(string message) : base(message) { }

    public PsExportUnsuportedSmartFilterException(string message, Exception cause) : base(message, cause) { }
    
    public PsExportUnsuportedSmartFilterException(string format, params object[] args) : base(format, args) { }

    public PsExportUnsuportedSmartFilterException(string format, Exception cause, params object[] args) : base(format, cause, args) { }
}
