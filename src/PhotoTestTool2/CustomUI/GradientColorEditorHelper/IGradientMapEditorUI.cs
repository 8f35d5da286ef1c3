/*
 * Defines what a gradient map editor view must offer. It shows the PSD preset feature state and
 * adds presets, sets each preset's preview state or image path, shows the main preview or an error
 * message, toggles progress and updates sliders from color stops. It also reads back the current
 * color points and the selected preset. It generates a preview asynchronously for a template and
 * image path, using a detector version provider and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PhotoTestTool2.Methods;
using static PhotoTestTool2.Methods.SQMethodGradientMap;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.CustomUI.GradientColorEditorHelper;

public interface IGradientMapEditorUI
{
    void SetPsdPresetsFeatureState(PsdPresetsFeatureState state);
    void AddPsdPresets(IEnumerable<GradientMap> gradientMaps);
    /// <summary>
    /// Two overloads: this one sets a preset's preview to a PreviewState, and the next one supplies
    /// a generated image path instead.
    /// </summary>
    void SetPresetPreviewState(GradientMap item, PreviewState state);
    void SetPresetPreviewState(GradientMap item, string previewImagePath);
    List<ColorPoint> GetCurrentValue();
    void SetMainPreview(string path);
    void SetMainPreviewError(string errorMessage);
    bool ProgressVisible { get; set; }
    void UpdateSliderState(IEnumerable<ColorPoint> colorStops);
    GradientMap SelectedPreset { get; }
    Task<ProcessingResult> GeneratePreviewAsync(TemplateInfo template, string imagePath, IDetectorVersionProvider detectorVersionProvider, CancellationToken token);
}
