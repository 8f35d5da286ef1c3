/*
 * Base of a method element: a name plus parameters kept in a dictionary and serialized as one
 * "key=value;key=value" string. XmlInclude lets XmlSerializer read and write CollageMethod items
 * in a MethodBase list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PhotoTestTool2.Processing.Xml
{
    [XmlInclude(typeof(CollageMethod))]
    public class MethodBase
    {
        [XmlIgnore] protected IDictionary<string, string> ParamsDict; 
        [XmlElement("name")] public string NameXml;

        public MethodBase()
        {
            this.ParamsDict = new Dictionary<string, string>();
        }

        public MethodBase(string name) : this()
        {
            this.NameXml = name;
        }

        [XmlElement("params")]
        public string Params
        {
            get
            {
                // Pairs come out in the dictionary's enumeration order.
                var parsedParams = ParamsDict.Select(kv => string.Format("{0}={1}", kv.Key, kv.Value));
                var res = string.Join(";", parsedParams);
                return res;
            }
            set
            {
                // Empty entries are dropped and each pair splits on its first "=" only, so
                // "a=1;b=x=y" gives a=1 and b="x=y". Existing keys are overwritten, and a pair
                // with no "=" throws IndexOutOfRangeException.
                var pairs = value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach(var pair in pairs)
                {
                    var keyValue = pair.Split(new[] { '=' }, 2);
                    this.ParamsDict[keyValue[0]] = keyValue[1];
                }
            }
        }
    }
}
