/*
 * One image_url element: an order attribute, with the URL as element text.
 */
using System.Xml;
using System.Xml.Serialization;

namespace PhotoTestTool2.Processing.Xml
{
    public class ImageUrl
    {
        [XmlAttribute("order")] public int Order { get; set; }

        [XmlText] public string URL { get; set; }
    }
}
