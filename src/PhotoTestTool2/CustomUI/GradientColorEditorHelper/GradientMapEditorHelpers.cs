using static PhotoTestTool2.Methods.SQMethodGradientMap;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.CustomUI.GradientColorEditorHelper;

public enum PreviewState
{
    NotApplicable,
    InProgress,
    Generated,
    Error,

    // The gradient editor's names
    Unsupported = NotApplicable,
    /// <summary>
    /// Aliases share values, so Enum.ToString may return either name and a switch cannot list both.
    /// </summary>
    Success = Generated,
}

public enum PsdPresetsFeatureState
{
    NoProvider,

    NotSupported,

    Supported,

    // The gradient editor's names: the presets hidden, shown but not available, available
    Off = NoProvider,
    Loading = NotSupported,
    On = Supported,
}
