/*
 * Copies processed result files for a list of test images into a folder the user picks, then opens
 * that folder. Output names join a de-duplicated source file name, the project name and an
 * extension detected from the result file. ExportPath remembers the last folder used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PhotoTestTool2.Project;
using PhotoTestTool2.Properties;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using static System.IO.Directory;
using static System.IO.File;
using static System.IO.Path;
using static System.String;
using SystemDialogs;

namespace PhotoTestTool2
{
    public class ResultExporter
    {
        public string ExportPath { get; set; }

        private Ptt2Project project;
        private readonly IUserInteractionProvider userInteractionProvider;

        public string ProjectName => project == null ? Empty : project.Name;

        public ResultExporter(IUserInteractionProvider userInteractionProvider, Ptt2Project project)
        {
            this.userInteractionProvider = userInteractionProvider;
            this.project = project;

            // Temporary or absent projects default to the Desktop.
            if (project != null && !project.IsTemporary)
            {
                ExportPath = project.ResultsPath;
            }
            else
            {
                ExportPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
        }

        /// <summary>
        /// Exports application results to the specified directory.
        /// </summary>
        /// <param name="images">Images and their corresponding results.</param>
        /// <returns><true>True</true> when results were actually exported, otherwise <c>False</c>.</returns>
        public bool Export(IEnumerable<TestImageInfo> images)
        {
            if (images == null) throw new ArgumentNullException(nameof(images));

            var initialDir = ExportPath;
            if (project != null)
            {
                initialDir = project.GetExistingResultsPath();
            }

            if (!IsNullOrEmpty(initialDir))
            {
                try
                {
                    // If the start folder can't be created, ExportPath is cleared, but initialDir
                    // is still offered to the folder dialog.
                    CreateDirectory(initialDir);
                }
                catch (Exception)
                {
                    ExportPath = Empty;
                }
            }

            var folders = userInteractionProvider.SelectFolder(new SelectFolderOptions(null, null, null, true, false)
            {
                Title = StringResources.ResultExporterDesc,
                InitialDir = initialDir
            });

            // Only the first selected folder is used; a cancelled dialog or a folder that no
            // longer exists returns false without copying anything.
            if (folders != null && Directory.Exists(folders[0]))
            {
                ExportPath = folders[0];

                var sources = images.Select(x => x.Path);
                var namesCounter = sources.Select(x => GetFileNameWithoutExtension(x)).Distinct().ToDictionary(x => x, x => 0);
                // The first image with a given base name keeps it, and later ones get a counter:
                // a/x.jpg and b/x.png become x and x(1). Counting covers every image, including
                // those not exported, and ToDictionary throws if the same path appears twice in
                // images.
                var uniqueFilenames = sources.ToDictionary(x => x, x =>
                {
                    string safeFilename = GetFileNameWithoutExtension(x);
                    if (namesCounter[safeFilename] == 0)
                    {
                        namesCounter[safeFilename]++;
                        return safeFilename;
                    }
                    return $"{safeFilename}({namesCounter[safeFilename]++})";
                });
                
                foreach (var imageInfo in images.Where(x => x.ProcessedImagePathSet && x.ViewState == TestImageInfo.State.Ok))
                {
                    ExportSingleImage(imageInfo, uniqueFilenames[imageInfo.Path]);
                }

                userInteractionProvider.ShowInExplorer(ExportPath, true);
                return true;
            }

            return false;
        }

        private void ExportSingleImage(TestImageInfo imageInfo, string uniqueFilename)
        {
            if (!imageInfo.ProcessedImagePathSet)
            {
                throw new ArgumentNullException(nameof(imageInfo.ProcessedImagePath));
            }

            // The trailing dot makes ChangeExtension add the extension after the project name
            // instead of replacing part of it. For project v1.2 the name becomes x-v1.2.png, not
            // x-v1.png; a null extension strips the dot, giving x-v1.2.
            var newName = ChangeExtension(uniqueFilename + "-" + ProjectName + ".", GetResultExtension(imageInfo));
            var newPath = Combine(ExportPath, newName);

            // An existing file with the same name is overwritten.
            Copy(imageInfo.ProcessedImagePath, newPath, true);
        }

        private static string GetResultExtension(TestImageInfo imageInfo)
        {
            if (imageInfo.ProcessedImageIsVideo)
            {
                return ".mp4";
            }

            //It is faster to read decoded format from image metadata than DecoderFromExtension.
            IImageFormat imageFormat = Image.DetectFormat(imageInfo.ProcessedImagePath);

            // Uses the first extension listed for the detected format, which ChangeExtension
            // prefixes with a dot; when no format is detected the result is null.
            return imageFormat?.FileExtensions.First();
        }
    }
}
