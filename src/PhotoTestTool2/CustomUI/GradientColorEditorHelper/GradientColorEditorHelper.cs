/*
 * Drives a gradient map editor dialog: it fills the UI with presets from an optional provider,
 * renders previews for the current color points and for each usable preset, and applies presets to
 * the sliders. Every preview builds a temporary template holding one gradient map method, passes
 * it to the UI with a shared source image for processing, and then cleans the template up. Preset
 * previews run once, throttled, under one token; the main preview restarts on each request under a
 * fresh token, so only the latest result reaches the UI. Callers should call CancelAll, await
 * WaitAsync, then Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MoreLinq;
using PhotoTestTool2.Core;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Parallelism;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Processing;
using PhotoTestTool2.TemplateExport;
using SystemDialogs;
using static PhotoTestTool2.Methods.SQMethodGradientMap;

#nullable enable
namespace PhotoTestTool2.CustomUI.GradientColorEditorHelper
{
	public class GradientColorEditorHelper : IDisposable
	{
		/// <summary>
		/// Resolved in the type initializer, so FileResourcesPathResolver.Resolver must be set
		/// before this class is first used, or the type fails to initialize.
		/// </summary>
		private static readonly string previewSourceImagePath = FileResourcesPathResolver.Resolve("Data", "GradientMapPalette.png");

		private readonly IGradientMapEditorUI editorUI;
		private readonly IMessageBoxProvider messageBoxProvider;
		private readonly List<ColorPoint> value;
		private readonly Project.IDetectorVersionProvider detectorVersionProvider;
		private readonly IItemsProviderEx<GradientMap>? gradientMapProvider;
		static private Size? previewSize;

		/// <summary>
		/// Never replaced; once cancelled it also marks the whole helper as shut down for
		/// ThrowIfCancelled.
		/// </summary>
		private readonly CancellationTokenSource presetsCts = new CancellationTokenSource();
		/// <summary>
		/// Replaced on each main preview request, so it always belongs to the newest request.
		/// </summary>
		private CancellationTokenSource previewCts = new CancellationTokenSource();
		private readonly CustomTemplateCreator templateCreator = new CustomTemplateCreator();

		/// <summary>
		/// Start as completed tasks, so WaitAsync works even if no preview was ever started.
		/// </summary>
		private Task taskPresetsPreviews = Task.CompletedTask;
		private Task taskMainPreview = Task.CompletedTask;

		public GradientColorEditorHelper(IGradientMapEditorUI editorUI, IMessageBoxProvider messageBoxProvider, List<ColorPoint> value, ITypeDescriptorContext context, IServiceProvider provider)
		{
			this.editorUI = editorUI;
			this.messageBoxProvider = messageBoxProvider;
			this.value = value;
			// The detector version provider is required and its absence throws; the gradient map
			// provider is optional, and a null one disables presets.
			detectorVersionProvider = (Project.IDetectorVersionProvider)provider.GetService(typeof(Project.IDetectorVersionProvider)) ?? throw new InvalidOperationException();
			gradientMapProvider = (IItemsProviderEx<GradientMap>?)provider.GetService(typeof(IItemsProviderEx<GradientMap>));
		}

		public void UIReady()
		{
			editorUI.UpdateSliderState(value);

			var psdPresetsState = gradientMapProvider is null
				? PsdPresetsFeatureState.NoProvider
				: (gradientMapProvider.Supported ? PsdPresetsFeatureState.Supported : PsdPresetsFeatureState.NotSupported);

			editorUI.SetPsdPresetsFeatureState(psdPresetsState);

			// Preset previews start only when the provider reports support; the task is kept for
			// WaitAsync.
			if (psdPresetsState == PsdPresetsFeatureState.Supported)
			{
				taskPresetsPreviews = FillGradientPresetsAsync(gradientMapProvider!.GetItems(), presetsCts.Token);
			}
		}

		public async Task WaitAsync()
		{
			Task[] tasks = [taskPresetsPreviews, taskMainPreview];
			await Task.WhenAll(tasks);
		}

		public void CancelAll()
		{
			presetsCts.Cancel();
			previewCts.Cancel();
		}

		/// <summary>
		/// Adds every preset to the UI, marks fully and partially supported ones as in progress and
		/// unsupported ones as not applicable, then renders previews for the first group with at
		/// most the provider's degree of parallelism running at once. E.g. five presets with one
		/// unsupported give four preview jobs. Cancellation ends quietly; any other error is shown
		/// once in a message box.
		/// </summary>
		private async Task FillGradientPresetsAsync(IEnumerable<GradientMap> data, CancellationToken token)
		{
			try
			{
				GradientMap[] dataArr = data as GradientMap[] ?? data.ToArray();

				editorUI.AddPsdPresets(dataArr);

#pragma warning disable CC0105 // Modifier is not valid for this item
#pragma warning disable SA1009 // Closing parenthesis should be spaced correctly
				// Grouping from the enum values rather than from the maps gives every
				// GradientSupport key an entry, empty when no preset has that support, so the
				// three lookups below never miss.
				Dictionary<GradientSupport, IEnumerable<GradientMap>> dataFiltered = Enum.GetValues<GradientSupport>().Distinct()
							.GroupJoin(
								dataArr,
								x => x,
								x => x.IsFullSupportedGradient().Item1,
								(supported, grads) => (Supported: supported, Grads: grads)
							)
							.ToDictionary(x => x.Supported, x => x.Grads);
#pragma warning restore SA1009 // Closing parenthesis should be spaced correctly
#pragma warning restore CC0105 // Modifier is not valid for this item

				GradientMap[] gradientMaps = [.. dataFiltered[GradientSupport.FullSupport], .. dataFiltered[GradientSupport.PartiallySupported]];

				gradientMaps.ForEach(x => editorUI.SetPresetPreviewState(x, PreviewState.InProgress));
				dataFiltered[GradientSupport.Unsupported].ForEach(x => editorUI.SetPresetPreviewState(x, PreviewState.NotApplicable));

				using ProcessingMaxDegreeOfParallelismProvider dopProvider = new ProcessingMaxDegreeOfParallelismProvider();
				dopProvider.UseLocalProcessing = OperatingSystem.IsWindows();
				using SemaphoreSlim throttler = new SemaphoreSlim(dopProvider.GetMaxDegreeOfParallelism());

				// Each job checks the token and waits for a semaphore slot; finally releases the
				// slot even if the preview throws or is cancelled.
				List<Task> tasks = gradientMaps.Select(async gradientMap =>
				{
					token.ThrowIfCancellationRequested();

					await throttler.WaitAsync(token);

					try
					{
						await GeneratePreviewAsync(gradientMap, token);
					}
					finally
					{
						_ = throttler.Release();
					}
				}).ToList();

				await Task.WhenAll(tasks);
			}
			catch (OperationCanceledException)
			{
				// do nothing
			}
			catch (Exception ex)
			{
				string text = string.Format(StringResources.GradientColorEditorGradientMapFillErrorFmt1, ex.Message);
				_ = messageBoxProvider.Show(text, StringResources.MBTitleError, UserResponseOption.Ok, MessageType.Error, MessageDefaultButton.Button1);
			}
		}

		private async Task<TemplateInfo?> CreateTemplateAsync(List<ColorPoint> colorPoints, CancellationToken token)
		{
			SQMethodGradientMap sqmGradientMap = new SQMethodGradientMap()
			{
				ColorPoints = colorPoints
			};

			// Every preview template uses this fixed 100 by 100 size.
			GeometryPrimitives.SizeD templateSize = new(100, 100);

			return await templateCreator.CreateTemplateAsync(
				templateSize,
				[sqmGradientMap],
				token);
		}

		/// <summary>
		/// Cancels and disposes the previous token source and installs a new one, so an older run
		/// still in progress returns without touching the UI. Returns false when a preset is
		/// selected and the current points differ from it, otherwise true, after the new preview
		/// has finished.
		/// </summary>
		public async Task<bool> GeneratePreviewWithProgressAsync()
		{
			ThrowIfCancelled();

			bool retVal = true;
			editorUI.ProgressVisible = true;

			CancellationTokenSource prevCts = previewCts;
			prevCts.Cancel();
			prevCts.Dispose();

			CancellationTokenSource cts = previewCts = new CancellationTokenSource();

			Task taskExistedPrevPreview = taskMainPreview;
			Task task = GeneratePreviewAsync(cts.Token);
			// An earlier run that has not completed successfully is kept alongside the new one, so
			// WaitAsync still waits for it.
			taskMainPreview = taskExistedPrevPreview.IsCompletedSuccessfully
				? task
				: Task.WhenAll([taskExistedPrevPreview, task]);

			//checking the current values against the ones from the selected preset
			GradientMap? gradientMap = editorUI.SelectedPreset;

			if (gradientMap is not null)
			{
				List<ColorPoint> presetColorPoints = gradientMap.GetColorPoints();
				List<ColorPoint> currentColorPoints = editorUI.GetCurrentValue();
				if (!presetColorPoints.SequenceEqual(currentColorPoints, ColorPoint.PointsComparer))
				{
					retVal = false;
				}
			}

			await task;
			// Only the newest request hides progress: if calls A then B overlap, A finishes when
			// its source is no longer current, so the indicator stays until B finishes.
			if (cts == previewCts)
			{
				editorUI.ProgressVisible = false;
			}

			return retVal;
		}
		/// <summary>
		/// Reads the source image's dimensions with ImageSharp's Identify on first access and
		/// caches them for all instances.
		/// </summary>
		public static Size PreviewSize => previewSize ??= GetPreviewSize();

		static private Size GetPreviewSize()
		{
			SixLabors.ImageSharp.IImageInfo info = SixLabors.ImageSharp.Image.Identify(previewSourceImagePath);
			return new Size(info.Width, info.Height);
		}

		/// <summary>
		/// A null result or a cancelled token leaves the preview untouched, so a superseded run
		/// cannot overwrite a newer image.
		/// </summary>
		private async Task GeneratePreviewAsync(CancellationToken token)
		{
			List<ColorPoint> colorPoints = editorUI.GetCurrentValue();
			ProcessingResult? result = await GeneratePreviewImplAsync(colorPoints, token);
			if (result is null || token.IsCancellationRequested)
			{
				// do nothing
				return;
			}

			if (result.Success)
			{
				editorUI.SetMainPreview(result.ResultPath);
			}
			else
			{
				editorUI.SetMainPreviewError(result.ErrorMessage);
			}
		}

		/// <summary>
		/// Unlike the main preview, a null result from a run that was not cancelled shows as an
		/// error state for that preset.
		/// </summary>
		private async Task GeneratePreviewAsync(GradientMap gradientMap, CancellationToken token)
		{
			ProcessingResult? result = await GeneratePreviewImplAsync(gradientMap.GetColorPoints(), token);
			if (token.IsCancellationRequested)
			{
				// do nothing
				return;
			}

			if (result is not null && result.Success)
			{
				editorUI.SetPresetPreviewState(gradientMap, result.ResultPath);
			}
			else
			{
				editorUI.SetPresetPreviewState(gradientMap, PreviewState.Error);
			}
		}

		/// <summary>
		/// Rejects calls after CancelAll, creates a template, passes it to the UI for processing,
		/// and returns null when no template was created or the token was cancelled during
		/// processing. The finally block cleans the template up whichever way the method exits.
		/// </summary>
		private async Task<ProcessingResult?> GeneratePreviewImplAsync(List<ColorPoint> colorPoints, CancellationToken token)
		{
			ThrowIfCancelled();

			TemplateInfo? template = null;

			try
			{
				template = await CreateTemplateAsync(colorPoints, token);

				if (template is null)
				{
					return null;
				}

				ProcessingResult? result = await editorUI.GeneratePreviewAsync(template, previewSourceImagePath, detectorVersionProvider, token);

				if (token.IsCancellationRequested)
				{
					return null;
				}

				return result;
			}
			finally
			{
				if (template is not null)
				{
					templateCreator.CleanupTemplate(template);
				}
			}
		}

		private void ThrowIfCancelled()
		{
			if (presetsCts.IsCancellationRequested)
			{
				throw new InvalidOperationException("Do not initiate new background calls after CancelAll call. Use WaitAsync to wait background tasks to complete then dispose instance.");
			}
		}

		/// <summary>
		/// Returns true only after updating the sliders: fully supported presets apply directly,
		/// partially supported ones apply unless the user cancels the confirmation, and unsupported
		/// ones show an error and are not applied; a null preset returns false.
		/// </summary>
		public bool ApplyPsdPreset(GradientMap? gradientMap)
		{
			if (gradientMap is null)
			{
				return false;
			}

			(GradientSupport supported, string msg) = gradientMap.IsFullSupportedGradient();

			if (supported == GradientSupport.PartiallySupported)
			{
				if (messageBoxProvider.Show(msg, StringResources.MBTitleConfirm, UserResponseOption.OkCancel, MessageType.Warning, MessageDefaultButton.Button1, StringResources.GradientColorEditorFromPSDHelpLink) == UserResponse.Cancel)
				{
					return false;
				}
			}
			else if (supported == GradientSupport.Unsupported)
			{
				_ = messageBoxProvider.Show(msg, StringResources.MBTitleError, UserResponseOption.Ok, MessageType.Error, MessageDefaultButton.Button1, StringResources.GradientColorEditorFromPSDHelpLink);
				return false;
			}

			editorUI.UpdateSliderState(gradientMap.GetColorPoints());

			return true;
		}

		/// <summary>
		/// Does nothing without a provider; otherwise opens the help link when presets are
		/// supported, or shows the minimum version from AdjustmentLayerUtils that supports them.
		/// </summary>
		public void ShowHelp()
		{
			if (gradientMapProvider is null)
			{
				return;
			}

			if (gradientMapProvider.Supported)
			{
				SysLib.SystemUtils.OpenHyperlink(StringResources.GradientColorEditorFromPSDHelpLink);
			}
			else
			{
				string text = string.Format(StringResources.GradientColorEditorHelperShowHelpOldPhotoshopInfo, AdjustmentLayerUtils.MinPsdGradientMapSupportedVersion);
				_ = messageBoxProvider.Show(text, string.Empty, UserResponseOption.Ok, MessageType.Info, MessageDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Disposes the current preview token source and the template creator; call this after
		/// WaitAsync so that no running preview still uses them.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				presetsCts.Dispose();
				previewCts.Dispose();
				templateCreator.Dispose();
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
