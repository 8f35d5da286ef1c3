/*
 * Maps a PsBlendMode to the template XML BlendingModes enum through TemplateParser, and lets the
 * injected BlendingModes converter handle the text, so both directions share that converter's
 * format.
 */
#nullable disable
using System.Text;
using Photoshop;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    public class BlendModeParamConverter : ParamConverterBase<PsBlendMode>
    {
        private readonly IParamConverter<BlendingModes> xmlBlendModesConverter;

        public BlendModeParamConverter(IParamConverter<BlendingModes> xmlBlendModesConverter)
        {
            this.xmlBlendModesConverter = xmlBlendModesConverter;
        }

        protected override PsBlendMode ParseValueInternal(string stringValue, ParamConverterParseOptions options)
        {
            BlendingModes value = xmlBlendModesConverter.ParseValue(stringValue, options);
            // The text is first parsed as a BlendingModes and only then mapped back with
            // GetOriginalBlending; a round trip returns the starting PsBlendMode only where
            // GetBlending and GetOriginalBlending map onto each other.
            return TemplateParser.GetOriginalBlending(value);
        }

        protected override void SerializeValueInternal(PsBlendMode propValue, StringBuilder builder, ParamConverterSerializeOptions options)
        {
            BlendingModes blendMode = TemplateParser.GetBlending(propValue);
            xmlBlendModesConverter.SerializeValue(blendMode, builder, options);
        }
    }
}
