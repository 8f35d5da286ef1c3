/*
 * Puts a local and a remote processing backend behind one object for the UI, selecting between
 * them with UseLocalProcessing and turning failures into logged, user-visible errors instead of
 * exceptions. A run goes BeforeProcessing, which uploads the template only while
 * ShouldUploadTemplateAgain is set, then ProcessImagesAsync for each set of test images, then
 * AfterProcessing. ClearUp and Dispose act on both backends. Remote timeouts and local worker S3
 * timeouts are copied from application settings at construction and again whenever the matching
 * setting changes, through a PropertyChanged subscription that Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Photoshop;
using SystemDialogs;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Logging;
using PhotoTestTool2.Parallelism;
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Project;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Processing
{
    public class UIAwareProcessing : IDisposable
    {
        private static Microsoft.Extensions.Logging.ILogger Log => CoreLog.For(DiagnosticLogCategories.For<UIAwareProcessing>(DiagnosticArea.Processing));

        public UIAwareProcessing(IUserInteractionProvider userInteractionProvider)
            : this(userInteractionProvider, null) { }
		private readonly ProcessingMaxDegreeOfParallelismProvider maxDegreeOfParallelismProvider = new ProcessingMaxDegreeOfParallelismProvider();

        public bool ShouldUploadTemplateAgain { get; set; } = true;


        public UIAwareProcessing(IUserInteractionProvider userInteractionProvider, string processingHost)
        {
            this.UserInteractionProvider = userInteractionProvider ?? throw new ArgumentNullException(nameof(userInteractionProvider));

			if (processingHost is not null)
			{
				if (!Uri.TryCreate(processingHost, UriKind.Absolute, out var url) || url?.PathAndQuery != "/")
					throw new ArgumentException("processingHost should be absolute uri without path (like <protocol>://<host>[:<port>]/)", nameof(processingHost));
			}

			if (processingHost is not null)
			{
				this.local = new LocalProcessing(new ptBrokerSettings.BrokerSettings { BrokerHost = processingHost });
				this.remote = new RemoteProcessing(processingHost);
			}
			else
			{
				this.local = new LocalProcessing();
				this.remote = new RemoteProcessing();
			}
			// Timeouts are pushed before the settings subscription, so both backends start from
			// the current settings values even if no setting ever changes.
			this.UpdateTimeouts(TimeoutUpdateMask.All);

			// The static Settings.Default keeps a reference to this instance until Dispose
			// unsubscribes it.
			Settings.Default.PropertyChanged += Default_PropertyChanged;
		}

        public IUserInteractionProvider UserInteractionProvider { get; }

        private bool useLocalProcessing;
        public bool UseLocalProcessing { 
            get => useLocalProcessing;
            set
            {
                useLocalProcessing = value;
                // Kept in step so GetMaxDegreeOfParallelism reflects the backend in use.
                this.maxDegreeOfParallelismProvider.UseLocalProcessing = value;
            }
        }

        protected readonly LocalProcessing local;
        protected readonly RemoteProcessing remote;
        /// <summary>
        /// Chosen on every access, so changing UseLocalProcessing between calls switches backends;
        /// ShouldUploadTemplateAgain is a single flag shared by both.
        /// </summary>
        protected ProcessingBase CurrentProcessing => this.UseLocalProcessing ? local : remote;

        public CompilerSettings CompilerSettings
        {
            get { return this.CurrentProcessing.CompilerSettings; }
            // The setter writes to both backends so switching UseLocalProcessing keeps the same
            // settings; the getter reads only the current one.
            set { this.local.CompilerSettings = value; this.remote.CompilerSettings = value; }
        }

        private void ReportProcessingError(string message)
        {
            Log.LogError("Processing error reported to the user: {Message}", message);
            // An error collector queues the message instead of a dialog. The analytics event is
            // sent only in that branch because ShowErrorMessageBox sends its own.
            if (UserInteractionProvider is IErrorCollector reporter)
            {
                GA.ProcessingEvent.Send("error", "MessageBox", message);
                reporter.ReportError(message);
            }
            else
            {
                ShowErrorMessageBox(message);
            }
            
        }

        internal void ShowErrorMessageBox(string message, string caption = null)
        {
            Log.LogError("Showing error message box: {Message}", message);
			GA.ProcessingEvent.Send("error", "MessageBox", message);
			if (UserInteractionProvider is null)
				throw new NullReferenceException($"{nameof(this.UserInteractionProvider)}");
			UserInteractionProvider.Show(message, caption ?? StringResources.MBTitleError, UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1, null);
		}

        /// <summary>
        /// Clears errors an IErrorCollector kept from the last run, then returns false when the
        /// template is null, the resources folder is missing, the upload fails or the token is
        /// cancelled during upload. Each case shows a message box except cancellation.
        /// </summary>
        public bool BeforeProcessing(TemplateInfo template, Ptt2Project project, CancellationToken token)
        {
            Log.LogInformation(
                "BeforeProcessing: UseLocalProcessing={UseLocalProcessing}, ShouldUploadTemplateAgain={ShouldUploadTemplateAgain}, Processing={ProcessingType}",
                this.UseLocalProcessing, this.ShouldUploadTemplateAgain, this.CurrentProcessing.GetType().Name);

            if (UserInteractionProvider is IErrorCollector reporter)
                reporter.Reset();

            if (template == null)
            {
                Log.LogWarning("BeforeProcessing: template is null");
                ShowErrorMessageBox(StringResources.MainFormMBReloadPSDFirst);
                return false;
            }

            // The flag is cleared after a successful upload so later runs skip it, and stays set
            // on failure or cancellation so the next run tries again.
            if (this.ShouldUploadTemplateAgain)
            {
                if (!Directory.Exists(project.ResourcesPath))
                {
                    Log.LogWarning("BeforeProcessing: resources directory {ResourcesPath} does not exist", project.ResourcesPath);
                    ShowErrorMessageBox(StringResources.MainFormMBNoResourcesReloadPSD);
                    return false;
                }

                Log.LogInformation("BeforeProcessing: preparing (uploading) the template");
                var sw = Stopwatch.StartNew();
                var uploadResult = this.CurrentProcessing.PrepareTemplate(template, project, token);
                Log.LogInformation(
                    "BeforeProcessing: template prepared in {ElapsedMs} ms. Success={Success}, Error={Error}, TemplateName={TemplateName}, TokenCancelled={TokenCancelled}",
                    sw.ElapsedMilliseconds, uploadResult.Success, uploadResult.ErrorMessage, this.CurrentProcessing.TemplateName, token.IsCancellationRequested);
                // Checked before the upload result, so a cancelled upload returns false silently
                // and leaves the flag set.
                if (token.IsCancellationRequested)
                {
                    Log.LogWarning("BeforeProcessing: pipeline token is cancelled after template preparation -> returning false");
                    return false;
                }
                if (uploadResult.Success)
                {
                    this.ShouldUploadTemplateAgain = false;
                }
                else
				{
                    ShowErrorMessageBox(string.Format(StringResources.MainFormMBTemplateUploadErrorFmt1, uploadResult.ErrorMessage));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// ResultPath is null whenever processing failed; the implicit conversion lets callers use
        /// the wrapper as the path string.
        /// </summary>
        public readonly record struct ProcessingResultWrapper(string? ResultPath, TimeSpan? Duration = null)
        {
            public static implicit operator string?(ProcessingResultWrapper wrapper) => wrapper.ResultPath;
        }

        /// <summary>
        /// Uploads the test images, then asks the current backend to process them in the given
        /// format. A failure in either step is logged, formatted with the first image path and
        /// reported, never thrown; the result then has a null path and no duration. For example, an
        /// upload failing with errors "a" and "b" is reported as "a\r\nb" against the first image.
        /// </summary>
        public async Task<ProcessingResultWrapper> ProcessImagesAsync(CollageMethod collage, IEnumerable<string> images, ResultFormat resultFormat, CancellationToken token)
        {
            string? err = null;
            // Materialized once so Count, the upload and FirstOrDefault all see the same items
            // without enumerating the source again.
            var testImages = images as IReadOnlyCollection<string> ?? images.ToList();
            images = testImages;

            Log.LogInformation(
                "ProcessImagesAsync: preparing (uploading) {Count} test image(s): {Images}. Processing={ProcessingType}",
                testImages.Count, testImages, this.CurrentProcessing.GetType().Name);
            var swPrep = Stopwatch.StartNew();
            var uploadRes = this.CurrentProcessing.PrepareTestImages(collage, images);
            Log.LogInformation(
                "ProcessImagesAsync: test images prepared in {ElapsedMs} ms. Success={Success}, Errors={Errors}, Urls={Urls}",
                swPrep.ElapsedMilliseconds, uploadRes.Success, uploadRes.ErrorMessages, uploadRes.ipc?.ImageURLs.Select(x => x.URL).ToList());

            string? resultPath = null;
            TimeSpan? duration = null;
            string? firstPath = images.FirstOrDefault();
            if (uploadRes.Success)
            {
                // The format goes onto the call object built by the upload step, which is why the
                // upload has to succeed first.
                uploadRes.ipc.ResultFormat = resultFormat;
                Log.LogInformation(
                    "ProcessImagesAsync: sending processing request. ResultFormat={ResultFormat}, TokenCancelled={TokenCancelled}",
                    resultFormat, token.IsCancellationRequested);
                swPrep.Restart();
                var res = await this.CurrentProcessing.ProcessTemplateAsync(uploadRes.ipc, token).ConfigureAwait(false);
                Log.LogInformation(
                    "ProcessImagesAsync: processing finished in {ElapsedMs} ms. Success={Success}, ResultPath={ResultPath}, ServerDuration={ServerDuration}, Error={Error}, TokenCancelled={TokenCancelled}",
                    swPrep.ElapsedMilliseconds, res.Success, res.ResultPath, res.Duration, res.ErrorMessage, token.IsCancellationRequested);
                if (res.Success)
                {
                    resultPath = res.ResultPath;
                    duration = res.Duration;
                }
                else
                    err = res.ErrorMessage;
            }
            else
                err = string.Join("\r\n", uploadRes.ErrorMessages);

            if (err != null)
            {
                Log.LogError(
                    "ProcessImagesAsync: processing of {FirstPath} failed. Error={Error}, TokenCancelled={TokenCancelled}",
                    firstPath, err, token.IsCancellationRequested);
                err = string.Format(StringResources.MainFormMBProcessingErrorFmt2, firstPath, err);
                ReportProcessingError(err);

                return new(resultPath);
            }

            return new(resultPath, duration);
        }

        /// <summary>
        /// Single-image shortcut that takes the first element of the list the batch overload
        /// returns.
        /// </summary>
        public RemoteProcessingInternals.TestImageUploadResults UploadImages(string image) =>
            this.UploadImages(new[] { image })[0];
        public List<RemoteProcessingInternals.TestImageUploadResults> UploadImages(IEnumerable<string> images)
        {
            // Always uses the remote backend, whatever UseLocalProcessing says, with an empty
            // CollageMethod. On success results are sorted by each URL's Order; on failure there
            // is one result per input image, each with a null URL and the joined error messages.
            var uploadRes = this.remote.PrepareTestImages(new(), images as string[] ?? images.ToArray()); 
            return uploadRes.Success
                ? uploadRes.ipc.ImageURLs
                    .OrderBy(x => x.Order)
                    .Select(x => new RemoteProcessingInternals.TestImageUploadResults(x.URL))
                    .ToList()
                : Enumerable.Range(0, images.ToArray().Length)
                    .Select(x => new RemoteProcessingInternals.TestImageUploadResults(null, string.Join(Environment.NewLine, uploadRes.ErrorMessages)))
                    .ToList();
        }

        public void AfterProcessing()
        {
            Log.LogDebug("AfterProcessing: releasing per-run processing resources ({ProcessingType})", this.CurrentProcessing.GetType().Name);
            // Only the currently selected backend releases its per-run resources.
            this.CurrentProcessing.AfterProcessing();
        }

		public void ClearUp()
		{
            Log.LogDebug("ClearUp: clearing up local and remote processing");
            // An IOException from either backend is shown to the user instead of thrown; if the
            // local one throws, the remote one is not cleared.
            try
            {
                this.local.ClearUp();
                this.remote.ClearUp();
            }
            catch (IOException ioe)
            {
                Log.LogError(ioe, "ClearUp failed");
                string message = string.Format(StringResources.MainFormMBClearUpErrorFmt1, ioe.Message);
                ShowErrorMessageBox(message);
            }
		}

        public int GetMaxDegreeOfParallelism() => this.maxDegreeOfParallelismProvider.GetMaxDegreeOfParallelism();

		/// <summary>
		/// Bit flags so one call can refresh any subset of the three timeouts; All is used at
		/// construction.
		/// </summary>
		[Flags]
		protected enum TimeoutUpdateMask
		{
			None            = 0,
			TemplateUpload  = 1 << 0,
			TestPhotoUpload = 1 << 1,
			Processing      = 1 << 2,
			All             = TemplateUpload | TestPhotoUpload | Processing
		}
		/// <summary>
		/// Settings are in milliseconds. Remote timeouts are clamped to at least 1 ms, while the
		/// local S3 upload and download timeouts reuse the test photo setting clamped to at least
		/// 1000. A setting of 200 therefore gives 200 ms remotely and 1000 locally.
		/// </summary>
		private void UpdateTimeouts(TimeoutUpdateMask mask)
		{
			var settings = Settings.Default;
			Log.LogDebug(
				"UpdateTimeouts({Mask}): RPProcessingTimeout={ProcessingTimeoutMs} ms, RPTemplateUploadTimeout={TemplateUploadTimeoutMs} ms, RPTestPhotoUploadTimeout={TestPhotoUploadTimeoutMs} ms",
				mask, settings.RPProcessingTimeout, settings.RPTemplateUploadTimeout, settings.RPTestPhotoUploadTimeout);

			if (mask.HasFlag(TimeoutUpdateMask.Processing))
				this.remote.ProcessingTimeout = TimeSpan.FromMilliseconds(Math.Max(1, settings.RPProcessingTimeout));
			if (mask.HasFlag(TimeoutUpdateMask.TemplateUpload))
				this.remote.TemplateUploadTimeout = TimeSpan.FromMilliseconds(Math.Max(1, settings.RPTemplateUploadTimeout));
			if (mask.HasFlag(TimeoutUpdateMask.TestPhotoUpload))
			{
				this.remote.TestPhotoUploadTimeout = TimeSpan.FromMilliseconds(Math.Max(1, settings.RPTestPhotoUploadTimeout));
				var timeoutMs = Math.Max(1000, settings.RPTestPhotoUploadTimeout);
				this.local.WorkerS3UploadTimeout = timeoutMs; this.local.WorkerS3DownloadTimeout = timeoutMs;
			}
		}

		private void Default_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Refreshes only the timeout whose setting changed; other property names are ignored.
			switch(e.PropertyName)
			{
				case nameof(Properties.Settings.RPProcessingTimeout):
					this.UpdateTimeouts(TimeoutUpdateMask.Processing);
					break;
				case nameof(Properties.Settings.RPTemplateUploadTimeout):
					this.UpdateTimeouts(TimeoutUpdateMask.TemplateUpload);
					break;
				case nameof(Properties.Settings.RPTestPhotoUploadTimeout):
					this.UpdateTimeouts(TimeoutUpdateMask.TestPhotoUpload);
					break;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// All work happens on the managed path: both backends, the parallelism provider and the
		/// settings subscription are released only when disposing is true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
                this.local?.Dispose();
                this.remote?.Dispose();
                this.maxDegreeOfParallelismProvider?.Dispose();

				Settings.Default.PropertyChanged -= this.Default_PropertyChanged;
			}
		}
	}
}
