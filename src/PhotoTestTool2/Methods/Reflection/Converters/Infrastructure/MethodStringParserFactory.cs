/*
 * Creates a new MethodStringParser for the given separators on each call, keeping no state.
 */
namespace PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

public class MethodStringParserFactory
{
    public MethodStringParser Create(ParamConverterSeparators separators)
    {
        return new MethodStringParser(separators);
    }
}
