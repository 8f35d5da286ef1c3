/*
 * Produces a detector mask for a layer image through a remote processing service. The constructor
 * picks the service host and fills a local copy of a mask template folder with the detector alias
 * and version. It then uploads that copy and deletes it, so each instance holds one uploaded
 * template name. GenerateMask uploads a PNG, sends a collage call that applies that template to
 * it, waits for the answer and returns the result path. Each unsuccessful upload or call throws an
 * Exception carrying the service's error message.
 */
using Photoshop;
using PhotoTestTool2.Core;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Processing.RemoteProcessingInternals;
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport.Xml;
using IOLib;
using SysLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace PhotoTestTool2.TemplateExport
{
    public class MaskGenerator
    {
        private static readonly string templateTemplatePath = FileResourcesPathResolver.Resolve( "Data", "CompilerMaskTemplate" );

        private readonly ProcessingClient processing;
        public readonly DynamicMaskType MaskType;
        private readonly string remoteTemplateName;

        private readonly IDetectorVersionProvider versionService;

        public MaskGenerator(DynamicMaskType maskType) : this(maskType, Ptt2Project.DefaultDetectorVersionProvider)
        {
        }

        public MaskGenerator(DynamicMaskType maskType, IDetectorVersionProvider versionService)
        {
            // A mask type with any MaskParts set is rejected before any network or file work
            // starts.
            if (maskType.MaskParts != 0) throw new NotImplementedException("Multimask is unsupported");

            // The session flag chooses between the host taken from settings and the built-in
            // default host.
            if(SessionSettings.Default.UseTestProcessingHost)
                processing = new ProcessingClient( Settings.Default.TestProcessingHost, "some_secret" );
            else
                processing = new ProcessingClient( "http://worker.example/", "some_secret" );

            this.MaskType = maskType;
            this.versionService = versionService;

            // Creation, upload and local removal run in this order; if the upload throws, the
            // removal is not reached.
            var templateTempPath = CreateTemplate();
            remoteTemplateName = UploadTemplate( templateTempPath );
            RemoveTemplateLocal( templateTempPath );
        }

        /// <summary>
        /// Maps mask kinds to the alias written into the template. A kind missing here, such as
        /// FACE_SEGMENTS, makes CreateTemplate throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<DynamicMaskKind, string> detectorsNames = new Dictionary<DynamicMaskKind, string>()
        {
            [DynamicMaskKind.FIGURE] = "BODY",
            [DynamicMaskKind.FACE] = "FACE",
            [DynamicMaskKind.SKIN] = "SKIN",
            [DynamicMaskKind.HAIR] = "HAIR",
            [DynamicMaskKind.LIPS] = "LIPS",
            [DynamicMaskKind.EYES] = "EYES",
            [DynamicMaskKind.HEAD] = "HEAD",
            [DynamicMaskKind.SKELETON] = "SKEL",
            [DynamicMaskKind.SKY] = "SKYX",
            [DynamicMaskKind.ANIMAL] = "ANIMAL",
            [DynamicMaskKind.DRESS] = "DRESS"
        };

        private string CreateTemplate()
        {
            string tempPath = FilePathUtils.GetTempFilePath();
            FilesystemUtils.CopyDirectory(templateTemplatePath, tempPath, false);
            string pDetectorAlias = detectorsNames[MaskType.MaskKind];
            // The version is formatted with the invariant culture, so the text written into the
            // XML does not depend on the machine's locale.
            string version = versionService.GetDetectorSettings(MaskType).Version.ToString(CultureInfo.InvariantCulture);

            string configPath = Path.Combine(tempPath, "inserttemplate.xml");
            string content = File.ReadAllText(configPath);
            // Plain text substitution: every occurrence of the two placeholders in
            // inserttemplate.xml is replaced.
            content = content.Replace("%%%DETECTOR%%%", pDetectorAlias)
                .Replace("%%%VERSION%%%", version);
            File.WriteAllText(configPath, content);

            return tempPath;
        }
        private string UploadTemplate(string templatePath)
        {
            // Only files directly inside the folder are listed, as paths relative to it.
            var templateFiles = Directory.GetFiles(templatePath)
                .Select(x => FilePathUtils.GetRelativePath(x, templatePath));
            var uploadResults = processing.uploadTemplate(templateFiles, templatePath, CancellationToken.None);
            if(uploadResults.Success)
                return uploadResults.TemplateName;

            throw new Exception(uploadResults.ErrorMessage);
        }
        private void RemoveTemplateLocal(string path)
        {
            Directory.Delete(path, true);
        }

        public string GenerateMask(string layerPngPath)
        {
            var uploadResults = processing.UploadTestImage( layerPngPath );

            if(!uploadResults.Success)
                throw new Exception(uploadResults.ErrorMessage);

            var layerPath = uploadResults.UploadedImageUrl;
            // The call carries one image at order 1 and one collage method naming the template
            // that the constructor uploaded.
            var call = new ImageProcessCall();
            call.ImageURLs.Add(new ImageUrl()
            {
                Order = 1,
                URL = layerPath
            });

            call.MethodsList.Items.Add(new CollageMethod
            {
                TemplateName = remoteTemplateName
            });

            var callString = string.Empty;
            using (var sw = new StringWriter())
            {
                sw.Serialize( call );
                callString = sw.ToString();
            } 


            // Send post process call
            var processTemplateResult = processing.ProcessTemplateAsync(callString, CancellationToken.None).Result;

            // The .Result above blocks the calling thread until the service answers; a faulted
            // task surfaces as AggregateException before this check.
            if(!processTemplateResult.Success)
                throw new Exception(processTemplateResult.ErrorMessage);

            return processTemplateResult.ResultPath;
        }
    }
}
