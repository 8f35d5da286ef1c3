/*
 * Root of a processing request: result format, language, image URLs and the method list, written
 * as image_process_call with no namespace. ResultFormat is left out when it is None, through the
 * ShouldSerialize method XmlSerializer looks for.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PhotoTestTool2.Processing.Xml
{
    [Serializable()]
    [XmlRoot(ElementName = "image_process_call", Namespace = "", IsNullable = false)]
    public class ImageProcessCall
    {
        [XmlElement("result_format")] public ResultFormat ResultFormat { get; set; }

        public bool ShouldSerializeResultFormat() => this.ResultFormat != ResultFormat.None;
        [XmlElement("lang")] public ProcessingLanguage ProcessingLanguage = new ProcessingLanguage();
        [XmlElement("image_url")] public List<ImageUrl> ImageURLs = new List<ImageUrl>();
        [XmlElement("methods_list")] public MethodsList MethodsList = new MethodsList();
    }

    public static class ResultFormatExtensions
	{
        /// <summary>
        /// Any value besides the four listed formats, None included, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static bool IsVideo(this ResultFormat format) => format switch
		{
            ResultFormat.Jpeg or
            ResultFormat.Jpeg16 => false,
            ResultFormat.Mp4 or
            ResultFormat.Mp4WithText => true,
            _ => throw new ArgumentOutOfRangeException(nameof(format), format, "Unknown format.")
		};
	}
}
