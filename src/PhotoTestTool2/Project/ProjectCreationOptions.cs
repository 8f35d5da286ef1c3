/*
 * Mutable settings gathered for creating a project. The constructor defaults them to a universal
 * FRAME project.
 */
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Project;

public class ProjectCreationOptions
{
  public TemplateOrientation Orientations { get; set; }
  public bool MultipleNewDocuments { get; set; }
  public string Path { get; set; }
  public ProjectType Type { get; set; }

  public readonly Dictionary<Xml.Document.TYPE, DisplayedDocInfo> ExistingDocuments = new();

  public readonly ISet<int> Subsizes = new HashSet<int>();

  /// <summary>
  /// A project counts as new exactly when no existing documents were added; IsExistingDocument is
  /// its inverse.
  /// </summary>
  public bool IsNewDocument => ExistingDocuments.Count == 0;

  public bool IsExistingDocument => !IsNewDocument;

  public bool SubsizesEnabled = false;

  public int AutoResizeMinValue = 0;
  public bool AutoResizeEnabled = false;

  public bool Transparency { get; set; }

  public bool UseAnimation = false;
  
    public ProjectCreationOptions()
    {
        Orientations = TemplateOrientation.Universal;
        Type = ProjectType.FRAME;
    }
}
