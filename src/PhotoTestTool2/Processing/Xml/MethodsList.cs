/*
 * Wraps methods_list; each item is written as a repeated method element directly inside it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace PhotoTestTool2.Processing.Xml
{
    [Serializable]
    public class MethodsList
    {
        [XmlElement("method")]
        public List<MethodBase> Items = new List<MethodBase>();
    }
}
