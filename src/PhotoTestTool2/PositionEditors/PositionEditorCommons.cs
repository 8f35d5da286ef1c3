/*
 * Drives the live preview of a position editor: it edits a cloned copy of the parameters, delays
 * reactions to position changes with a one-shot timer, and sends one work item per visible test
 * image through a dataflow pipeline. The pipeline is built from four callbacks: BeforeProcessing
 * prepares the template, TPLProcessElement runs one image through the processing backend,
 * TPLDisplayElement shows the result or an error, and AfterProcessing restores the controls.
 * DoPreview cancels and waits for any running batch before queueing a new one, so batches do not
 * overlap. Save writes the copy back into Value, while UIClose and Dispose stop the pipeline and
 * release resources. A separate localizer maps sprite point types and labels to resource strings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.CustomUI.CollectionEditor;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Parallelism;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Project;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using SpriteLib;
using SystemDialogs;
using ControlLibrary.Sprite;

namespace PhotoTestTool2.PositionEditors
{
    
    /// <summary>
    /// <para>
    /// Предоставляет общую реализацию редакторов позиционирования.
    /// Обеспечивает работу с TPL dataflow, которые необходимы для предпросмотра.
    /// </para>
    /// </summary>
    public abstract class PositionEditorCommons<TEditableParams> : IDisposable
        where TEditableParams : struct, ICloneable
    {

        /// <summary>
        /// Resolves a bare file name to a path under the Data and small resource folders;
        /// FillTestImages uses it to locate the preview source images.
        /// </summary>
        internal static string xs(string name)
            => Core.FileResourcesPathResolver.Resolve(new string[] {"Data", "small", name});

        /// <summary>
        /// A single shared instance serves every editor, since the localizer holds no state and
        /// only reads resource strings.
        /// </summary>
        public static readonly SpriteControlLocalizer SpriteControlLocalizer = new SpriteControlLocalizer();

        /// <summary>
        /// Контейнер, хранящий информацию о всех этапах обработки одного изображения:
        /// предобработка, обработка и выгрузка.
        /// </summary>
        public class TPLProcessingInfo
        {
            /// <summary> Путь к исходному изображению, загруженному пользователем. </summary>
            public string srcPath;

            /// <summary> Путь к результату обработки/выгрузки. </summary>
            public string resultPath;

            /// <summary> Ошибка процессинга. </summary>
            public string error;

            /// <summary> Определяет положение изображения в очереди на отображение. </summary>
            public int index;

            /// <summary> Флаг, результата выполнения задачи. </summary>
            public bool success;
        }

        /// <summary>
        /// Created once in the constructor; DoPreview queues items with Add, and Cancel plus Wait
        /// are used to stop a batch before a new one or before closing.
        /// </summary>
        private readonly TPLDataflowBasedProcessing<TPLProcessingInfo> tasksTPLDataflow;
        /// <summary>
        /// Resolved in the constructor, which throws if the provider does not supply it.
        /// </summary>
        protected readonly ICancellationService cancellationService;
        /// <summary>
        /// Applied to each temporary project in CreateTemporaryProject; the constructor throws if
        /// it cannot be resolved.
        /// </summary>
        private readonly IDetectorVersionProvider detectorVersionService;
        /// <summary>
        /// Local or remote backend chosen by the constructor flag and shared by every pipeline
        /// stage; it is cleared before each template preparation and again when the UI closes.
        /// </summary>
        private readonly ProcessingBase processing;
        /// <summary>
        /// Gets the same local/remote flag as the backend, and its GetMaxDegreeOfParallelism method
        /// is passed to the pipeline as a delegate.
        /// </summary>
        private readonly ProcessingMaxDegreeOfParallelismProvider maxDegreeOfParallelismProvider;

        /// <summary>
        /// <para>
        /// Представляет таймер, по истечении которого обновляются параметры.
        /// Предотвращает обновление урлов при любом изменении позиций.
        /// За счет этого приложение реагирует на последнее внесенное изменение и не реагирует на все остальные.
        /// </para>
        /// <para>
        /// Длительность таймера - 0,3 с.
        /// </para>
        /// </summary>
        protected readonly System.Timers.Timer updateTimer;

        /// <summary>
        /// <para>
        /// Представляет копию редактируемых в данном приложении параметров.
        /// Необходим для хранения вносимых изменений.
        /// </para>
        /// </summary>
        public TEditableParams EditableParamsCopy;

        /// <summary>
        /// <para>Содержит список обрабатываемых событий.</para>
        /// </summary>
        protected readonly IReadOnlyList<SQMethodBase> currentEditorList;

        protected bool AdditionalLayersStatSent = false;

        /// <summary>
        /// Эталонная копия EditableParamsCopy, используемая в процессе разрешения конфликтов с предыдущим состоянием позиции.
        /// </summary>
        protected TEditableParams conflictsResolutionBaseline;

        /// <summary>
        /// <para>
        /// Содержит значение, определяющее, будет ли включен предпросмотр.
        /// При включенном предпросмотре окно автоматически пересоздает все тестовые прогоны, 
        /// при каждом изменении позиций - Position, InnerRectPoint и т.д. с помощью бликов.
        /// Таким образом, отслеживаются действия пользователя.
        /// </para>
        /// </summary>
        private bool autoPreview;

        /// <summary>
        /// One flag per test image, so each preview box is fitted only on its first successful
        /// result and later results keep the user's zoom; its length matches TestImages.
        /// </summary>
        private readonly bool[] previewImageBoxFitted;

        private IPositionEditorCommonUI editorForm;

        /// <summary>
        /// Holds the boxed TEditableParams passed to the constructor until Save replaces it with
        /// the edited copy.
        /// </summary>
        public object Value { get; protected set; }

        /// <summary>
        /// Определяет, включен ли автоматический предпросмотр, и передает это значение форме редактора.
        /// </summary>
        public bool AutoPreview
        {
            get => autoPreview;
            set
            {
                // The field is stored first, so AutoPreview reads the new value even while the
                // form reacts to the change below.
                autoPreview = value;
                editorForm.AutoPreviewAllowed = value;
            }
        }

        /// <summary>
        /// URLs исходных изображений для предварительного просмотра результата. Может быть переопределено в наследниках.
        /// </summary>
        protected virtual string[] TestImages { get; } = FillTestImages();

        /// <summary>
        /// Read by UIReady to place the points on the form; an empty list makes UIReady reset the
        /// form to its default position.
        /// </summary>
        protected abstract List<PositionPoint> EditableParamsCopyPosition { get; }

        protected abstract Point EditableParamsCopyInnerRectPoint { get; }

        /// <summary>
        /// Invoked by the timer callback before a preview and by Save before Value is replaced, so
        /// derived classes bring EditableParamsCopy up to date there.
        /// </summary>
        protected abstract void UpdatePositionData();

        /// <summary>
        /// Guards Dispose(bool) so resources are released only on the first call.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Инициализирует экземпляр класса.
        /// </summary>
        /// <param name="editorForm">Форма редактора.</param>
        /// <param name="value">Ссылка на объект редактирования.</param>
        /// <param name="provider">Поставщик сервисов.</param>
        /// <param name="useLocalProcessing">Использовать локальную обработку вместо удаленной.</param>
        protected PositionEditorCommons(
            IPositionEditorCommonUI editorForm,
            object value,
            IServiceProvider provider,
            bool useLocalProcessing = true
            )
        {
            this.editorForm = editorForm;
            this.Value = value;
            // Value must be a boxed TEditableParams, or the cast throws InvalidCastException;
            // Clone returns object, so the result is cast back to the struct type.
            EditableParamsCopy = (TEditableParams) ((TEditableParams) Value).Clone();

            // Struct assignment copies the fields, so later edits to EditableParamsCopy leave this
            // baseline untouched for AskForCurrentSettingsOverwrite to compare against.
            conflictsResolutionBaseline = EditableParamsCopy;

            // Each required service is resolved and checked in turn, and a missing one aborts
            // construction with an exception.
            var currentListService =
                (ICurrentListService<SQMethodBase>) provider.GetService(typeof(ICurrentListService<SQMethodBase>));
            if (currentListService == null)
                throw new Exception("ICollectionEditorService is not found");
            cancellationService = (ICancellationService) provider.GetService(typeof(ICancellationService));

            if (cancellationService == null)
                throw new Exception("ICancellationService is not found");
            
            this.detectorVersionService =
                (IDetectorVersionProvider) provider.GetService(typeof(IDetectorVersionProvider));

            if (this.detectorVersionService == null)
                throw new Exception("Can't resolve IDetectorVersionProvider");
            
            currentEditorList = currentListService.CurrentList;

            this.processing = useLocalProcessing ? new LocalProcessing() : new RemoteProcessing();

            // FromCurrentSynchronizationContext throws InvalidOperationException when the calling
            // thread has no synchronization context, so the editor must be constructed on the UI
            // thread.
            var scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            maxDegreeOfParallelismProvider = new ProcessingMaxDegreeOfParallelismProvider();
            maxDegreeOfParallelismProvider.UseLocalProcessing = useLocalProcessing;
            // The semaphore name is passed through unchanged; the four callbacks and the UI
            // scheduler define how each batch is prepared, processed, displayed and finished.
            tasksTPLDataflow = new TPLDataflowBasedProcessing<TPLProcessingInfo>(
                    BeforeProcessing,
                    AfterProcessing,
                    TPLProcessElement,
                    TPLDisplayElement,
                    scheduler,
                    maxDegreeOfParallelismProvider.GetMaxDegreeOfParallelism,
                    "TestTool2_TasksSemaphoreName_D0B4B72A-5597-4139-BEA2-8650F29A074F"
            );

            updateTimer = new System.Timers.Timer();
            // With AutoReset off the timer fires once per Start, and RestartUpdateTimer starts it
            // again for each accepted change.
            updateTimer.AutoReset = false;
            // No SynchronizingObject is set, so Elapsed is raised on a thread-pool thread; the
            // body is therefore sent to the form through InvokeIfRequired.
            updateTimer.Elapsed += delegate
            {
                editorForm.InvokeIfRequired(delegate
                {
                    // An invalid position skips both the data update and the preview, leaving the
                    // last rendered previews on screen.
                    if (ValidatePosition())
                    {
                        UpdatePositionData();
                        DoPreviewIfAllowed();
                    }
                });
            };

            // Assigned before the event subscription below, so a change event raised by the form
            // during this assignment is not handled by EditorForm_AutoPreviewAllowedChanged.
            AutoPreview = Settings.Default.SpriteEditorAutoPreviewEnabled;
            
            editorForm.AutoPreviewAllowedChanged += EditorForm_AutoPreviewAllowedChanged;
            editorForm.PreviewButtonClick += EditorForm_PreviewButtonClick;
            editorForm.CancelProgressClick += EditorForm_CancelProgressClick;
            // TestImages is read here in the base constructor, so it sets how many preview slots
            // are tracked, six for the default list.
            previewImageBoxFitted = Enumerable.Repeat(false, TestImages.Length).ToArray();
        }

        /// <summary>
        /// Call after the form is shown: it syncs the preview button and point positions with the
        /// copy, hooks position changes and fills the menus.
        /// </summary>
        public virtual void UIReady()
        {
            editorForm.PreviewButtonVisible = !autoPreview;
            editorForm.SetPosition(EditableParamsCopyPosition, EditableParamsCopyInnerRectPoint);
            // Changes made while the aim is being dragged are ignored, so a drag restarts the
            // timer only when the aim stops moving.
            editorForm.PositionChanged += (_, b) =>
            {
                if (!b.AimIsMoving)
                    RestartUpdateTimer();
            };
            
            if (EditableParamsCopyPosition.Count == 0)
                editorForm.ResetPosition();

            FillCopyFromMenu();
            FillAdditionalLayersMenu();
            FillOtherMenus();
        }


        /// <summary>
        /// Six fixed names become full resource paths, giving preview indices 0 to 5.
        /// </summary>
        private static string[] FillTestImages()
            => new[] {"small_0.jpg", "small_1.jpg", "small_2.jpg", "small_3.jpg", "small_4.jpg", "small_5.jpg"}
                .Select(x => xs(x)).ToArray();

        /// <summary>
        /// The base check accepts every position; derived editors override it to block updates and
        /// previews.
        /// </summary>
        protected virtual bool ValidatePosition()
        {
            return true;
        }

        public virtual void UIClose()
        {
            // Cancel and Wait come before ClearUp so that no pipeline stage is still using the
            // processing backend while it is cleared.
            tasksTPLDataflow.Cancel();
            tasksTPLDataflow.Wait();
            processing.ClearUp();
        }

        /// <summary>
        /// Заполняет меню "Скопировать из предыдущих шаблонов".
        /// По умолчанию передает форме пустое значение; наследники могут переопределить.
        /// </summary>
        protected virtual void FillCopyFromMenu()
        {
            editorForm.FillCopyFromMenu(null);
        }

        protected virtual void FillAdditionalLayersMenu()
        { }

        protected virtual void FillOtherMenus()
        { }

        /// <summary>
        /// Pulls the latest form state into the copy and then boxes it into Value; the base version
        /// always reports success.
        /// </summary>
        public virtual bool Save()
        {
            
            
            UpdatePositionData();
            Value = EditableParamsCopy;
            return true;
        }

        private void EditorForm_PreviewButtonClick(object sender, EventArgs e) => DoPreview();

        private void EditorForm_CancelProgressClick(object sender, EventArgs e)
        {
            // A successful cancel disables the button to prevent repeated clicks; a refused cancel
            // shows an error message instead.
            if (tasksTPLDataflow.Cancel())
                editorForm.CancelProgressButtonEnabled = false;
            else
                editorForm.Show(StringResources.CantCancelErrorMessage, string.Empty);
        }

        protected virtual void EditorForm_PositionChanged(object sender, EventArgs e) => RestartUpdateTimer();

        /// <summary>
        /// Stop, then Start, resets the countdown, so each change pushes the update 300 ms further;
        /// changes at 0, 200 and 400 ms yield a single update at about 700 ms.
        /// </summary>
        protected void RestartUpdateTimer()
        {
            updateTimer.Stop();
            updateTimer.Interval = 300;
            updateTimer.Start();
        }

        /// <summary>
        /// Every preview batch gets a fresh temporary project carrying the current detector
        /// settings.
        /// </summary>
        protected Ptt2Project CreateTemporaryProject()
        {
            var project = Ptt2Project.Temporary();
            project.SetDetectorSettings(detectorVersionService);
            return project;
        }

        /// <summary>
        /// The form updates go through InvokeIfRequired, so the method can be called from any
        /// thread; in manual mode the preview button is hidden while a batch runs.
        /// </summary>
        protected virtual bool BeforeProcessing(CancellationToken token, TemplateInfo template, Ptt2Project project)
        {
            editorForm.InvokeIfRequired(() =>
            {
                editorForm.ProcessingProgressBarValue = 0;
                editorForm.ProcessingProgressBarVisible = true;
                editorForm.CancelProgressButtonVisible = true;

                if (!AutoPreview)
                    editorForm.PreviewButtonVisible = false;

                editorForm.CancelProgressButtonEnabled = true;
            });

            // The backend is cleared before the template is prepared, and false is returned if
            // preparation failed or cancellation arrived during it.
            processing.ClearUp();
            var prep = processing.PrepareTemplate(template, project, token);
            return prep.Success && !token.IsCancellationRequested;
        }

        /// <summary>
        /// Returns null when cancelled before starting; TPLDisplayElement treats null as nothing to
        /// show but still advances the progress bar.
        /// </summary>
        private async Task<TPLProcessingInfo> TPLProcessElement(TPLProcessingInfo info, CancellationToken token)
        {
            if (token.IsCancellationRequested)
                return null;

            // Each item is prepared on its own as a one-element sequence with a new CollageMethod,
            // so a failure affects only that preview slot.
            var prep = processing.PrepareTestImages(new CollageMethod(), info.srcPath.EnumerableFromItem());
            if (prep.Success)
            {
                // ConfigureAwait(false) leaves the continuation off the UI context; the finished
                // info is returned to the pipeline, which calls TPLDisplayElement separately.
                var ret = await processing
                    .ProcessTemplateAsync(prep.ipc, token)
                    .ConfigureAwait(false);

                info.error = ret.ErrorMessage;
                info.resultPath = ret.ResultPath;
                info.success = ret.Success;
                
            }
            else
            {
                info.success = false;
                // Preparation errors are joined one per line into the single message shown by
                // TPLDisplayElement.
                info.error = string.Join(Environment.NewLine, prep.ErrorMessages);
               
            }

            return info;
        }

        /// <summary>
        /// Runs once per item, including null or cancelled items, and ends with ProgressStep, so
        /// the progress bar counts every queued image.
        /// </summary>
        private void TPLDisplayElement(TPLProcessingInfo info, CancellationToken token)
        {
            if (info != null && !token.IsCancellationRequested)
            {
                if (!info.success)
                {
                    var err = info.error;
                    // A trailing period is removed before the message goes into the format string:
                    // "Timeout." becomes "Timeout".
                    if (err.EndsWith(".", StringComparison.Ordinal))
                        err = err.Substring(0, err.Length - 1);
                    var text = string.Format(StringResources.SpriteEditorMBProcessingErrorFmt1, err);
                    var response = editorForm.Show(text, StringResources.MBTitleError, UserResponseOption.OKCancel);

                    // The dialog is modal, so cancellation may have arrived while it was open; in
                    // that case the user's answer is ignored.
                    if (token.IsCancellationRequested)
                        return;

                    // Cancel in the dialog aborts the rest of the batch, not just this image.
                    if (response == UserResponse.Cancel)
                        tasksTPLDataflow.Cancel();
                }
                else
                {
                    // The index stored by DoPreview routes the result to its own preview slot
                    // regardless of completion order.
                    var i = info.index;
                    editorForm.SetPreview(i, info.resultPath);
                    FitPreviewIfNeeded(i);
                }
            }

            editorForm.ProgressStep();
        }
        
        
        /// <summary>
        /// Hides the progress controls, brings back the preview button in manual mode, and lets the
        /// backend finish its post-batch work.
        /// </summary>
        private void AfterProcessing(AggregateException ae)
        {
            editorForm.InvokeIfRequired(() =>
            {
                editorForm.ProcessingProgressBarVisible = false;
                editorForm.CancelProgressButtonVisible = false;

                if (!AutoPreview)
                    editorForm.PreviewButtonVisible = true;
            });
            processing.AfterProcessing();
        }

        public void DoPreviewIfAllowed()
        {
            // Checks both the form's auto-preview flag and the position, so manual mode previews
            // only through the preview button.
            if (editorForm.AutoPreviewAllowed && ValidatePosition())
                DoPreview();
        }

        public void DoPreview()
        {
            // Any running batch is cancelled and awaited first, so results from older positions
            // cannot overwrite the new batch.
            tasksTPLDataflow.Cancel();
            tasksTPLDataflow.Wait();

            for (var i = 0; i < TestImages.Length; ++i)
            {
                // Hidden preview slots get no work item, so only visible images are processed and
                // counted by the progress bar.
                if (!editorForm.IsPreviewVisible(i))
                    continue;

                tasksTPLDataflow.Add(new TPLProcessingInfo
                {
                    index = i,
                    srcPath = TestImages[i]
                });
            }
        }

        protected abstract bool BeforeProcessing(CancellationToken token);


        private void EditorForm_AutoPreviewAllowedChanged(object sender, EventArgs e)
        {
            // Turning auto-preview on renders immediately; either state is saved to the
            // application settings and restored by the constructor next time.
            AutoPreview = editorForm.AutoPreviewAllowed;

            if (AutoPreview)
            {
                editorForm.PreviewButtonVisible = false;
                DoPreview();
            }
            else
                editorForm.PreviewButtonVisible = true;

            Settings.Default.SpriteEditorAutoPreviewEnabled = AutoPreview;
            Settings.Default.Save();
        }

        /// <summary>
        /// Создает глубокую копию шаблона через сериализацию DataContract.
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        protected static TemplateInfo CloneTemplateWithoutMethods(TemplateInfo template)
        {
            return ObjectExtensions.CloneUsingDataContract<TemplateInfo>(template);
        }

        /// <summary>
        /// The copy is named after ExportFileName rather than the source file: ExportFileName
        /// "out/eyes.png" gives resourcesPath/eyes.png; File.Copy without overwrite throws
        /// IOException if that file already exists.
        /// </summary>
        protected static void CopyLayerPngAndUpdatePath(TemplateLayerInfoBase layerInfo, string resourcesPath)
        {
            var origPath = layerInfo.LayerPngPath;
            // Path.GetFileName drops any folders from ExportFileName so the copy lands directly in
            // resourcesPath.
            var clonePath = Path.Combine(resourcesPath, Path.GetFileName(layerInfo.ExportFileName));
            File.Copy(origPath, clonePath);
            // The layer is repointed only after the copy succeeds, so a failed copy leaves
            // LayerPngPath unchanged.
            layerInfo.LayerPngPath = clonePath;
        }

        private void FitPreviewIfNeeded(int index)
        {
            if (!previewImageBoxFitted[index])
            {
                editorForm.FitPreview(index);
                previewImageBoxFitted[index] = true;
            }
        }

        /// <summary>
        /// Returns true without asking when the copy still equals the baseline under
        /// TEditableParams.Equals; otherwise it asks with the second button as default and returns
        /// true only for Button1.
        /// </summary>
        protected bool AskForCurrentSettingsOverwrite()
        {
            if (!EditableParamsCopy.Equals(conflictsResolutionBaseline)
                && editorForm.Show(
                    StringResources.SpriteSettingsOverwriteUsesrPosition, null,
                    UserResponseOption.OKCancel, MessageType.Question, MessageDefaultButton.Button2
                ) != UserResponse.Button1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// With disposing true the backend, pipeline, parallelism provider and timer are released;
        /// the disposed flag makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    processing?.Dispose();
                    tasksTPLDataflow?.Dispose();
                    maxDegreeOfParallelismProvider?.Dispose();
                    updateTimer?.Dispose();
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public abstract void ShowHelpInBrowser();
    }

    /// <summary>
    /// Supplies the sprite control's localized labels and tooltips from StringResources.
    /// </summary>
    public class SpriteControlLocalizer : ISpriteFaceControlLocalizer
    {
        /// <summary>
        /// Возвращает текст с именем указанной группы точек для контекстных подсказок и т.п.
        /// </summary>
        public string TextByFacePointType(SpriteLib.PointType type)
        {
            // Each listed point type maps to its own resource string; any other value falls
            // through to the ArgumentException below.
            switch (type)
            {
                case SpriteLib.PointType.Head: return StringResources.SpriteSettingsHeadPoints;
                case SpriteLib.PointType.Eyes: return StringResources.SpriteSettingsEyePoints;
                case SpriteLib.PointType.UpperEyelids: return StringResources.SpriteSettingsUpperEyelid;
                case SpriteLib.PointType.Eyebrows: return StringResources.SpriteSettingsEyebrowPoints;
                case SpriteLib.PointType.Nose: return StringResources.SpriteSettingsNosePoints;
                case SpriteLib.PointType.Nostrils: return StringResources.SpriteSettingsNostrils;
                case SpriteLib.PointType.Mouth: return StringResources.SpriteSettingsMouthPoints;
                case SpriteLib.PointType.SmileTriangle: return StringResources.SpriteSettingsNasolabialTrianglePoints;
                case SpriteLib.PointType.Hands: return StringResources.SpriteSettingsHandsPoints;
                case SpriteLib.PointType.Legs: return StringResources.SpriteSettingsLegsPoints;
                case SpriteLib.PointType.Ears: return StringResources.SpriteSettingsEarsPoints;
                case SpriteLib.PointType.Neck: return StringResources.SpriteSettingsNeckPoints;
            }

            throw new ArgumentException("Unknown type: " + type, nameof(type));
        }

        /// <summary>
        /// Возвращает текст надписи поля комбобокса со списком возможных позиций спрайта.
        /// </summary>
        public string PredefinedPositionHeader => StringResources.SpriteFormBoxDefaultBindings;

        /// <summary>
        /// Возвращает текст для кнопки сброса на стандартные позиции.
        /// </summary>
        public string ResetPositionButtonText => StringResources.SpriteFormButtonReset;

        /// <summary>
        /// Возвращает текст для чекбокса разрешения выхода за границы.
        /// </summary>
        public string SlidePositionCheckBoxText => StringResources.SpriteFormCheckSliding;

        /// <summary>
        /// Возвращает текст в качестве всплывающей подсказки для чекбокса разрешения выхода за границы
        /// </summary>
        public string SlidePositionCheckBoxTooltipText => StringResources.SpriteFormCheckSlidingTooltip;

        /// <summary>
        /// Возвращает текст для закладки "Позиция" панели настроек спрайта
        /// </summary>
        public string PositionTabText => StringResources.SpriteFormPositionTabText;

        /// <summary>
        /// Возвращает текст для закладки "Размер" панели настроек спрайта
        /// </summary>
        public string SizeTabText => StringResources.SpriteFormSizeTabText;

        /// <summary>
        /// Возвращает текст для закладки "Поворот" панели настроек спрайта
        /// </summary>
        public string RotationTabText => StringResources.SpriteFormRotationTabText;

        /// <summary>
        /// Возвращает текст для всплывающей подсказки для клика по кружочкам с направлением взгляда
        /// </summary>
        public string ClickToChangeDirectionTooltipCaption => StringResources.SpriteFormClickToChangeDirectionTooltipText;
    }
}
