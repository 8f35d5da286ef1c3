using System.Collections.Concurrent;
using Photoshop;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;
using IOLib;

namespace PhotoTestTool2;

using Entities;
using Methods;
using Processing;
using Processing.Xml;
using Project;
using Project.Xml;
using GeometryPrimitives;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using DocumentInfo = PhotoTestTool2.TemplateExport.DocumentInfo;

/// <summary>
/// Class responsible for creating custom testing templates. This class uses <see cref="TemplateExport.TemplateInfo"/> and other
/// structures from <see cref="TemplateExport"/> to create custom templates for testing purposes.
/// To be able to add new methods to templates this class uses list of <see cref="SQMethodBase"/>.
/// </summary>
public class CustomTemplateCreator : IDisposable
{
    /// <summary>
    /// Maps each template built in a temporary folder to that folder. It is concurrent because the
    /// async overloads build templates on thread-pool threads.
    /// </summary>
    private readonly ConcurrentDictionary<TemplateInfo, string> usedTemplates = new ConcurrentDictionary<TemplateInfo, string>();

    /// <summary>
    /// Creates templates in a temporary folder. Do not forget to call <see cref="CleanupTemplate"/> once the template is no longer needed.
    /// </summary>
    /// <param name="userImageSize">Size in pixels of the base image to be used.</param>
    /// <param name="methodList">List of additions to the template.</param>
    /// <param name="userImageIndex">Index of the user image in the template.</param>
    public async Task<TemplateInfo> CreateTemplateAsync(SizeD userImageSize, IEnumerable<SQMethodBase> methodList, CancellationToken token, byte userImageIndex = 0)
    {
        try
        {
            // Cancellation can come from Task.Run, if the token is already cancelled before the
            // work starts, or from the checks inside CreateTemplate. Either way it ends here as
            // null, so callers must treat a null template as cancelled.
            return await Task.Run(() => this.CreateTemplate(userImageSize, methodList, token, userImageIndex), token);
        }
        catch (OperationCanceledException)
        {
            return null;
        }
    }

    /// <summary>
    /// Creates templates in the given folder.
    /// </summary>
    /// <param name="basePath">Path to directory where template will be created.</param>
    /// <param name="userImageSize">Size in pixels of the base image to be used.</param>
    /// <param name="methodList">List of additions to the template.</param>
    /// <param name="userImageIndex">Index of the user image in the template.</param>
    public async Task<TemplateInfo> CreateTemplateAsync(string basePath, SizeD userImageSize, IEnumerable<SQMethodBase> methodList, CancellationToken token, byte userImageIndex = 0)
    {
        try
        {
            // Templates built here go into the caller's folder and are never tracked, so
            // CleanupTemplate returns false for them and the caller owns the folder.
            return await Task.Run(() => this.CreateTemplate(basePath, userImageSize, methodList, token, userImageIndex), token);
        }
        catch (OperationCanceledException)
        {
            return null;
        }
    }

    /// <summary>
    /// Creates templates in a temporary folder. Do not forget to call <see cref="CleanupTemplate"/> once the template is no longer needed.
    /// </summary>
    /// <param name="userImageSize">Size in pixels of the base image to be used.</param>
    /// <param name="methodList">List of additions to the template.</param>
    /// <param name="userImageIndex">Index of the user image in the template.</param>
    public TemplateInfo CreateTemplate(SizeD userImageSize, IEnumerable<SQMethodBase> methodList, byte userImageIndex = 0)
    {
        return this.CreateTemplate(userImageSize, methodList, CancellationToken.None, userImageIndex);
    }
    
    /// <summary>
    /// Creates templates in the given folder.
    /// </summary>
    /// <param name="basePath">Path to directory where template will be created.</param>
    /// <param name="userImageSize">Size in pixels of the base image to be used.</param>
    /// <param name="methodList">List of additions to the template.</param>
    /// <param name="userImageIndex">Index of the user image in the template.</param>
    public TemplateInfo CreateTemplate(string basePath, SizeD userImageSize, IEnumerable<SQMethodBase> methodList, byte userImageIndex = 0)
    {
        return this.CreateTemplate(basePath, userImageSize, methodList, CancellationToken.None, userImageIndex);
    }

    /// <summary>
    /// Only a template that was built in full gets registered. A failure or cancellation deletes
    /// the temporary folder and rethrows, so nothing is left behind.
    /// </summary>
    private TemplateInfo CreateTemplate(SizeD userImageSize, IEnumerable<SQMethodBase> methodList, CancellationToken token, byte userImageIndex = 0)
    {
        string tmpPath = null;
        try
        {
            tmpPath = FilePathUtils.GetTempFilePath();
            var templateInfo = this.CreateTemplate(tmpPath, userImageSize, methodList, token, userImageIndex);
            // Registration comes after the last cancellation check, so a cancelled template never
            // reaches usedTemplates.
            this.usedTemplates.TryAdd(templateInfo, tmpPath);
            return templateInfo;
        }
        catch
        {
            // tmpPath stays null when GetTempFilePath itself throws, and then there is nothing to
            // delete.
            if (tmpPath != null)
            {
                Directory.Delete(tmpPath, true);
            }

            throw;
        }
    }

    /// <summary>
    /// Builds a single-frame template with only the Universal orientation. Its one user image
    /// covers the whole document.
    /// </summary>
    private TemplateInfo CreateTemplate(string tmpPath, SizeD userImageSize, IEnumerable<SQMethodBase> methodList, CancellationToken token, byte userImageIndex = 0)
    {
        string resPath = Path.Combine(tmpPath, "resources");
        Directory.CreateDirectory(resPath);

        TemplateInfo template = new TemplateInfo(1, null);
        TemplateFrameInfo frame = template.Frames[0];
        TemplateOrientationInfo templateOrientationInfo = new TemplateOrientationInfo(frame, TemplateOrientation.Universal);
        frame.AddOrientationInfo(TemplateOrientation.Universal, templateOrientationInfo);
        Directory.CreateDirectory(resPath);
        template.Documents[TemplateOrientation.Universal] = new DocumentInfo("FakeDoc", userImageSize.Width, userImageSize.Height, null);
        // The background basis layer is exported into resPath before any user image is added.
        ImageExporter.ExportBasisLayerMainSize(templateOrientationInfo.BackgroundBasisLayer, resPath);
        token.ThrowIfCancellationRequested();

        LayerInfo backgroundLayerInfo = new LayerInfo(0, PsBlendMode.psNormalBlend, 255, new[] { "FakeSpriteUserImage" }, 0, true);  
        // The image index passed here is 0; the requested index is applied separately.
        TemplateUserImageInfo userImageInfo = new TemplateUserImageInfo(templateOrientationInfo, 0, backgroundLayerInfo, UserImage.UserImageType.FRAME, false);
        userImageInfo.LayerPersistentId = 1;
        userImageInfo.LayerPngPath = Path.Combine(resPath, userImageInfo.ExportFileName);
        userImageInfo.ImageIndex = userImageIndex;
        // The region is the full image rectangle. For 800x600 its corners are (0,0), (800,0),
        // (800,600) and (0,600).
        Quadrangle region = new Quadrangle(new Point2D(0, 0), new Point2D(userImageSize.Width, 0), new Point2D(userImageSize.Width, userImageSize.Height), new Point2D(0, userImageSize.Height));
        userImageInfo.Region = region;    
        templateOrientationInfo.UserImages.Add(userImageInfo);
        // methodList is enumerated once here, and its items are appended after any methods already
        // on the user image.
        userImageInfo.MethodsList.AddRange(methodList);
        token.ThrowIfCancellationRequested();
        return template;
    }

    /// <summary>
    /// Cleans up temporary folder associated with the template.
    /// </summary>
    public bool CleanupTemplate(TemplateInfo templateInfo)
    {
        if (templateInfo == null)
        {
            throw new ArgumentNullException(nameof(templateInfo));
        }

        // The entry is removed only after Delete succeeds. If Delete throws, the folder stays
        // tracked and Dispose tries again.
        if (this.usedTemplates.TryGetValue(templateInfo, out string tmpPath))
        {
            Directory.Delete(tmpPath, true);
            this.usedTemplates.TryRemove(templateInfo, out _);
            return true;
        }

        // Returns false for templates built in a caller-supplied folder or ones already cleaned
        // up.
        return false;
    }

    private bool disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                foreach (string tmpPath in this.usedTemplates.Values)
                {
                    // Folders that fail with IOException stay on disk, but they are still dropped
                    // from tracking by Clear.
                    try
                    {
                        Directory.Delete(tmpPath, true);
                    }
                    catch (IOException)
                    {
                    }
                }

                this.usedTemplates.Clear();
            }

            disposedValue = true;
        }
    }
    
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Splits user image with the given template.
    /// </summary>
    /// <param name="template">Template to use with the user image.</param>
    /// <param name="versionProvider">Version provider that provides method version for the template.</param>
    /// <param name="testImagePath">Path to a test image for splitting.</param>
    /// <param name="previewProcessing">Processing instance to use.</param>
    /// <param name="token">Cancel token.</param>
    public static async Task<ProcessingResult> GeneratePreviewAsync(TemplateInfo template, IDetectorVersionProvider versionProvider, string testImagePath, LocalProcessing previewProcessing, CancellationToken token)
    {
        try
        {
            // Cancellation comes back as a failed ProcessingResult rather than an exception. A
            // null result means the test image path was blank or the template was null.
            return await Task.Run(() => GeneratePreviewAsyncImpl(template, versionProvider, testImagePath, previewProcessing, token), token);
        }
        catch (OperationCanceledException ex)
        {
            return new ProcessingResult
            {
                Success = false,
                ErrorMessage = ex.Message
            };
        }
        
    }

    private static async Task<ProcessingResult> GeneratePreviewAsyncImpl(TemplateInfo template, IDetectorVersionProvider versionProvider, string testImagePath, LocalProcessing previewProcessing, CancellationToken token)
    {
        string templateName = null;
        string copiedTestImagePath = null;
        string tmpPath = null;
        string resultPath = null;
        try
        {
            if (String.IsNullOrWhiteSpace(testImagePath))
            {
                return null;
            }

            if (template == null)
            {
                return null;
            }

            // These checks sit between the expensive steps, so a cancelled preview stops before
            // the next stage begins.
            token.ThrowIfCancellationRequested();

            tmpPath = FilePathUtils.GetTempFilePath();
            var resourcesPath = Path.Combine(tmpPath, "resources");
            Directory.CreateDirectory(resourcesPath);

            var compilationResult = Compiler.CreateTemplateModel(template, ProjectType.FILTER, versionProvider);
            var templateModel = compilationResult.template;
            // The compiled model is written as resources/inserttemplate.xml inside the temporary
            // template folder.
            await using (FileStream templateStream = File.Create(Path.Combine(resourcesPath, "inserttemplate.xml")))
            {
                XmlUtils.Serialize(templateStream, new InsertTemplateInfo(templateModel));
            }

            token.ThrowIfCancellationRequested();

            // Files used by the template are flattened into resources by file name. With overwrite
            // on, the last of two same-named files wins.
            compilationResult.usedFilePaths.ForEach(x =>
            {
                File.Copy(x, Path.Combine(resourcesPath, Path.GetFileName(x)), true);
            });
            
            // The returned name is what CollageMethod refers to and what the finally block
            // removes.
            templateName = previewProcessing.copyTemplate(tmpPath, LangUtils.CreateRandomAlphaNumericString(10));
            copiedTestImagePath = previewProcessing.copyWithAnsiPath(testImagePath);

            ImageProcessCall imageProcessCall = new ImageProcessCall();
            imageProcessCall.ImageURLs.Add(new ImageUrl { URL = Path.GetFullPath(copiedTestImagePath), Order = 0 });

            var collageMethod = new CollageMethod { TemplateName = templateName };

            imageProcessCall.MethodsList.Items.Add(collageMethod);
            string xml;
            await using (var xmlWriter = new StringWriter())
            {
                XmlUtils.Serialize(xmlWriter, imageProcessCall);
                xml = xmlWriter.ToString();
            }   
            
            token.ThrowIfCancellationRequested();

            var result = await previewProcessing.ProcessImagesAsync(xml, token);
            resultPath = result.ResultPath;

            // A cancellation after processing discards the result, but the failure result still
            // carries its ResultPath.
            token.ThrowIfCancellationRequested();

            return result;
        }
        catch (OperationCanceledException ex)
        {
            // resultPath stays null unless ProcessImagesAsync returned before the cancellation.
            return new ProcessingResult
            {
                Success = false,
                ErrorMessage = ex.Message,
                ResultPath = resultPath
            };
        }
        finally
        {
            // Cleanup runs in reverse order of creation. Any error here is ignored so that it
            // cannot replace the returned result.
            try
            {
                if (copiedTestImagePath != null) { FilesystemUtils.DeleteFile(copiedTestImagePath); }
                if (templateName != null) { previewProcessing.removeTemplate(templateName); }
                if (tmpPath != null) { Directory.Delete(tmpPath, true); }
            }
            catch { }
        }
        
    }
}
