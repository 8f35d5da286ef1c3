/*
 * Shared dialog logic that reaches Photoshop through the TestTool. It wraps open Photoshop
 * documents as DisplayedDocInfo entries, maps the dialog's entries to project document types by
 * orientation, and measures the selected documents in pixels. EditProjectDlgHelper builds on
 * GetDocumentsList and GetSelectedDocuments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photoshop;
using PhotoTestTool2.Core;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Project;

/// <summary>
/// A helper for interaction of UI and GUI part of  PTT2 <see cref="Ptt2Project"/>. 
/// It does not contain a link to <see cref="Ptt2Project"/> in order not to be tempted to bypass it :)
/// </summary>
public class ProjectDlgHelperBase
{
    protected readonly TestTool testTool;

    protected ProjectDlgHelperBase(TestTool testTool)
    {
        this.testTool = testTool;
    }

    /// <summary>
    /// The result is the smallest of each selected document's longer side, each document found by
    /// path among those open in Photoshop. For example, 800x1200 and 1000x900 give longer sides of
    /// 1200 and 1000, so minDimension is 1000.
    /// </summary>
    protected bool TryGetMinMaxDimOfSelectedDocsInternal(IEnumerable<DisplayedDocInfo> documents, out int minDimension)
    {
        var selectedDocuments = GetSelectedDocuments(documents);

        // double.MaxValue marks that nothing was measured; DefaultIfEmpty keeps Min from throwing
        // on an empty selection and leaves this marker in place.
        double minDim = double.MaxValue;
        testTool.ExecuteWithPsApplicationAndProjectDocs((application) =>
        {
            // Width and Height are read while the ruler units are pixels, held by a
            // RulerUnitsKeeper that is disposed at the end of the block.
            using (new RulerUnitsKeeper(application, PsUnits.psPixels))
            {
                minDim = selectedDocuments.Values
                    .Select((docInfo) => PhotoUtils.FindDocumentByPath(application, docInfo.Path))
                    .Select(doc => Math.Max(doc.Width, doc.Height))
                    .DefaultIfEmpty(minDim)
                    .Min();
            }
        });

        if (selectedDocuments.Any() && minDim != double.MaxValue)
        {
            // Rounded to the nearest integer, so 1023.6 becomes 1024; failure returns -1 instead.
            minDimension = (int)Math.Round(minDim);
            return true;
        }

        minDimension = -1;
        return false;
    }

    public DisplayedDocInfo WrapPsDocument(Document doc, DisplayedDocOrientation orientation = DisplayedDocOrientation.NONE)
    {
        // Any exception while reading the name, path or cloud state yields null, and callers skip
        // such documents.
        try
        {
            var name = doc.Name;
            var path = doc.FullName;

            return new DisplayedDocInfo(name, path, doc.IsCloud(), orientation);
        }
        catch (Exception)
        {
            // an unsaved doc (can't even check save state - will throw an exception)
            return null;
        }
    }

    public Dictionary<Xml.Document.TYPE, DisplayedDocInfo> GetSelectedDocuments(IEnumerable<DisplayedDocInfo> documents)
    {
        var res = new Dictionary<Xml.Document.TYPE, DisplayedDocInfo>();
        foreach (var d in documents)
        {
            // Documents with orientation NONE are left out. A later entry with the same
            // orientation replaces an earlier one, so each type maps to at most one document.
            var optionalType = d.Orientation switch
            {
                DisplayedDocOrientation.HORIZONTAL => Xml.Document.TYPE.Horizontal,
                DisplayedDocOrientation.VERTICAL => Xml.Document.TYPE.Vertical,
                DisplayedDocOrientation.SQUARE => Xml.Document.TYPE.Square,
                DisplayedDocOrientation.STORIES => Xml.Document.TYPE.Stories,
                DisplayedDocOrientation.UNIVERSAL => Xml.Document.TYPE.AllInOne,
                DisplayedDocOrientation.NONE => (Xml.Document.TYPE?)null,
                _ => throw new ArgumentOutOfRangeException(nameof(d.Orientation)),
            };
            if (optionalType != null) res[optionalType.Value] = d;
        }

        return res;
    }

    /// <summary>
    /// may return paths that are unsuitable for the ptt2 template use
    /// The caller is to check
    /// </summary>
    public virtual List<DisplayedDocInfo> GetDocumentsList()
    {
        var res = new List<DisplayedDocInfo>();

        testTool.ExecuteWithPsApplication((application) =>
        {
            // Every open document is wrapped with orientation NONE; null wrappers, such as those
            // for unsaved documents, are dropped.
            var openDocs = ((_Application)application).Documents.Cast<Document>()
                .Select((doc) => WrapPsDocument(doc))
                .Where(docInfo => docInfo != null);

            res.AddRange(openDocs);
        });

        return res;
    }
}
