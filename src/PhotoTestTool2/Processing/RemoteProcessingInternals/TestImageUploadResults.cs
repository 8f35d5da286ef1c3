/*
 * Result of the test image upload; on success, the reply's whole body is taken as the uploaded
 * image's URL.
 */
using RestSharp;

namespace PhotoTestTool2.Processing.RemoteProcessingInternals
{
    public class TestImageUploadResults
        :ClientResults<RestResponse>
    {
        public string? UploadedImageUrl { get; protected set; }

        /// <summary>
        /// When CheckResponse fails, the inherited state is kept; otherwise the body becomes the
        /// URL on success or is appended to ErrorMessage.
        /// </summary>
        public TestImageUploadResults( RestResponse response )
        {
            if ( !CheckResponse( response ) )
                return;

            if ( !Success )
                ErrorMessage += "\n" + response.Content;
            else
                UploadedImageUrl = response.Content!;
        }

        public TestImageUploadResults( string status, string errorMessage )
            : base( false, status, errorMessage )
        {
        }

        public TestImageUploadResults( string? uploadedImageUrl )
            :base(true)
        {
            ErrorMessage = null;
            UploadedImageUrl = uploadedImageUrl;
        }
    }
}
