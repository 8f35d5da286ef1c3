/*
 * Runs template processing on a remote worker through a processing client. Template files are
 * gathered and uploaded, test photos are uploaded with their URLs cached, then each processing
 * request is sent and its downloaded result is kept until cleanup. PrepareTemplate sets
 * TemplateName from the upload, so it has to run before processing requests. Each step first sets
 * the shared client's Timeout to its own upload or processing timeout. Results pile up across
 * processing calls and are disposed only in AfterProcessing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using MoreLinq;

using PhotoTestTool2;
using PhotoTestTool2.Logging;
using PhotoTestTool2.Project;
using PhotoTestTool2.Properties;

using RestSharp;

namespace PhotoTestTool2.Processing
{
	public class RemoteProcessing : ProcessingBase
	{
		/// <summary>
		/// Shared by every step. Its Timeout is reassigned before each upload or request, so the
		/// value in force is whichever step set it last.
		/// </summary>
		protected PhotoTestTool2.Processing.RemoteProcessingInternals.ProcessingClient client;

		private static Microsoft.Extensions.Logging.ILogger Log { get { return CoreLog.For(DiagnosticLogCategories.For<RemoteProcessing>(DiagnosticArea.Processing)); } }

		/// <summary>
		/// Holds the result of every processing request, failed ones included, so that
		/// AfterProcessing can dispose them and delete their temporary files.
		/// </summary>
		protected List<PhotoTestTool2.Processing.RemoteProcessingInternals.ProcessingClientResult> Results = new List<PhotoTestTool2.Processing.RemoteProcessingInternals.ProcessingClientResult>();

		protected TestImageUploadCache URLCache = new TestImageUploadCache();

        public TimeSpan ProcessingTimeout { get; set; } = PhotoTestTool2.Processing.RemoteProcessingInternals.ProcessingClient.DefaultTimeout;

		public TimeSpan TemplateUploadTimeout { get; set; } = PhotoTestTool2.Processing.RemoteProcessingInternals.ProcessingClient.DefaultTimeout;

		public TimeSpan TestPhotoUploadTimeout { get; set; } = PhotoTestTool2.Processing.RemoteProcessingInternals.ProcessingClient.DefaultTimeout;

		public RemoteProcessing()
		{
			this.client = new PhotoTestTool2.Processing.RemoteProcessingInternals.ProcessingClient("http://worker.ws.example/", "some_secret");
		}

		public RemoteProcessing(string processingHost)
		{
			this.client = new PhotoTestTool2.Processing.RemoteProcessingInternals.ProcessingClient(processingHost, "some_secret");
		}

		public static List<string> GetGraphicLayersPaths(PhotoTestTool2.TemplateExport.TemplateInfo template, List<string> usedFilePaths)
		{
			// Only file names are kept, relative to the resources folder. For example, one used
			// file "C:\res\logo.png" and two subsizes give three paths: "logo.png", plus
			// "logo.png" joined under each folder name that Subsizes.FolderName returns.
			List<string> paths = (from x in usedFilePaths select Path.GetFileName(x)).ToList();
			List<string> files = (from size in template.Subsizes from filename in paths select Path.Combine(PhotoTestTool2.Xml.Subsizes.FolderName(size), filename)).ToList();
			paths.AddRange(files);
			return paths;
		}

		public static List<string> GetLayersPaths(PhotoTestTool2.TemplateExport.TemplateInfo template, List<string> usedFilePaths, string inserttemplateXmlPath, string metaDataPath, bool animated = false, string animationTemplatePath = null)
		{
			List<string> paths = GetGraphicLayersPaths(template, usedFilePaths);

			// The template XML and metadata names come after the graphic layers. The animation
			// template name is added only for animated projects.
			paths.Add(Path.GetFileName(inserttemplateXmlPath));
			paths.Add(Path.GetFileName(metaDataPath));

			if(animated)
			{
				paths.Add(Path.GetFileName(animationTemplatePath));
			}

			return paths;
		}

		public override PreparationResult PrepareTemplate(List<string> layers, string resourcesPath, CancellationToken token)
		{
			PreparationResult result = new PreparationResult();
			client.Timeout = TemplateUploadTimeout;
			Log.LogInformation("PrepareTemplate: uploading {Count} template file(s) from {ResourcesPath}. Timeout={Timeout}", layers.Count, resourcesPath, TemplateUploadTimeout);
			var sw = System.Diagnostics.Stopwatch.StartNew();
			var uploadOut = this.client.uploadTemplate(layers, resourcesPath, token);
			result.Success = uploadOut.Success;
			// TemplateName is copied even when the upload fails, and later processing requests log
			// whatever value it holds.
			this.TemplateName = uploadOut.TemplateName;
			result.ErrorMessage = uploadOut.ErrorMessage;
			Log.LogInformation("PrepareTemplate: upload finished in {ElapsedMs} ms. Success={Success}, TemplateName={TemplateName}, Error={Error}, TokenCancelled={TokenCancelled}", sw.ElapsedMilliseconds, result.Success, this.TemplateName, result.ErrorMessage, token.IsCancellationRequested);
			return result;
		}

		public override PreparationResult PrepareTemplate(PhotoTestTool2.TemplateExport.TemplateInfo template, Ptt2Project project, CancellationToken token)
		{
			// Generates the template XML into the project's resources folder. The generator's
			// output paths then decide which files are uploaded.
			PhotoTestTool2.Xml.TemplateResourcesGenerator.GenerationResult genOut = PhotoTestTool2.Xml.TemplateResourcesGenerator.GenerateTemplateXML(project.ResourcesPath, project, template, this.CompilerSettings);

			List<string> layers = GetLayersPaths(template, genOut.UsedFilePaths, genOut.InserttemplateXmlPath, genOut.MetaDataPath, project.IsAnimated, genOut.AnimationTemplatePath);

			return PrepareTemplate(layers, project.ResourcesPath, token);
		}

		protected override string PrepareTestImage(string path, PhotosPreparationResult result)
		{
			string url;
			// A hit requires the photo file's last write time to still match the one recorded when
			// it was cached.
			if(this.URLCache.TryGetValue(path, out url)) 
			{
				Log.LogDebug("PrepareTestImage: {Path} found in the upload cache: {Url}", path, url);
				return url;
			}
			this.client.Timeout = this.TestPhotoUploadTimeout;
			Log.LogInformation("PrepareTestImage: uploading {Path}. Timeout={Timeout}", path, this.TestPhotoUploadTimeout);
			var sw = System.Diagnostics.Stopwatch.StartNew();
			var retOut = this.client.UploadTestImage(path);
			if(retOut.Success)
			{
				Log.LogInformation("PrepareTestImage: {Path} uploaded in {ElapsedMs} ms to {Url}", path, sw.ElapsedMilliseconds, retOut.UploadedImageUrl);
				// Only successful uploads are cached. On failure, null is returned and a formatted
				// message goes into result.ErrorMessages, so a later call tries the upload again.
				this.URLCache.Add(path, retOut.UploadedImageUrl);
				return retOut.UploadedImageUrl;
			}
			Log.LogError("PrepareTestImage: upload of {Path} failed after {ElapsedMs} ms: {Error}", path, sw.ElapsedMilliseconds, retOut.ErrorMessage);
			result.ErrorMessages.Add(string.Format(StringResources.MainFormMBPhotoUploadErrorFmt1, retOut.ErrorMessage));
			return null;
		}

		protected override async Task<ProcessingResult> ProcessTemplateAsync(string templateXml, CancellationToken token)
		{
			ProcessingResult result = new ProcessingResult();
			client.Timeout = this.ProcessingTimeout;
			Log.LogInformation("ProcessTemplateAsync: sending processing request. Timeout={Timeout}, TemplateName={TemplateName}", this.ProcessingTimeout, this.TemplateName);
			var sw = System.Diagnostics.Stopwatch.StartNew();
			var currentResult = await client.ProcessTemplateAsync(templateXml, token).ConfigureAwait(false);
			// Stored before success is checked, so that every result gets disposed later.
			this.Results.Add(currentResult);
			// A cancelled token counts as success whatever the client returned, so cancellation is
			// not reported as an error. Otherwise success needs both a successful request and a
			// downloaded result. When it fails, the error comes from the client's message first
			// and from the download status second.
			result.Success = (currentResult.Success && currentResult.ResultDownloaded) || token.IsCancellationRequested;
			result.ResultPath = currentResult.ResultPath;
			result.Duration = currentResult.Duration;
			if(!currentResult.Success)
			{
				result.ErrorMessage = currentResult.ErrorMessage;
			}
			else if(!currentResult.ResultDownloaded)
			{
				result.ErrorMessage = currentResult.ResultDownloadStatus;
			}
			Log.LogInformation("ProcessTemplateAsync: finished in {ElapsedMs} ms. Success={Success}, ClientSuccess={ClientSuccess}, ClientError={ClientError} ResultDownloaded={ResultDownloaded}, DownloadStatus={DownloadStatus}, ResultUrl={ResultUrl}, ResultPath={ResultPath}, Error={Error}, TokenCancelled={TokenCancelled}", sw.ElapsedMilliseconds, result.Success, currentResult.Success, currentResult.ErrorMessage, currentResult.ResultDownloaded, currentResult.ResultDownloadStatus, currentResult.ResultUrl, currentResult.ResultPath, result.ErrorMessage, token.IsCancellationRequested);
			return result;
		}

		public override void AfterProcessing()
		{
			Log.LogDebug("AfterProcessing: disposing {Count} processing result(s) (temporary result files will be deleted)", this.Results.Count);
			foreach(var result in this.Results) 
			{
				result.Dispose(); // This will delete resultfiles that were stored as temporary files.
			}
			// Emptied so that a later AfterProcessing does not dispose the same results again.
			this.Results.Clear();
		}

		/// <summary>
		/// Has nothing to release; result files are handled in AfterProcessing.
		/// </summary>
		public override void ClearUp() { }

        protected class TestImageUploadCache
        {
            private readonly ConcurrentDictionary<string, CacheItem> cache = new ConcurrentDictionary<string, CacheItem>();

            public void Add(string path, string url)
            {
                // The indexer replaces any existing entry for the path. The file's write time is
                // read now, after the upload, by the CacheItem constructor.
                cache[path] = new CacheItem(url, path);
            }

            public bool TryGetValue(string path, out string url)
            {
                url = null;

                if (cache.TryGetValue(path, out var item))
                {
                    // If the times differ, this returns false with url null. The stale entry stays
                    // in the cache until the next Add for the same path overwrites it.
                    if (new FileInfo(path).LastWriteTimeUtc.Equals(item.LastModifiedUtc))
                    {
                        url = item.Url;
                        return true;
                    }
                }

                return false;
            }

            private class CacheItem
            {
                public string Url { get; }
                public DateTime LastModifiedUtc { get; }

                public CacheItem(string url, string path)
                {
                    Url = url;
                    // This time is the reference that TryGetValue compares against the file's
                    // current write time.
                    LastModifiedUtc = new FileInfo(path).LastWriteTimeUtc;
                }
            }
        }
    }
}
