/*
 * Turns a RestSharp reply to a processing request into a status, a success flag and error text.
 * When processing succeeded with a result URL, it also keeps a copy of the result image in a
 * temporary file. The response constructor runs the checks inherited from ClientResults, parses
 * the ImageProcessResponseDto, then downloads synchronously with the caller's token. Construction
 * can therefore block, and can throw when that token cancels the download. The file named by
 * ResultPath belongs to this object and is deleted by Dispose.
 */
using Microsoft.Extensions.Logging;
using PhotoTestTool2.Logging;
using RestSharp;
using System.Net;
using System.Net.Http;
using IOLib;
using SysLib;

namespace PhotoTestTool2.Processing.RemoteProcessingInternals
{
    /// <summary>
    /// Represents the result of image processing
    /// </summary>
    public class ProcessingClientResult
        : ClientResults<RestResponse<ImageProcessResponseDto>>
        , IDisposable
    {
        /// <summary>
        /// Logger for downloading the processing result image.
        /// </summary>
        private static ILogger Log => CoreLog.For( DiagnosticLogCategories.For<ProcessingClientResult>( DiagnosticArea.Processing ) );

        /// <summary>
        /// Temporary path of result
        /// </summary>
        public string? ResultUrl { get; private set; }

        /// <summary>
        /// Path with actual image.
        /// </summary>
        public string? ResultPath { get; private set; }

        /// <summary>
        /// Indicates whether the result image was successfully downloaded to <see cref="ResultPath"/>.
        /// Only meaningful when <see cref="Success"/> is true.
        /// </summary>
        public bool ResultDownloaded { get; private set; }

        /// <summary>
        /// Detailed status of the result image download (e.g. the downloaded HTTP status or an error message).
        /// Only meaningful when <see cref="Success"/> is true.
        /// </summary>
        public string? ResultDownloadStatus { get; private set; }

        /// <summary>
        /// Raw text from the reply; Duration holds its DurationParser result.
        /// </summary>
        public string? DurationString { get; private set; }

        public TimeSpan? Duration { get; private set; }

        /// <summary>
        /// A failure carrying only a message; there is no download and no file to delete.
        /// </summary>
        public ProcessingClientResult( string errMsg )
            : base( false, null, errMsg )
        {
        }

        internal ProcessingClientResult(RestResponse<ImageProcessResponseDto> response, CancellationToken token)
        {
            ResultDownloaded = false;
            // If either inherited check fails, the object stays a failure, except for a 400 reply
            // whose body still deserialized. That reply is parsed so its description and error
            // code reach ErrorMessage; ParseResponseXml only ever clears Success, never sets it.
            // When the checks fail, any other status, or a 400 without Data, returns here.
            if (!CheckResponse(response) || !CheckDeserializedData(response))
            {
                Log.LogWarning( "Processing response check failed. HttpStatus={HttpStatus}, ResponseStatus={ResponseStatus}, Error={Error}",
                    (int)response.StatusCode, response.ResponseStatus, ErrorMessage );
                if (response.StatusCode != HttpStatusCode.BadRequest || response.Data == null)
                {
                    return;
                }
            }

            ParseResponseXml(response);
            Log.LogInformation( "Processing response parsed. Success={Success}, Status={Status}, ResultUrl={ResultUrl}, ErrorCode={ErrorCode}, ServerDuration={DurationString}, Error={Error}",
                Success, Status, ResultUrl, response.Data?.ErrorCode, DurationString, ErrorMessage );
            // The download runs only if Success survived the checks and parsing and a URL exists;
            // otherwise ResultPath stays null and Dispose deletes nothing.
            if ( Success && !string.IsNullOrEmpty( ResultUrl ) )
            {
                DownloadResult( token );
            }
        }

        /// <summary>
        /// Adds the reply's description and error code to the inherited details. For example, base
        /// text X with description bad layer and code E7 gives X, Description: bad layer, Error
        /// code: E7.
        /// </summary>
        protected override string? GetErrorDetails( RestResponse<ImageProcessResponseDto> response )
        {
            string? details = base.GetErrorDetails( response );
            var description = response.Data?.Description;
            if ( !string.IsNullOrWhiteSpace( description ) )
                details += ", Description: " + description;
            if ( !string.IsNullOrWhiteSpace( response.Data?.ErrorCode ) )
                details += ", Error code: " + response.Data.ErrorCode;
            return details;
        }

        /// <summary>
        /// Writes the body of ResultUrl to a new temporary file and sets ResultDownloaded and the
        /// ok status only after the copy completes. Network, argument and non-user cancellation
        /// errors go to ResultDownloadStatus and leave ResultDownloaded false. Any other exception
        /// is logged and rethrown out of the constructor.
        /// </summary>
        private void DownloadResult(CancellationToken token)
        {
            var downloadSw = System.Diagnostics.Stopwatch.StartNew();
            long bytesWritten = 0;
            try
            {
                using var httpClient = SysLib.HappyEyeballs.CreateHttpClient();
                Log.LogInformation( "Result download: GET {ResultUrl}. HttpClient.Timeout={HttpClientTimeout}, TokenCancelled={TokenCancelled}",
                    ResultUrl, httpClient.Timeout, token.IsCancellationRequested );

                using var request = new HttpRequestMessage(HttpMethod.Get, ResultUrl);
                var response = httpClient.Send( request, token );
                using ( response )
                {
                    Log.LogInformation( "Result download: response after {ElapsedMs} ms. HttpStatus={HttpStatus}, ContentLength={ContentLength}, ContentType={ContentType}",
                        downloadSw.ElapsedMilliseconds, (int)response.StatusCode, response.Content.Headers.ContentLength, response.Content.Headers.ContentType?.ToString() );
                    // Non-success statuses are only logged: the body, possibly an error page, is
                    // still saved and counted as downloaded.
                    if ( !response.IsSuccessStatusCode )
                    {
                        Log.LogWarning( "Result download: non-success HTTP status {HttpStatus} (content is saved anyway)", (int)response.StatusCode );
                    }

                    // Assigned before the file is created, so Dispose also removes a partly
                    // written file when the copy fails with an exception caught below.
                    ResultPath = IOLib.FilePathUtils.GetTempFilePath();
                    using var file = File.Create( ResultPath );
                    // Note: must pass a cancellation token, otherwise the copying can run in infinite loop
                    response.Content.CopyTo( file, null, token );
                    bytesWritten = file.Length;
                }

                ResultDownloaded = true;
                ResultDownloadStatus = "ok";
                Log.LogInformation( "Result download: saved {Bytes} bytes to {ResultPath} in {ElapsedMs} ms",
                    bytesWritten, ResultPath, downloadSw.ElapsedMilliseconds );
            }
            catch ( HttpRequestException exc )
            {
                Log.LogError( exc, "Result download: network error after {ElapsedMs} ms", downloadSw.ElapsedMilliseconds );
                ResultDownloadStatus = @"Network error:" + exc.Message;
            }
            catch ( ArgumentException exc )
            {
                Log.LogError( exc, "Result download: argument error after {ElapsedMs} ms", downloadSw.ElapsedMilliseconds );
                ResultDownloadStatus = "Image parsing error: " + exc.Message;
            }
            catch ( OperationCanceledException exc ) when ( !token.IsCancellationRequested )
            {
                // HttpClient.Timeout fires as an OperationCanceledException whose inner exception is a
                // TimeoutException. This is NOT a user cancellation (the token was not signaled): report
                // the timeout / download problem instead of the misleading "Canceled by user" message.
                Log.LogError( exc, "Result download: OperationCanceledException after {ElapsedMs} ms ({Bytes} bytes written). TokenCancelled={TokenCancelled}, InnerExceptionType={InnerExceptionType}, Classification={Classification}",
                    downloadSw.ElapsedMilliseconds, bytesWritten, token.IsCancellationRequested, exc.InnerException?.GetType().FullName,
                    token.IsCancellationRequested ? "UserOrPipelineCancellation"
                    : exc.InnerException is TimeoutException ? "NOT_USER_CANCELLATION_HttpClientTimeout"
                    :                                          "NOT_USER_CANCELLATION_Other" );
                ResultDownloadStatus = "Error downloading result: " + exc.Message;
            }
            catch ( Exception e )
            {
                // An OperationCanceledException with a signaled token also lands here, because the
                // filter above excludes it; rethrowing lets ProcessTemplateAsync report it as
                // cancelled by the user.
                Log.LogError( e, "Result download: unexpected error after {ElapsedMs} ms", downloadSw.ElapsedMilliseconds );
                throw;
            }
        }

        /// <summary>
        /// Assumes Data is set: the 400 path tests it, and otherwise both checks passed. Success is
        /// cleared when Status is empty, or when both the result URL and the description are empty;
        /// description and error code are appended either way. Example: Status ok, no URL and
        /// description empty layer keeps Success unchanged, appends a newline plus Description:
        /// empty layer, and skips the download.
        /// </summary>
        void ParseResponseXml(RestResponse<ImageProcessResponseDto> response)
        {
            ImageProcessResponseDto pr = response.Data!;
            Status = pr.Status;
            ResultUrl = pr.ResultUrl;
            var description = pr.Description;
            var errCode = pr.ErrorCode;

            if (string.IsNullOrEmpty(Status)
                || (string.IsNullOrEmpty(ResultUrl) && string.IsNullOrEmpty(description) )
               )
            {
                Success = false;
                ErrorMessage += "Error parsing response:\n" + response.Content;
            }

            if (!string.IsNullOrEmpty(description))
                ErrorMessage += "\nDescription: " + description;
            if ( !string.IsNullOrEmpty( errCode ) )
                ErrorMessage += "\nError code: " + errCode;
            DurationString = pr.DurationString;
            Duration = DurationParser.ParseDuration(DurationString);
        }

        /// <summary>
        /// Calls after the first do nothing, and the temporary file is deleted only on the
        /// disposing path.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                if ( !string.IsNullOrEmpty( ResultPath ) )
                {
                    Log.LogDebug( "Disposing processing result: deleting temporary file {ResultPath}", ResultPath );
                    FilesystemUtils.DeleteFile( ResultPath, true );
                }
            }
            disposed = true;
        }


        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize( this );
        }
    }
}
