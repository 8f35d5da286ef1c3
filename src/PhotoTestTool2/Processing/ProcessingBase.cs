/*
 * Abstract base for processing back ends. Callers first prepare a template, which sets
 * TemplateName. PrepareTestImages then builds an ImageProcessCall that names that template and
 * lists the prepared images. ProcessTemplateAsync serializes the call to XML and hands it to the
 * back end's string overload. Dispose follows the standard pattern, so subclasses clean up in
 * Dispose(bool).
 */
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;
using System.Threading;

namespace PhotoTestTool2.Processing;

public abstract class ProcessingBase : IDisposable
{
    public abstract PreparationResult
        PrepareTemplate(List<string> layers, string resourcesPath, CancellationToken token);

    public abstract PreparationResult PrepareTemplate(TemplateInfo template, Ptt2Project project,
                                                      CancellationToken token);

    public string? TemplateName { get; set; }
    public virtual CompilerSettings CompilerSettings { get; set; }

    public abstract void AfterProcessing();
    public abstract void ClearUp();

    /// <summary>
    /// The collage gets the current TemplateName, so a template must be prepared first. Images for
    /// which PrepareTestImage returns null are skipped, and Order numbers the kept images from 1:
    /// with three images where the second fails, the others get 1 and 2. Success is false when any
    /// implementation added to ErrorMessages through the passed result.
    /// </summary>
    public virtual PhotosPreparationResult PrepareTestImages(CollageMethod collage, IEnumerable<string> images)
    {
        collage.TemplateName = TemplateName;
        var result = new PhotosPreparationResult();
        result.ipc = new ImageProcessCall();

        result.ipc.MethodsList.Items.Add(collage);
        foreach (var image in images)
        {
            var prepared = PrepareTestImage(image, result);
            if (prepared != null)
            {
                var ImageURL = new ImageUrl { URL = prepared, Order = result.ipc.ImageURLs.Count + 1 };
                result.ipc.ImageURLs.Add(ImageURL);
            }
        }

        result.Success = result.ErrorMessages.Count == 0;
        return result;
    }

    /// <summary>
    /// Returns the path or URL the back end should use for the image, or null to leave the image
    /// out.
    /// </summary>
    protected abstract string? PrepareTestImage(string path, PhotosPreparationResult result);
    protected abstract Task<ProcessingResult> ProcessTemplateAsync(string templateXml, CancellationToken token);

    public virtual async Task<ProcessingResult> ProcessTemplateAsync(ImageProcessCall ipc, CancellationToken token)
    {
        string templateXml;
        using (var w = new StringWriter())
        {
            XmlUtils.Serialize(w, ipc);
            templateXml = w.ToString();
        }

        // The XML string is complete before the back end is called, because the writer is disposed
        // first.
        return await ProcessTemplateAsync(templateXml, token).ConfigureAwait(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) { }
}
