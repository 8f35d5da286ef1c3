/*
 * Queues test photos on the shared dataflow pipeline and maps each finished job back onto its
 * TestImageInfo. ProcessTestImages turns every photo into its own job and adds it to
 * tasksDataflow. The pipeline, wired up in the constructor, calls BeforeStart first, then
 * TPLProcessElement for each job, then OnTPLDisplayElement with that job's outcome, and
 * AfterProcessing at the end. SettingsChanged replaces the Processing object when the test host
 * settings change and keeps its local-processing flag.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using SixLabors.ImageSharp;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Project;
using PhotoTestTool2.Parallelism;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.Core {
  public partial class TestTool {
    public delegate void ProcessingFinishedHandler(AggregateException e);
    public delegate void TPLDisplayElementHandler(TPLProcessingInfo<TestImageInfo> tplProcInfo, CancellationToken token);

    public event EventHandler? ProcessingSettingsChanged;
    public event TPLDisplayElementHandler? TPLDisplayElement; 
    public event ProcessingFinishedHandler? ProcessingFinished;

    public UIAwareProcessing Processing { get; private set; }
    public bool IsProcessingInProgress { get; private set; }

    /// <summary>
    /// Passes the request to the pipeline and returns its result unchanged.
    /// </summary>
    public bool CancelProcessing() {
      return tasksDataflow.Cancel();
    }

    // The main window's form: test photos processed without collage texts
    public bool ProcessTestImages(IEnumerable<TestImageInfo> infos) => ProcessTestImages(infos, []);

    /// <summary>
    /// Each photo becomes a separate job with exactly one test image, because TPLProcessElement
    /// rejects jobs with more than one. texts[0] fills Text and texts[1] fills Text2. Any later
    /// entries are ignored, and an empty array leaves both unset. The Select body, including
    /// setting ViewState to Progress, runs when the list is built, so every photo is marked before
    /// anything is queued.
    /// </summary>
    public bool ProcessTestImages(IEnumerable<TestImageInfo> infos, string[] texts) {
      List<ProcessingInfo<TestImageInfo>> descriptors = [.. 
        infos.Select(info => {
          info.ViewState = TestImageInfo.State.Progress;

          CollageMethod collage = new();
          if(texts.Length >= 1) {
            collage.Text = texts[0];
          }
          if(texts.Length >= 2) {
            collage.Text2 = texts[1];
          }
          collage.Animation = Project.IsAnimated;

          return new ProcessingInfo<TestImageInfo>() { 
            collage = collage, 
            testImages = [info], 
            ResultFormat = Project.GetResultFormat()
          };
        })
      ];

      // For an empty input, ok starts false, so the method returns false. Otherwise it stays true
      // only if every Add succeeds. A failed Add does not stop the later jobs from being added.
      bool ok = descriptors.Count > 0;
      foreach(var descriptor in descriptors) {
        ok &= tasksDataflow.Add(new() { procInfo = descriptor });
      }

      return ok;
    }

    /// <summary>
    /// Runs for each queued job and fills its state from the outcome. Cancellation is checked
    /// first, so a cancelled token gives canceled even if a result path came back. After that, a
    /// non-null path means success and a null path means fail.
    /// </summary>
    private async Task<TPLProcessingInfo<TestImageInfo>> TPLProcessElement(TPLProcessingInfo<TestImageInfo> tplProcInfo, CancellationToken token) {
      GA.ProcessingEvent.Send("processing photo", "start");

      var procInfo = tplProcInfo.procInfo;
      if(procInfo.testImages.Length > 1) {
        throw new ArgumentException(StringResources.MainFormExMultiPhoto);
      }

      string[] pathes = [.. procInfo.testImages.Select(x => x.Path)];

      tplProcInfo.resultPath = await Processing.ProcessImagesAsync(
        procInfo.collage,
        pathes,
        procInfo.ResultFormat,
        token).ConfigureAwait(false);

      if(token.IsCancellationRequested) {
        tplProcInfo.state = TPLProcessingState.canceled;
        GA.ProcessingEvent.Send("processing photo", "cancel");
      } else if(tplProcInfo.resultPath != null) {
        tplProcInfo.state = TPLProcessingState.success;
        GA.ProcessingEvent.Send("processing photo", "success");
      } else {
        tplProcInfo.state = TPLProcessingState.fail;
        GA.ProcessingEvent.Send("processing photo", "fail");
      }

      return tplProcInfo;
    }

    /// <summary>
    /// Copies the job state onto the photo. Canceled resets the photo to None. Success stores the
    /// result file with its format and sets Ok. Fail, or any other state, sets Error. The
    /// TPLDisplayElement event is raised only after the photo has been updated.
    /// </summary>
    private void OnTPLDisplayElement(TPLProcessingInfo<TestImageInfo> tplProcInfo, CancellationToken token) {
      TestImageInfo descriptor = tplProcInfo.procInfo.testImages[0];

      switch(tplProcInfo.state) {
        case TPLProcessingState.canceled:
          descriptor.ViewState = TestImageInfo.State.None;
          break;
        case TPLProcessingState.success:
          descriptor.SetProcessedFile(tplProcInfo.resultPath, tplProcInfo.procInfo.ResultFormat);
          descriptor.ViewState = TestImageInfo.State.Ok;
          break;
        default:
          descriptor.ViewState = TestImageInfo.State.Error;
          break;
      }

      TPLDisplayElement?.Invoke(tplProcInfo, token);
    }

    /// <summary>
    /// The returned value tells the pipeline whether to start, and IsProcessingInProgress mirrors
    /// it.
    /// </summary>
    private bool BeforeStart(CancellationToken token) {
      IsProcessingInProgress = beforeImageProcessing(token);
      return IsProcessingInProgress;
    }

    private bool beforeImageProcessing(CancellationToken token) {
      return Processing.BeforeProcessing(Template, Project, token);
    }

    /// <summary>
    /// Photos still in Progress were never reported back, for example after a cancel, so they
    /// return to None before Processing is told the run ended.
    /// </summary>
    private void afterImageProcessing() {
      foreach(var i in TestImages) {
        if(i.ViewState == TestImageInfo.State.Progress) {
          i.ViewState = TestImageInfo.State.None;
        }
      }
      Processing.AfterProcessing();
    }

    /// <summary>
    /// Views are reset and the flag is cleared before the event is raised, so handlers already see
    /// IsProcessingInProgress as false.
    /// </summary>
    private void AfterProcessing(AggregateException ae) {
      afterImageProcessing();
      IsProcessingInProgress = false;
      ProcessingFinished?.Invoke(ae);
    }

    /// <summary>
    /// Only two property changes rebuild Processing: the host address in Settings, or the use-host
    /// flag in SessionSettings. The old instance is disposed before its replacement is created.
    /// UseLocalProcessing is read first so the new instance keeps the same mode.
    /// </summary>
    private void SettingsChanged(object? sender, PropertyChangedEventArgs e) {
      if((sender!.Equals(Settings.Default) && e.PropertyName == nameof(Settings.TestProcessingHost)) ||
          (sender.Equals(SessionSettings.Default) && e.PropertyName == nameof(SessionSettings.UseTestProcessingHost))) {
        bool useLocalProcessing = Processing.UseLocalProcessing;
        Processing.Dispose();
        if(SessionSettings.Default.UseTestProcessingHost) {
          Processing = new UIAwareProcessing(UserInteractionProvider, Settings.Default.TestProcessingHost);
        } else {
          Processing = new UIAwareProcessing(UserInteractionProvider);
        }
        Processing.UseLocalProcessing = useLocalProcessing;

        ProcessingSettingsChanged?.Invoke(this, EventArgs.Empty);
      }
    }
  }
}
