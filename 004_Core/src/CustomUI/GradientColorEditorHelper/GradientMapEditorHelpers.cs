using static PhotoTestTool2.Methods.SQMethodGradientMap;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.CustomUI.GradientColorEditorHelper;

public enum PreviewState
{
    NotApplicable,
    InProgress,
    Generated,
    Error,
}

public enum PsdPresetsFeatureState
{
    NoProvider,

    NotSupported,

    Supported,
}
