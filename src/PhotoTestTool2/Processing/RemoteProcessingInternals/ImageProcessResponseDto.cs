/*
 * XML shape of the reply to a template processing request. ProcessingClient asks RestSharp to
 * deserialize the reply into this type. ProcessingClientResult then reads its fields to decide
 * success, build the error text and find the result image to download.
 */
using System.Xml.Serialization;

namespace PhotoTestTool2.Processing.RemoteProcessingInternals
{
    [XmlRoot(ElementName="image_process_response")]
    public class ImageProcessResponseDto
    {
        [XmlElement(ElementName="request_id")]
        public int RequestId { get; set; }
        [XmlElement(ElementName="status")]
        public string? Status { get; set; }
        [XmlElement( ElementName = "description" )]
        public string? Description { get; set; }
        [XmlElement( ElementName = "err_code" )]
        public string? ErrorCode { get; set; }
        [XmlElement(ElementName="result_url")]
        public string? ResultUrl { get; set; }
        [XmlElement(ElementName="thumb1_url")]
        public string? Thumb1Url { get; set; }
        [XmlElement(ElementName="thumb2_url")]
        public string? Thumb2Url { get; set; }
        [XmlElement(ElementName="nowm_image_url")]
        public string? NowmImageUrl { get; set; }
        /// <summary>
        /// Kept as received; ProcessingClientResult turns it into a TimeSpan with DurationParser.
        /// </summary>
        [XmlElement(ElementName="duration")]
        public string? DurationString { get; set; }
    }
}
