/*
 * Result of a template upload: reads the JSON reply's status and template name, and counts only a
 * status of exactly OK as success.
 */
using RestSharp;

namespace PhotoTestTool2.Processing.RemoteProcessingInternals
{
    public class UploadResults: ClientResults<RestResponse<TemplateUploadResultDto>>
    {
        public string? TemplateName { get; private set; }

        public UploadResults( string errMsg )
            : base( false, null, errMsg )
        {
        }

        // sample {"status":"OK","template_name":"12boxcol.ptt"}
        internal UploadResults( RestResponse<TemplateUploadResultDto> response )
        {
            if (!CheckResponse(response, isJson:false) || !CheckDeserializedData(response))
            {
                return;
            }

            Status = response.Data!.Status;
            TemplateName = response.Data!.TemplateName;
            // The comparison is case-sensitive, so ok fails and the status text itself becomes
            // ErrorMessage.
            if ( Status != "OK" )
            {
                Success = false;
                ErrorMessage = Status;
            }
        }
    }
}
