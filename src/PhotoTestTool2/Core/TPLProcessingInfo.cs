/*
 * A mutable bundle of processing info, a result path and a processing state.
 */
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Core;

public class TPLProcessingInfo<TImageModel>
{
    public ProcessingInfo<TImageModel> procInfo;

    public string resultPath;

    public TPLProcessingState state;
}
