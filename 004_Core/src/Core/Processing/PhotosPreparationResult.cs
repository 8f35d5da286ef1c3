using ZaldalixTestTool2.Processing.Xml;

namespace ZaldalixTestTool2.Processing;

public class PhotosPreparationResult
{
    public bool Success;
    public List<string> ErrorMessages = new();
    public ImageProcessCall? ipc;
}
