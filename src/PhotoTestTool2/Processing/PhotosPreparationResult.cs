/*
 * Holds the request built from test images, plus any per-image error messages.
 */
using PhotoTestTool2.Processing.Xml;

namespace PhotoTestTool2.Processing;

public class PhotosPreparationResult
{
    public bool Success;
    public List<string> ErrorMessages = new();
    public ImageProcessCall? ipc;
}
