/*
 * Runs template processing through a local worker executable, with files staged under an
 * application-data folder. PrepareTemplate copies the template's resources into a uniquely named
 * folder under "in" and stores that name in TemplateName. PrepareTestImage copies each photo under
 * "testPhotos" and records the copy for the current async flow. ProcessImagesAsync pipes the
 * request XML to the worker, reads the result path from its output, maps the exit code to a
 * message and deletes that flow's photo copies. ClearUp and Dispose remove the result files and
 * the template copy.
 */
using IOLib;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Xml;
using ptBrokerSettings;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace PhotoTestTool2.Processing;

public class LocalProcessing : ProcessingBase
{
    /// <summary>
    /// An unchecked cast of a value with the high bit set, giving a negative sentinel exit code
    /// that RunPtServerAsync reports when the token killed the worker.
    /// </summary>
    public const int ErrCodeCanceled = unchecked((int)0xdeadb00b);

    public static readonly string rootPath = Path.Combine(AppContext.BaseDirectory, "localworker");
    private static readonly string ptServerPath = Path.Combine(rootPath, "ptServer_Local.exe");
    private static readonly string myAppDataFolder = SharedPathLogic.GetMyAppDataSubfolder();
    private static readonly string resultsPath = Path.Combine(myAppDataFolder, "out");
    private static readonly string templatesPath = Path.Combine(myAppDataFolder, "in");
    private static readonly string testPhotosPath = Path.Combine(myAppDataFolder, "testPhotos");

    private readonly BrokerSettings? brokerSettings = null;
    /// <summary>
    /// Photo copies are tracked per async flow, so clearUsedPaths removes only the copies made in
    /// the flow that runs ProcessImagesAsync.
    /// </summary>
    private readonly AsyncLocal<List<string>?> usedPaths = new();
    /// <summary>
    /// Result files returned by the worker. Access is locked because several processing runs may
    /// add to the list while clearResults deletes from it.
    /// </summary>
    private List<string> receivedResults = new();

    public LocalProcessing() : this(null) { }

    /// <summary>
    /// Creates the app-data subfolders up front, because the worker receives the "in" and "out"
    /// paths as arguments and photos are copied into "testPhotos".
    /// </summary>
    public LocalProcessing(BrokerSettings? brokerSettings)
    {
        if (!Directory.Exists(myAppDataFolder))
        {
            Directory.CreateDirectory(myAppDataFolder);
        }
        if (!Directory.Exists(resultsPath))
        {
            Directory.CreateDirectory(resultsPath);
        }
        if (!Directory.Exists(templatesPath))
        {
            Directory.CreateDirectory(templatesPath);
        }
        if (!Directory.Exists(testPhotosPath))
        {
            Directory.CreateDirectory(testPhotosPath);
        }

        this.brokerSettings = brokerSettings;
    }

    /// <summary>
    /// Failures in copying are caught and returned as ErrorMessage with Success false, so callers
    /// get a result instead of an exception.
    /// </summary>
    PreparationResult PrepareTemplate(string templatePath)
    {
        var result = new PreparationResult { Success = false };
        try
        {
            TemplateName = copyTemplate(templatePath, "template");
            result.Success = true;
        }
        catch (Exception e)
        {
            result.ErrorMessage = e.Message;
        }

        return result;
    }

    public override PreparationResult PrepareTemplate(List<string> layers, string resourcesPath, CancellationToken token)
    {
        // The template root is taken as the parent of resourcesPath, and copyTemplate then copies
        // that root's "resources" subfolder.
        return PrepareTemplate(Directory.GetParent(resourcesPath).FullName);
    }

    public override PreparationResult PrepareTemplate(TemplateInfo template, Ptt2Project project,
                                                      CancellationToken token)
    {
        var result = new PreparationResult { Success = false };
        try
        {
            // The template XML is generated before clearAll, which deletes earlier results and the
            // previous template copy. Only then is a fresh copy made from the project's database
            // path.
            TemplateResourcesGenerator.GenerateTemplateXML(project.ResourcesPath, project, template, CompilerSettings);
            clearAll();
            result = PrepareTemplate(project.DataBasePath);
        }
        catch (Exception e)
        {
            result.ErrorMessage = e.Message;
        }

        return result;
    }

    protected override string PrepareTestImage(string path, PhotosPreparationResult _)
    {
        return copyWithAnsiPath(path);
    }

    protected override async Task<ProcessingResult> ProcessTemplateAsync(string templateXml, CancellationToken token)
    {
        return await ProcessImagesAsync(templateXml, token).ConfigureAwait(false);
    }

    public override void AfterProcessing()
    {
    }

    public override void ClearUp()
    {
        clearAll();
    }

    /// <summary>
    /// Returns the code's localized description when the code is one of TPTCodes and has one.
    /// Otherwise it formats the number into a generic message, for example 109, which lies between
    /// FACE_ENHANCEMENT_FAILED (108) and FACE_RECONSTRUCTION_FAILED (110).
    /// </summary>
    private string? GetMessageByErrorCode(int code)
    {
        if (Enum.IsDefined(typeof(TPTCodes), code))
        {
            return ((TPTCodes)code).GetDescription() ??
                   string.Format(StringResources.LocalProcessingErrUnknownFmt1, code);
        }

        return string.Format(StringResources.LocalProcessingErrUnknownFmt1, code);
    }

    /// <summary>
    /// Exit codes from the worker. Members without explicit values count up from the one before, so
    /// FACE_NOT_FOUND is 101 and ANIMAL_NOT_FOUND is 131.
    /// </summary>
    private enum TPTCodes
    {
        SUCCESS = 0,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BAD_REQUEST))]
        BAD_REQUEST = 1,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_FILE_NOT_FOUND))]
        FILE_NOT_FOUND = 2,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BAD_METHOD))]
        BAD_METHOD = 3,

        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_CANNOT_DOWNLOAD_IMAGE))]
        CANNOT_DOWNLOAD_IMAGE = 5,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_CANNOT_UPLOAD_IMAGE))]
        CANNOT_UPLOAD_IMAGE = 6,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_TIMED_OUT))]
        TIMED_OUT = 7,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BAD_PARAMETER))]
        BAD_PARAMETER = 8,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_CANNOT_CREATE_GUID))]
        CANNOT_CREATE_GUID = 9,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_UNKNOWN_IMG_FORMAT))]
        UNKNOWN_IMG_FORMAT = 10,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_CANNOT_LOADING_DLL))]
        CANNOT_LOADING_DLL = 11,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BROKER_ERROR))]
        BROKER_ERROR = 15,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_SYSCALL_ERROR))]
        SYSCALL_ERROR = 17,

        /// <summary>
        /// ERRORCODES_BASE and UNDEFINED_EXCEPTION share the value 100. Neither has a description,
        /// so code 100 gets the generic message.
        /// </summary>
        ERRORCODES_BASE = 100,
        UNDEFINED_EXCEPTION = 100,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_FACE_NOT_FOUND))]
        FACE_NOT_FOUND,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BAD_QUERY_INTERFACE))]
        BAD_QUERY_INTERFACE,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BAD_TEMPLATE))]
        BAD_TEMPLATE,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BAD_SETTING_VALUE))]
        BAD_SETTING_VALUE,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BAD_INTERNAL_DATASOURCE))]
        BAD_INTERNAL_DATASOURCE,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BAD_RCA))]
        BAD_RCA,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_FACE_DETECTING_FAILED))]
        FACE_DETECTING_FAILED,
        FACE_ENHANCEMENT_FAILED,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_FACE_RECONSTRUCTION_FAILED))]
        FACE_RECONSTRUCTION_FAILED = 110,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_ANIMATION_PROCESS_FAILED))]
        ANIMATION_PROCESS_FAILED,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_MLT_ANIMATION_FAILED))]
        MLT_ANIMATION_FAILED,

        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_SKEL_DETECTION_ERRORS))]
        SKEL_DETECTION_ERRORS = 120,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_SKEL_NOT_FOUND))]
        SKEL_NOT_FOUND,

        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_ANIMALS_DETECTION_ERRORS))]
        ANIMALS_DETECTION_ERRORS = 130,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_ANIMAL_NOT_FOUND))]
        ANIMAL_NOT_FOUND,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_BODY_NOT_FOUND))]
        BODY_NOT_FOUND,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_SKIN_NOT_FOUND))]
        SKIN_NOT_FOUND,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_HAIR_NOT_FOUND))]
        HAIR_NOT_FOUND,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_SKY_NOT_FOUND))]
        SKY_NOT_FOUND,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_DRESS_NOT_FOUND))]
        DRESS_NOT_FOUND,

        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_GLASSES_FOUND_ERROR))]
        GLASSES_FOUND_ERROR = 140,
        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_GLASSES_NOT_FOUND_ERROR))]
        GLASSES_NOT_FOUND_ERROR,

        [LocalizedDescription(nameof(StringResources.LocalProcessingErr_UNSUPPORTED_TEMPLATE_VERSION))]
        UNSUPPORTED_TEMPLATE_VERSION = 200,
    }

    /// <summary>
    /// Raw outcome of one worker run: its exit code or the cancel sentinel, all of its standard
    /// output, and the time from start until exit.
    /// </summary>
    protected struct ExecutionResult
    {
        public int code;
        public string output;
        public TimeSpan duration;
    }

    /// <summary>
    /// Passed to the worker as connect_timeout. The three timeout setters reject zero and negative
    /// values with ArgumentOutOfRangeException.
    /// </summary>
    public int WorkerS3ConnectTimeout
    {
        get;

        set
        {
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(value, nameof(WorkerS3ConnectTimeout));
            field = value;
        }
    } = defaultS3timeout;

    public int WorkerS3UploadTimeout
    {
        get;
        set
        {
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(value, nameof(WorkerS3UploadTimeout));
            field = value;
        }
    } = defaultS3timeout;

    public int WorkerS3DownloadTimeout
    {
        get;
        set
        {
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(value, nameof(WorkerS3DownloadTimeout));
            field = value;
        }
    } = defaultS3timeout;

    /// <summary>
    /// Milliseconds: 7 * 60 * 1000 = 420000.
    /// </summary>
    private const int defaultS3timeout = 7 * 60 * 1000; // 7 minutes

    /// <summary>
    /// Starts the worker with the folder paths and timeouts as arguments and writes the XML to its
    /// standard input. It then reads all output and waits for exit.
    /// </summary>
    protected async Task<ExecutionResult> RunPtServerAsync(string xml, CancellationToken token)
    {
        var result = new ExecutionResult();
        var args =
            $"template_folder=\"{templatesPath}\" destination_folder=\"{resultsPath}\" connect_timeout={WorkerS3ConnectTimeout} put_timeout={WorkerS3UploadTimeout} get_timeout={WorkerS3DownloadTimeout} resource_folder=./resAll cloud_host=s3.storage.example";
        if (brokerSettings is not null)
        {
            // Broker settings, when given, are passed as one base64 argument so they need no
            // quoting on the command line.
            args += " broker_params=" + brokerSettings.SerializeToBase64String();
        }

        var psi = new ProcessStartInfo(ptServerPath, args)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardInput = true,
            CreateNoWindow = true,
            WorkingDirectory = rootPath,
            StandardOutputEncoding = Encoding.UTF8,
        };
        var proc = new Process { StartInfo = psi };
        var durationTimer = Stopwatch.StartNew();
        try
        {
            proc.Start();
            await proc.StandardInput.WriteAsync(xml).ConfigureAwait(false);
            // Closing stdin signals the end of the XML, so the worker can stop reading its input.
            proc.StandardInput.Close();
        }
        catch (Win32Exception e)
        {
            // Failure to start the process or to write to it is rethrown as
            // InvalidOperationException, with the original error kept as the inner exception.
            throw new InvalidOperationException(
                "Can't run ptServer_local.exe or write stdin. Details: " + e.Message, e);
        }

        bool procWasKilled = false;
        // On cancellation the worker is killed if it is still running, and the flag makes the run
        // report ErrCodeCanceled instead of the exit code. Errors from Kill are ignored, because
        // the process can exit between the check and the kill.
        var tokenRegistration = token.Register(() =>
                                               {
                                                   if (!proc.HasExited)
                                                   {
                                                       procWasKilled = true;
                                                       try
                                                       {
                                                           proc.Kill();
                                                       }
                                                       catch (Exception e) when (e is Win32Exception or
                                                                                      InvalidOperationException) { }
                                                   }
                                               });
        try
        {
            // Output is read to the end before waiting for exit, so a full output pipe cannot
            // block the worker while this side waits.
            var output = await proc.StandardOutput.ReadToEndAsync(token)
                                   .ConfigureAwait(false); // await before checking ExitCode
            result.output = output;
            await proc.WaitForExitAsync(token).ConfigureAwait(false);
            durationTimer.Stop();
            result.code = procWasKilled ? ErrCodeCanceled : proc.ExitCode;
            result.duration = durationTimer.Elapsed;
            return result;
        }
        finally
        {
            // Disposing the registration in finally stops the kill callback from running after
            // this method has returned or thrown.
            await tokenRegistration.DisposeAsync();
        }
    }

    /// <summary>
    /// Splits on each '\r' and '\n' character and keeps the first piece, so "C:\out\a.jpg\r\nlog"
    /// gives "C:\out\a.jpg".
    /// </summary>
    protected string parseResultImagePath(string output)
    {
        var firstStrLF = output.Split("\r\n".ToCharArray());
        return firstStrLF[0];
    }

    public void clearResults()
    {
        lock (receivedResults)
        {
            foreach (var file in receivedResults)
            {
                FilesystemUtils.DeleteFile(file);
            }

            receivedResults.Clear();
        }
    }

    protected void clearUsedPaths()
    {
        // Nothing was copied in this async flow, so there is no list to clear.
        if (usedPaths.Value == null)
        {
            return;
        }

        foreach (var file in usedPaths.Value)
        {
            FilesystemUtils.DeleteFile(file);
        }

        usedPaths.Value.Clear();
    }

    protected void removeTemplateCopy()
    {
        removeTemplate(TemplateName);
    }

    /// <summary>
    /// A null name is ignored. An existing folder is deleted recursively together with all of its
    /// contents.
    /// </summary>
    public void removeTemplate(string templateName)
    {
        if (templateName != null)
        {
            var localTemplate = Path.Combine(templatesPath, templateName);
            if (Directory.Exists(localTemplate))
            {
                Directory.Delete(localTemplate, true);
            }
        }
    }

    public void clearAll()
    {
        clearResults();
        removeTemplateCopy();
    }

    /// <summary>
    /// Builds the folder name "&lt;base&gt;_&lt;process id&gt;_&lt;13 random characters&gt;" and
    /// replaces any folder or file already at that path. Only the "resources" subfolder is copied.
    /// The bare name is returned because the worker gets the templates folder as template_folder.
    /// </summary>
    public string copyTemplate(string templatePath, string folderBaseName)
    {
        var mainInfo = $"{Process.GetCurrentProcess().Id}_{generateId()}";
        var folderName = $"{folderBaseName}_{mainInfo}";
        var folderToIS = Path.Combine(templatesPath, folderName);
        if (Directory.Exists(folderToIS))
            Directory.Delete(folderToIS, true);
        else if (File.Exists(folderToIS))
            FilesystemUtils.DeleteFile(folderToIS);

        FilesystemUtils.CopyDirectory(Path.Combine(templatePath, "resources"), Path.Combine(folderToIS, "resources"),
                                      false);
        return folderName;
    }

    /// <summary>
    /// The copy gets a name made only of the process id and random alphanumerics, with no
    /// extension, so it does not depend on the characters in the source path. The copy is recorded
    /// so that clearUsedPaths can delete it after processing.
    /// </summary>
    public string copyWithAnsiPath(string imagePath)
    {
        var mainInfo = $"{Process.GetCurrentProcess().Id}_{generateId()}";
        var pathToIS = Path.Combine(testPhotosPath, mainInfo);
        FilesystemUtils.CopyForWrite(imagePath, pathToIS);
        (usedPaths.Value ??= new List<string>()).Add(pathToIS);

        return pathToIS;
    }

    private string generateId()
    {
        return LangUtils.CreateRandomAlphaNumericString(13);
    }

    public async Task<ProcessingResult> ProcessImagesAsync(string templateXml, CancellationToken token)
    {
        var result = new ProcessingResult();
        var executionResult = await RunPtServerAsync(templateXml, token).ConfigureAwait(false);

        // An exit code of 0 with empty output is an error, because the result path is read from
        // the output.
        if (string.IsNullOrEmpty(executionResult.output) && executionResult.code == 0)
        {
            result.ErrorMessage = StringResources.WorkerReturnEmptyStdOutWithSuccess;
        }
        else
            switch (executionResult.code)
            {
                case 0:
                    result.ResultPath = parseResultImagePath(executionResult.output);
                    result.Duration = executionResult.duration;
                    lock (receivedResults)
                    {
                        receivedResults.Add(result.ResultPath);
                    }

                    break;

                // Signed form of the Windows access-violation status 0xC0000005.
                case -1073741819:
                    result.ErrorMessage = StringResources.LocalProcessingErrC0000005;
                    break;

                // The cancel sentinel sets no message and no ResultPath.
                case ErrCodeCanceled:
                    break;

                default:
                    result.ErrorMessage = GetMessageByErrorCode(executionResult.code);
                    break;
            }

        // Success depends only on whether a message was set. Photo copies for this flow are
        // deleted whatever the outcome.
        result.Success = result.ErrorMessage == null;
        clearUsedPaths();

        return result;
    }

    /// <summary>
    /// Errors from ClearUp are swallowed so that disposing never throws because of leftover files.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                ClearUp();
            }
            catch (Exception) { }
        }

        base.Dispose(disposing);
    }
}
