/*
 * Holds the characters MethodStringParser splits and nests on, defaulting to "(", ")" and ",";
 * AdditionalBrackets maps extra openers to their closers.
 */
using System.Diagnostics;
using System.Linq;

namespace PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

[DebuggerDisplay("{StartObject}-{ObjectParamsSeparator}-{EndObject}")]
public class ParamConverterSeparators
{
    public char? StartObject { get; init; } = '(';
    public char? EndObject { get; init; } = ')';
    public char? ObjectParamsSeparator { get; init; } = ',';
    public IReadOnlyDictionary<char, char> AdditionalBrackets { get; init; } = new Dictionary<char, char>();

    private IReadOnlyDictionary<char, char>? _additionalBracketsInverted;
    /// <summary>
    /// Built on first read and cached; duplicate closers in AdditionalBrackets make ToDictionary
    /// throw ArgumentException.
    /// </summary>
    public IReadOnlyDictionary<char, char> AdditionalBracketsInverted =>
        _additionalBracketsInverted ??= AdditionalBrackets.ToDictionary(kv => kv.Value, kv => kv.Key);

    /// <summary>
    /// One shared instance, usable as is because all its properties are init-only.
    /// </summary>
    public static ParamConverterSeparators Default { get; } = new();
}
