/*
 * Keeps one output path for each traditional orientation that the template has. Each path starts
 * as a .psd path derived from that orientation's document path, and a form can change it only when
 * no other orientation already uses the same path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IOLib;

namespace PhotoTestTool2.TemplateExport;

using D = Dictionary<TemplateOrientation, string>;

public class SplitDocumentFormHelper {
    private readonly TemplateInfo template;
    private readonly D paths;

    public SplitDocumentFormHelper(TemplateInfo template) {
        this.template = template;
        this.paths = TemplateOrientationExtensions.GetTraditionalOrientations()
            .Where(x => template.HasOrientation(x))
            .ToDictionary(x => x, x => CreateDefaultPath(template, x));
    }
    
    public IDictionary<TemplateOrientation, string> Paths => paths;

    /// <summary>
    /// Returns empty when the orientation has no document. Otherwise the path gets a .psd extension
    /// and the orientation suffix, and FilePathUtils then makes it unique against existing files.
    /// </summary>
    private static string CreateDefaultPath(TemplateInfo template, TemplateOrientation orientation) {
        if (!template.Documents.ContainsKey(orientation)) {
            return string.Empty;
        }
        
        string prefilledPath = template.Documents[orientation].Path;
        var newPath = orientation.AddSuffix(Path.ChangeExtension(prefilledPath, ".psd"));
        return FilePathUtils.GetNonExistingFilePath(newPath);
    }
    
    private void SetPath(TemplateOrientation orientation, string path) {
        Paths[orientation] = path;
    }
    
    private bool HasPathConflict(string newPath, TemplateOrientation orientation)
        => Paths.Keys.Where(k => k != orientation).Any(k => FilePathUtils.ComparePaths(newPath, Paths[k]));

    public string GetPath(TemplateOrientation orientation) {
        if (!Paths.TryGetValue(orientation, out var value)) {
            value = string.Empty;
        }
        return value;
    }
    
    /// <summary>
    /// On a conflict nothing changes; otherwise the indexer stores the path, adding the orientation
    /// if it was absent.
    /// </summary>
    public bool TrySetNewPath(TemplateOrientation orientation, string newPath) {
        if (HasPathConflict(newPath, orientation)) {
            return false;
        }

        SetPath(orientation, newPath);
        return true;
    }
    
    public bool HasOrientation(TemplateOrientation orientation)
        => Paths.ContainsKey(orientation);
}
