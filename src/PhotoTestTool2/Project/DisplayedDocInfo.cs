/*
 * Holds one document as the project dialog shows it: its name, file path, orientation slot and
 * whether it is a cloud document. For cloud documents, DisplayPath shows a resource message in
 * place of the path.
 */
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.Project;

public class DisplayedDocInfo
{
    public DisplayedDocInfo(string name, string path, bool isCloud, DisplayedDocOrientation orientation = DisplayedDocOrientation.NONE)
    {
        Name = name;
        Path = path;
        IsCloud = isCloud;
        Orientation = orientation;
    }

    public string Name { get; set; }

    public string DisplayPath
    {
        get
        {
            if (IsCloud)
            {
                return StringResources.DisplayedDocInfoCloudDocNotSupported;
            }

            return Path;
        }
    }

    public string Path { get; set; }

    public bool IsCloud { get; set; }

    public DisplayedDocOrientation Orientation { get; set; }
}
