/*
 * Holds the outcome of a REST call as Success, Status and ErrorMessage. Derived result types fill
 * these by calling CheckResponse on the raw response and then CheckDeserializedData on the typed
 * one. CheckResponse tells network failures apart from HTTP failures, and the body check matters
 * only once both have passed.
 */
using System.Net;
using RestSharp;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.Processing.RemoteProcessingInternals
{
    public class ClientResults<TResponse> where TResponse : RestResponse
    {
        protected ClientResults()
        {
        }

        public ClientResults(bool success, string status = null, string errMsg = null)
        {
            this.Success = success;
            this.Status = status;
            this.ErrorMessage = errMsg;
        }

        /// <summary>
        /// Returns whether the caller should go on to read the body. A transport status other than
        /// Completed sets a "Network error" message, with timeout text or GetErrorDetails, and
        /// returns false. A completed reply that is not 200 sets Success false but returns
        /// willParseNonSuccessContent, so a caller passing true can still parse an error body.
        /// </summary>
        protected bool CheckResponse(TResponse response, bool willParseNonSuccessContent = false, bool isJson = true)
        {
            if (response.ResponseStatus != ResponseStatus.Completed)
            {
                var details = response.ResponseStatus == ResponseStatus.TimedOut
                    ? $"The request was canceled due to the configured Timeout of {response.Request.Timeout.ToString() ?? "n/a"} elapsing."
                    : GetErrorDetails(response);

                this.Success = false;
                this.ErrorMessage = $"Network error:\n{response.ResponseStatus}\n{details}";
                return false;
            }

            this.Success = response.StatusCode == HttpStatusCode.OK;
            if (!this.Success)
            {
                this.ErrorMessage = response.StatusDescription ?? response.ErrorMessage;
                return willParseNonSuccessContent;
            }

            return true;
        }

        protected virtual string GetErrorDetails(TResponse response)
        {
            return response.ErrorException?.Message;
        }

        /// <summary>
        /// Succeeds only when deserialization produced non-null Data; otherwise the raw content is
        /// put into ErrorMessage next to the parser's message.
        /// </summary>
        protected bool CheckDeserializedData<T>(RestResponse<T> response)
        {
            if (response.Data == null)
            {
                this.Success = false;
                // Include the response content (e.g. the server's error message) when it
                // isn't a valid serialized result, so the real server-side problem shows up.
                this.ErrorMessage = $"Failed to parse content \"{response.Content}\": {response.ErrorMessage ?? "<no details>."}";
                return false;
            }
            return true;
        }

        public bool Success { get; protected set; }
        public string Status { get; protected set; }
        public string ErrorMessage { get; protected set; }
    }
}
