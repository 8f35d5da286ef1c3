/*
 * Talks to two HTTP back ends through RestSharp: template uploads and processing requests go to
 * the worker base URL, and test images go to a separate temporary upload server. Each public call
 * builds a POST request, logs its timing and status, and hands the raw response to a result class
 * (UploadResults, TestImageUploadResults or ProcessingClientResult). That class decides success
 * and the error text. The two uploads block the calling thread, while processing is awaited and
 * may also download the result image inside ProcessingClientResult's constructor. Timeout is read
 * as each request is built, so changing it affects only later requests.
 */
using Microsoft.Extensions.Logging;
using PhotoTestTool2.Logging;
using PhotoTestTool2.Properties;
using RestSharp;
using System.Net.Http;
using IOLib;
using SysLib;

namespace PhotoTestTool2.Processing.RemoteProcessingInternals
{
    public class ProcessingClient
    {
        /// <summary>
        /// Default back-end request timeout.
        /// </summary>
        public static readonly TimeSpan DefaultTimeout = TimeSpan.FromMinutes( 7 );

        /// <summary>
        /// Logger for remote processing communication (template upload, image processing request and
        /// result download). REST request/response bodies are logged at trace level.
        /// </summary>
        private static ILogger Log => CoreLog.For( DiagnosticLogCategories.For<ProcessingClient>( DiagnosticArea.Processing ) );

        /// <summary>
        /// Timeout applied to regular (worker backend) requests.
        /// </summary>
        public TimeSpan Timeout { get; set; } = DefaultTimeout;

        string baseURL = defaultBaseUrl;
        private const string defaultBaseUrl = @"http://worker.service.example/";
        private const string defaultApiKey = "some_secret";
        /// <summary>
        /// Sent as the Application-Key header on template upload and processing requests, and the
        /// first part of the text that generateAuth signs.
        /// </summary>
        string apiKey = defaultApiKey;

        RestClient client;
        private readonly RestClient tempServerClient;

        public ProcessingClient( string baseUrl = defaultBaseUrl, string apiKey = defaultApiKey )
        {
            baseURL = baseUrl;
            this.apiKey = apiKey;
            // With FailOnDeserializationError off, a body that does not deserialize still comes
            // back as a completed response without Data, so the result classes' own checks give
            // the verdict.
            var options = new RestClientOptions( baseURL )
            {
                FailOnDeserializationError = false,
                ConfigureMessageHandler = SysLib.HappyEyeballs.WithHappyEyeballs
            };
            client = new RestClient( options );

            // The temporary server's address is fixed and ignores baseUrl; UploadTestImage is the
            // only user of this client.
            options = new RestClientOptions( "http://temp.service.example/" )
            {
                ConfigureMessageHandler = SysLib.HappyEyeballs.WithHappyEyeballs
            };
            tempServerClient = new RestClient( options );
        }

        /// <summary>
        /// Waits for the given task.
        /// RestSharp puts cancellation exception to the task instead of throwing
        /// </summary>
        /// <param name="task">task to wait for</param>
        private static void WaitIgnoringCancellation<T>( Task<T> task )
        {
            // Wait() wraps failures in an AggregateException. When its only inner exception is an
            // OperationCanceledException, it is swallowed so the caller can inspect
            // task.IsCanceled, IsFaulted and the token. Any other failure, or several inner
            // exceptions, is rethrown.
            try
            {
                task.Wait();
            }
            catch ( AggregateException e )
            {
                //if there is exceptions other than cancellation - throw it
                if ( e.InnerExceptions.Count != 1 || e.InnerException is not OperationCanceledException ) throw;
            }
        }

        /// <summary>
        /// Blocks until RestSharp finishes, so uploadTemplate is synchronous. The caller's action
        /// adds the form content after the resource, timeout and key header are set. The outcome
        /// becomes an UploadResults for cancellation, for a fault or for a received response.
        /// </summary>
        UploadResults SendUploadRequest( Action<RestSharp.RestRequest> action, CancellationToken token )
        {
            var request = new RestSharp.RestRequest("template_upload_3.php")
            {
                Method = RestSharp.Method.Post,
                Timeout = Timeout
            };
            request.AddHeader( "Application-Key", apiKey );
            action( request );

            Log.LogInformation( "Template upload: POST {BaseUrl}{Resource}, {FileCount} file(s), Timeout={Timeout}",
                baseURL, "template_upload_3.php", request.Files.Count, Timeout );
            var overallSw = System.Diagnostics.Stopwatch.StartNew();
            var task = client.ExecuteAsync<TemplateUploadResultDto>( request, token );
            WaitIgnoringCancellation( task );

            // A signaled token wins even when a reply arrived, so a late cancellation yields the
            // cancelled message rather than the server's answer.
            if ( task.IsCanceled || token.IsCancellationRequested )
            {
                Log.LogWarning( "Template upload: cancelled after {ElapsedMs} ms. TaskCanceled={TaskCanceled}, TokenCancelled={TokenCancelled}",
                    overallSw.ElapsedMilliseconds, task.IsCanceled, token.IsCancellationRequested );
                return new UploadResults( StringResources.CanceledByUserErrorMessage );
            }

            // Only a task faulted by a lone OperationCanceledException gets here, since
            // WaitIgnoringCancellation rethrew every other fault out of this method.
            if ( task.IsFaulted )
            {
                Log.LogError( task.Exception, "Template upload: failed after {ElapsedMs} ms", overallSw.ElapsedMilliseconds );
                return new UploadResults( task.Exception.ToErrorMessage() );
            }

            var response = task.Result;
            Log.LogInformation( "Template upload: response after {ElapsedMs} ms. ResponseStatus={ResponseStatus}, HttpStatus={HttpStatus}, Error={Error}",
                overallSw.ElapsedMilliseconds, response.ResponseStatus, (int)response.StatusCode, response.ErrorMessage );
            Log.LogTrace( "Template upload: response content: {Content}", CoreLog.Truncate( response.Content, 4096 ) );

            return new UploadResults( response );
        }

        /// <summary>
        /// Each relative path adds one file part, read from rootLayerPath joined with it, and one
        /// paths[] value holding its relative directory. They are added in step, so the n-th
        /// paths[] entry belongs to the n-th file. Example: relative layers/bg.png sends root
        /// joined with layers/bg.png as the file and layers as the path. An empty list still posts
        /// a request with no files.
        /// </summary>
        public UploadResults uploadTemplate( IEnumerable<string> relativeLayerAndXmlPaths, string rootLayerPath, CancellationToken token )
        {
            return SendUploadRequest( request =>
                                      {
                                          foreach( var relative in relativeLayerAndXmlPaths )
                                          {
                                              request.AddFile( "files[]", System.IO.Path.Combine( rootLayerPath, relative ) );
                                              request.AddParameter( "paths[]", System.IO.Path.GetDirectoryName( relative ), ParameterType.GetOrPost );
                                          }
                                      }, token );
        }

        /// <summary>
        /// Posts one image to the temporary server synchronously, with no cancellation token and
        /// the worker Timeout; the reply goes to TestImageUploadResults.
        /// </summary>
        public TestImageUploadResults UploadTestImage( string path )
        {
            var request = new RestSharp.RestRequest("upload.php", RestSharp.Method.Post)
            {
                Timeout = Timeout
            };
            request.AddFile( "file1", path );
            request.AddParameter( "no_resize", 1, ParameterType.GetOrPost );
            request.MultipartFormQuoteParameters = true;
            request.MultipartFormQuoteBoundary = false;

            Log.LogInformation( "Test image upload: POST {BaseUrl}{Resource}, File={Path}, Size={Size} bytes, Timeout={Timeout}",
                tempServerClient.Options.BaseUrl, "upload.php", path, FilesystemUtils.TryGetFileSize( path ), Timeout );
            var uploadSw = System.Diagnostics.Stopwatch.StartNew();
            var response = tempServerClient.Execute( request );
            Log.LogInformation( "Test image upload: response after {ElapsedMs} ms. ResponseStatus={ResponseStatus}, HttpStatus={HttpStatus}, Error={Error}",
                uploadSw.ElapsedMilliseconds, response.ResponseStatus, (int)response.StatusCode, response.ErrorMessage );
            if( response.ErrorException != null )
            {
                Log.LogWarning( response.ErrorException, "Test image upload: request exception" );
            }
            Log.LogTrace( "Test image upload: response content: {Content}", CoreLog.Truncate( response.Content, 4096 ) );

            return new TestImageUploadResults( response );
        }

        /// <summary>
        /// Sends the template XML signed by generateAuth. Once inside the try, every failure comes
        /// back as a result with an error message instead of an exception, including exceptions
        /// thrown while ProcessingClientResult downloads the output image.
        /// </summary>
        public async Task<ProcessingClientResult> ProcessTemplateAsync( string xml, System.Threading.CancellationToken token )
        {
            var request = new RestSharp.RestRequest("template_process.php")
            {
                Method = RestSharp.Method.Post,
                AlwaysMultipartFormData = true,
                Timeout = Timeout,
            };
            // r is a new random number per request, sent as a form field and folded into the
            // signature, so repeated sends of the same XML normally carry different Authentication
            // values.
            string r = rand.Next().ToString();
            request.AddParameter( "r", r, ParameterType.GetOrPost );
            request.AddHeader( "Authentication", generateAuth( apiKey, xml, r ) );
            request.AddHeader( "Application-Key", apiKey );
            int requestId = rand.Next();
            request.AddParameter( "request_id", requestId, ParameterType.GetOrPost );

            request.AddParameter( "data", xml, ParameterType.GetOrPost );

            // scope all subsequent log entries of this processing request with the request id
            using IDisposable requestScope = CoreLog.BeginPropertiesScope( Log, new ValueTuple<string, object>("RequestId", requestId) );
            Log.LogInformation( "Process request {RequestId}: POST {BaseUrl}{Resource}, XmlLength={XmlLength}, Timeout={Timeout}, TokenCancelled={TokenCancelled}",
                requestId, baseURL, "template_process.php", xml.Length, Timeout, token.IsCancellationRequested );
            Log.LogTrace( "Process request {RequestId}: xml: {Xml}", requestId, CoreLog.Truncate( xml, 16384 ) );
            var requestSw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // ConfigureAwait(false) means the parsing and the synchronous image download after
                // this point do not resume on the caller's synchronization context.
                var response = await client.ExecuteAsync<ImageProcessResponseDto>( request, token ).ConfigureAwait( false );

                Log.LogInformation( "Process request {RequestId}: response after {ElapsedMs} ms. ResponseStatus={ResponseStatus}, HttpStatus={HttpStatus}, Error={Error}, TokenCancelled={TokenCancelled}",
                    requestId, requestSw.ElapsedMilliseconds, response.ResponseStatus, (int)response.StatusCode, response.ErrorMessage, token.IsCancellationRequested );
                if( response.ErrorException != null )
                {
                    // full exception (with stack trace) of the RestSharp request failure
                    Log.LogWarning( response.ErrorException, "Process request {RequestId}: request exception (ResponseStatus={ResponseStatus})", requestId, response.ResponseStatus );
                }
                Log.LogTrace( "Process request {RequestId}: response content: {Content}", requestId, CoreLog.Truncate( response.Content, 4096 ) );

                // Placed after logging, so a cancellation that arrives while the reply is in
                // flight still lands in the cancelled branch instead of parsing and downloading.
                token.ThrowIfCancellationRequested();

                // The constructor downloads the result image synchronously with the same token,
                // and its exceptions fall into the catches below.
                var pce = new ProcessingClientResult( response, token );
                Log.LogInformation( "Process request {RequestId}: completed in {ElapsedMs} ms. Success={Success}, Status={Status}, ResultUrl={ResultUrl}, ResultDownloaded={ResultDownloaded}, DownloadStatus={DownloadStatus}, Error={Error}",
                    requestId, requestSw.ElapsedMilliseconds, pce.Success, pce.Status, pce.ResultUrl, pce.ResultDownloaded, pce.ResultDownloadStatus, pce.ErrorMessage );
                return pce;
            }
            catch( OperationCanceledException e )
            {
                // Every OperationCanceledException, whether or not the token was signaled, is
                // reported with the canceled-by-user message; userCancelled and the logged
                // exception details record which case happened.
                bool userCancelled = token.IsCancellationRequested;
                Log.LogError( e, "Process request {RequestId}: OperationCanceledException after {ElapsedMs} ms -> reporting \"{Message}\". TokenCancelled={TokenCancelled}, ExceptionType={ExceptionType}, InnerExceptionType={InnerExceptionType}, ExceptionTokenIsOurToken={ExceptionTokenIsOurToken}, ConfiguredTimeout={Timeout}",
                    requestId, requestSw.ElapsedMilliseconds, StringResources.CanceledByUserErrorMessage, userCancelled, e.GetType().FullName, e.InnerException?.GetType().FullName, e.CancellationToken == token, Timeout );
                return new ProcessingClientResult( StringResources.CanceledByUserErrorMessage );
            }
            catch( Exception e )
            {
                Log.LogError( e, "Process request {RequestId}: failed after {ElapsedMs} ms. TokenCancelled={TokenCancelled}", requestId, requestSw.ElapsedMilliseconds, token.IsCancellationRequested );
                return new ProcessingClientResult( e.Message );
            }
        }

        private Random rand = new();

        private static readonly System.Text.Encoding encoding = System.Text.Encoding.UTF8;
        /// <summary>
        /// Authentication value: HMAC-SHA256, keyed with a fixed byte string, over the UTF-8 bytes
        /// of apiKey, xml and r joined in that order, written as 64 lowercase hex characters.
        /// Changing the order, the encoding or the letter case changes the value sent.
        /// </summary>
        string generateAuth( string apiKey, string xml, string r )
        {
            string n = apiKey + xml + r;
            var key = encoding.GetBytes( "HMAC_SIGNING_KEY_PLACEHOLDER" );
            using var hmac = new System.Security.Cryptography.HMACSHA256( key );
            var signedHash = hmac.ComputeHash( encoding.GetBytes( n ) );
            string base16 = ByteToString( hmac.Hash );
            return base16.ToLower();
        }

        /// <summary>
        /// Writes uppercase two-digit hex per byte, so {0x0A, 0xFF} gives 0AFF, which generateAuth
        /// lowercases to 0aff. Capacity is exactly twice the byte count.
        /// </summary>
        static string ByteToString( byte[] buff )
        {
            var sb = new System.Text.StringBuilder( buff.Length * 2 );
            for( int i = 0; i < buff.Length; i++ )
                sb.Append( buff[i].ToString( "X2" ) );

            return sb.ToString();
        }
    }
}
