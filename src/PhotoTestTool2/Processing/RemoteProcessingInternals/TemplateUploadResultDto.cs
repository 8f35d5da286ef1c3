using System.Text.Json.Serialization;

namespace PhotoTestTool2.Processing.RemoteProcessingInternals
{
	// sample {"status":"OK","template_name":"12boxcol.ptt"}
	public record TemplateUploadResultDto( [property: JsonPropertyName( "status" )]
										   [property: JsonRequired]
										   string Status
										 , [property: JsonPropertyName( "template_name" )]
										[property: JsonRequired]
										   string TemplateName );
}
