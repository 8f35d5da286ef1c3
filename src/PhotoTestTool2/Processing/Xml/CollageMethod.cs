/*
 * Describes a "collage" method whose typed properties read and write string pairs in the base
 * ParamsDict. They reach XML only through the base Params string, which is why each carries
 * XmlIgnore.
 */
using PhotoTestTool2.GoogleAnalytics;
using System.Xml.Serialization;

namespace PhotoTestTool2.Processing.Xml
{
    public class CollageMethod : MethodBase
    {
        public CollageMethod()
            : base("collage")
        {
            this.ParamsDict["user_template"] = "1";
        }

        [XmlIgnore]
        public bool UserTemplate
        {
            get { return this.ParamsDict.TryGetValue("user_template", out var val) && val == "1"; }
            set
            {
                // Turning the flag off removes the key rather than storing another value, and the
                // getter reads a missing key as false.
                if(value)
                    this.ParamsDict["user_template"] = "1";
                else
                    this.ParamsDict.Remove("user_template");
            }
        }

        [XmlIgnore]
        public string TemplateName
        {
            // This and the properties below index the dictionary directly, so reading one that was
            // never set throws KeyNotFoundException.
            get => this.ParamsDict["template_name"];
            set => this.ParamsDict["template_name"] = value;
        }

        [XmlIgnore]
        public bool Animation
        {
            get => this.ParamsDict["animation"] == "TRUE";
            set => this.ParamsDict["animation"] = (value ? "TRUE" : "FALSE");
        }

        [XmlIgnore]
        public string Text
        {
            get => this.ParamsDict["text"].Base64Decode();
            set => this.ParamsDict["text"] = value.Base64Encode();
        }

        [XmlIgnore]
        public string Text2
        {
            get => this.ParamsDict["text2"].Base64Decode();
            set => this.ParamsDict["text2"] = value.Base64Encode();
        }
    }
}
