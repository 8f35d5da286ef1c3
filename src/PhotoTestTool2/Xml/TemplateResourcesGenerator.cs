/*
 * Builds a template's output files: inserttemplate.xml, animationtemplate.xml when animation is
 * on, and a meta.txt that records the build environment and SHA-256 hashes. GenerateTemplateXML
 * validates the frames first, then calls GenerateTemplateXMLWithoutValidationAndMeta, which
 * compiles the template, writes the XML files and returns their paths in a GenerationResult. That
 * result then feeds GetFilesToHash, whose list of paths is hashed into meta.txt. The metadata step
 * reads the subsize copies of the used files under the resources folder, so those files must exist
 * by then.
 */
#nullable enable annotations
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;
using Subsizes = PhotoTestTool2.Xml.Subsizes;

namespace PhotoTestTool2.Xml
{
    public static class TemplateResourcesGenerator
    {
        /// <summary>
        /// Written into the resources folder, or the override folder if one is given.
        /// </summary>
        private const string METADATA_FILE_NAME = "meta.txt";

        /// <summary>
        /// Carries the paths produced by one generation run to the metadata step and to callers.
        /// </summary>
        public class GenerationResult
        {
            /// <summary>
            /// Absolute path to inserttemplate.xml
            /// </summary>
            public string? InserttemplateXmlPath { get; set; }

            /// <summary>
            /// Absolute path to animationtemplate.xml
            /// </summary>
            public string? AnimationTemplatePath { get; set; }

            /// <summary>
            /// Set only by GenerateTemplateXML, after meta.txt has been written.
            /// </summary>
            public string? MetaDataPath { get; set; }

            /// <summary>
            /// Paths to psd files' that are used in the template, ie path to copies in the temporary working directory.
            /// This paths can be used as argument to <see cref="GetFilesToHash"/>.
            /// </summary>
            public List<string>? UsedFilePaths { get; set; }

            /// <summary>
            /// Prepare files list for hashing. Takes psd paths stored in <see cref="UsedFilePaths"/> and substitutes project path instead
            /// of temporary directory.
            /// </summary>
            /// <param name="projectResourcesPath">Path to project Resources directory.</param>
            public List<string> GetFilesToHash(string projectResourcesPath, TemplateInfo template)
            {
                // Union also drops duplicates; this throws if UsedFilePaths was never set.
                var paths = UsedFilePaths!.Union([this.InserttemplateXmlPath!]).ToList();
                if (this.AnimationTemplatePath != null)
                {
                    paths.Add(this.AnimationTemplatePath);
                }

                // add subsizes as separate directories
                foreach (var subsize in template.Subsizes)
                {
                    var subsizeFolderName = Subsizes.FolderName(subsize);
                    // Example: a used file /tmp/work/a.psd with subsize 512 maps to
                    // <resources>/size_512/a.psd.
                    var paths2 = UsedFilePaths!.Select(x => Path.Combine(projectResourcesPath, subsizeFolderName, Path.GetFileName(x)));
                    paths.AddRange(paths2);
                }

                return paths;
            }
        }

        private static string GetMetadataFilePath(Ptt2Project project)
        {
            return GetMetadataFilePath(project.ResourcesPath);
        }

        private static string GetMetadataFilePath(string resourcesPath)
        {
            // Returns an absolute, normalized path, so the same file is named the same way either
            // way it is reached.
            return Path.GetFullPath(Path.Combine(resourcesPath, METADATA_FILE_NAME));
        }

        /// <summary>
        /// Adds a meta.txt file to the project's resources folder.
        /// </summary>
        public static void GenerateTemplateMetadata(Ptt2Project project, TemplateInfo template, GenerationResult generationResult, string? resourcesPathOverride = null)
        {
            // The override folder serves both as the base for the subsize paths and as the place
            // meta.txt is written.
            GenerateTemplateMetadata(project, template, generationResult.GetFilesToHash(resourcesPathOverride ?? project.ResourcesPath, template), resourcesPathOverride);
        }

        /// <summary>
        /// Files are hashed in the order given, and each becomes one line of the metadata.
        /// </summary>
        private static void GenerateTemplateMetadata(Ptt2Project project, TemplateInfo template, IEnumerable<string> usedFilesPaths , string? resourcesPathOverride)
        {
            string compilerVersion = Assembly.GetEntryAssembly()?.GetName().Version!.ToString();
            StringBuilder builder = new StringBuilder();
            builder.AppendLine($"Compiler: {compilerVersion}");
            builder.AppendLine($"Photoshop: {template.PhotoshopVersion}");
            builder.AppendLine($"OS: {RuntimeInformation.OSDescription}");
            builder.AppendLine($"Project name: {project.Name}");

            // Orientations come from the first frame only, so Frames must not be empty.
            var orientations = string.Join(", ", template.Frames[0].orientations.Keys.Select(x => x.ToString()));
            var psds = string.Join("; ",
                project
                    .GetAllDocuments()
                    .Select(x => $"{x.Type}, {Path.GetFileName(x.Path)}"));
            builder.AppendLine($"Orientations: {orientations}");
            builder.AppendLine($"PSDs: {psds}");
            builder.AppendLine("File hashes: ");
            using (var hashAlg = SHA256.Create())
            {
                var projectPath = resourcesPathOverride ?? project.ResourcesPath;
                foreach (string path in usedFilesPaths)
                {
                    using FileStream stream = File.OpenRead(path);
                    byte[] bytes = hashAlg.ComputeHash(stream);
                    // Each byte becomes two lowercase hex digits, giving a 64-character SHA-256
                    // string.
                    var hash = string.Join(string.Empty, bytes.Select(x => x.ToString("x2")));
                    // Every occurrence of the resources path is removed, so files under it appear
                    // relative; paths elsewhere, such as temporary copies, stay whole.
                    builder.AppendLine($"{path.Replace(projectPath, "")} : {hash}");
                }
            }

            // File.WriteAllText replaces any existing meta.txt.
            File.WriteAllText(resourcesPathOverride != null ? 
                GetMetadataFilePath(resourcesPathOverride) 
                : GetMetadataFilePath(project), builder.ToString());
        }

     

        public static GenerationResult GenerateTemplateXML(string path, Ptt2Project project, TemplateInfo template, CompilerSettings? compilerSettings = null)
        {
            // Only the DynamicMaskWithDisabledSource result stops generation; any other result
            // lets it go on.
            var validationResult = Validator3000DeluxeEdition.ValidateTemplateFrames(template.Frames, project);
            if (validationResult == TemplateValidationResult.DynamicMaskWithDisabledSource)
            {
                throw new PsExportException(Properties.StringResources.MainFormVMDynamicMaskWithDisabledSource);
            }

            // The project itself is passed as the detector version provider.
            var result = GenerateTemplateXMLWithoutValidationAndMeta(path, template, project.Type, project.Transparent, project.AnimationInfo, project, compilerSettings);
            GenerateTemplateMetadata(project, template, result);

            // Matches where meta.txt was just written, since no override is passed on this path.
            result.MetaDataPath = GetMetadataFilePath(project);

            return result;
        }

        public static GenerationResult GenerateTemplateXMLWithoutValidationAndMeta(
            string path,
            TemplateInfo template,
            ProjectType projectType,
            bool projectTransparency,
            AnimationInfo? animationInfo,
            IDetectorVersionProvider versionProvider,
            CompilerSettings? compilerSettings = null)
        {
            // With no settings given, the default clear-mask override mode is used.
            compilerSettings ??= new CompilerSettings(ClearMaskOverrideMode.Default);
            string insertxmlPath = Path.Combine(path, "inserttemplate.xml");
            var result = new GenerationResult() { InserttemplateXmlPath = insertxmlPath };
            Compiler c = new Compiler(compilerSettings);
            CompilationResult compilationResult = c.Compile(template, projectType, projectTransparency, versionProvider);

            Template child = compilationResult.template;
            // File.Create overwrites an existing inserttemplate.xml.
            using (var serializationStream = File.Create(insertxmlPath))
            {
                XmlUtils.Serialize(serializationStream, new InsertTemplateInfo(child));
            }

            // These are the working copies used by the compiled template, later hashed and mapped
            // into subsize folders.
            result.UsedFilePaths = compilationResult.usedFilePaths;
            
            // A null animation info or a disabled one writes no animation file and leaves
            // AnimationTemplatePath null.
            if (animationInfo?.Enabled == true)
            {
                // Delay is the greatest common divisor of all frame delays, so every frame's delay
                // is a whole multiple of it. For example, delays 20, 40 and 60 give 20. Aggregate
                // without a seed needs at least one frame.
                var animationTemplate = new AnimationTemplate()
                {
                    GlobalPalette = animationInfo.UseGlobalPalette,
                    SymmetricCycling = animationInfo.UseSymmetricCycling,
                    GCTFrameIndex = animationInfo.GlobalPaletteFrameIndex,
                    FramesCount = template.FramesCount,
                    Delay = template.Frames.Select(x => x.delay).Aggregate(
                        (left, right) => (int)System.Numerics.BigInteger.GreatestCommonDivisor(left, right)
                        ),
                };
                foreach(var frame in template.Frames)
                {
                    // Example: with a base delay of 20, a frame delay of 60 gives 60 / 20 - 1 = 2
                    // extra delays, while a frame delay of 20 gives 0 and adds no entry.
                    var additionalDelayCount = frame.delay / animationTemplate.Delay - 1;
                    if (additionalDelayCount > 0)
                    {
                        animationTemplate.AdditionalDelays.Add(new AdditionalDelay()
                        {
                            FrameIndex = frame.index,
                            Value = additionalDelayCount
                        });
                    }
                }

                string animationxmlPath = Path.Combine(path, "animationtemplate.xml");

                using (var serializationStream = File.Create(animationxmlPath))
                {
                    XmlUtils.Serialize(serializationStream, animationTemplate);
                }

                result.AnimationTemplatePath = animationxmlPath;
            }
            return result;
        }


    }
}
