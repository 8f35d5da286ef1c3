/*
 * Holds broker connection settings and converts them to XML text and back, with an optional Base64
 * layer over the UTF-8 bytes of that XML. Both directions build their serializer through
 * GetSerializer, so output from SerializeToBase64String round-trips through
 * DeserializeFromBase64String.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace ptBrokerSettings
{
	/// <summary>
	/// (SERVER) Broker settings
	/// </summary>
	[XmlRootAttribute(ElementName="BROKER_SETTINGS", Namespace="", IsNullable=false)]
	public class BrokerSettings
	{
public const System.String CommandLineParamName = "broker_params";
/// <summary>
/// BROKER host name or IP address
/// </summary>
[XmlElementAttribute("BROKER_HOST")]
public System.String BrokerHost { get; set; }
		#region Serialize/Deserialize

		/// <summary>
		/// Serialize current class to string (XML)
		/// </summary>
		public string SerializeToString()
		{
			StringBuilder out_str = new StringBuilder();
			XmlSerializer ser = GetSerializer();
			// Disposing the writer at the end of the using block flushes it, so the builder holds
			// the complete document before ToString.
			using ( XmlWriter writer=XmlWriter.Create( out_str ) )
			{
				ser.Serialize( writer, this );
			}
			return out_str.ToString();
		}

		public string SerializeToBase64String()
		{
			string ss = SerializeToString();
			// The result contains only Base64 characters, whatever the XML contains.
			return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(ss));
		}

		/// <summary>
		/// Desrialize class from string (XML)
		/// </summary>
		public static BrokerSettings DeserializeFromString( string value )
		{
			XmlSerializer ser = GetSerializer();
			using ( StringReader reader= new StringReader( value ) )
			{
				using ( XmlReader xml_reader=XmlReader.Create( reader ) )
				{
					// Throws InvalidOperationException if the XML is malformed or its root element
					// is not BROKER_SETTINGS.
					return (BrokerSettings)ser.Deserialize( xml_reader );
				}
			}
		}

		public static BrokerSettings DeserializeFromBase64String(string base64value)
		{
			// Throws FormatException when the input is not valid Base64.
			byte[] utf8value = System.Convert.FromBase64String(base64value);
			return DeserializeFromString(System.Text.Encoding.UTF8.GetString(utf8value, 0, utf8value.Length));
		}

		private static XmlSerializer GetSerializer()
		{
			return new XmlSerializer( typeof(BrokerSettings) );
		}

		#endregion Serialize/Deserialize
	}
}
