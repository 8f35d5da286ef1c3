/*
 * Splits a bracketed argument string into its top-level items using a bracket stack, and offers
 * checks that throw ParamConverterException on bad brackets, separator counts or item counts.
 */
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

using JetBrains.Annotations;

using System.Diagnostics.CodeAnalysis;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

public class MethodStringParser(ParamConverterSeparators separators)
{
    public ParamConverterSeparators Separators { get; } = separators;

    [SuppressMessage("ReSharper", "RedundantIfElseBlock")]
    public List<string> SplitItem(string parameters, bool dropOuterBrackets = true)
    {
        // Bracket symbols must be both set or both null; a one-sided setup throws before parsing.
        if (Separators is { StartObject: null, EndObject: not null } or { StartObject: not null, EndObject: null })
            ThrowHelper.Throw();
        
        if (dropOuterBrackets)
        {
            // The outer pair is removed by slicing off the first and last trimmed characters;
            // inner whitespace stays, so "(1, 2)" yields "1" and " 2".
            EnsureBracketsSymbols(parameters);
            var trimmedParams = parameters.Trim();
            parameters        = trimmedParams[1..(trimmedParams.Length - 1)];
        }
        
        List<string> arguments = [];
        
        int             start         = 0;
        int             end           = 0;
        Stack<char>     brackets = [];
        for (int i = 0; i < parameters.Length; i++)
        {
            char c = parameters[i];

            if (c == Separators.StartObject || Separators.AdditionalBrackets.ContainsKey(c))
            {
                brackets.Push(c);
            }
            else if (c == Separators.EndObject || Separators.AdditionalBracketsInverted.ContainsKey(c))
            {
                // A closer from AdditionalBrackets expects its mapped opener; otherwise it is
                // EndObject, so the top check guarantees StartObject is set. An unmatched or
                // mismatched closer throws.
                char openBracket = Separators.AdditionalBracketsInverted.TryGetValue(c, out char mappedBracket)
                    ? mappedBracket : Separators.StartObject!.Value;
                if(!brackets.TryPop(out char stackBracket) || stackBracket != openBracket)
                    ThrowHelper.Throw();
            }

            // Splits only at depth zero: for "1,(2,3),4", "1" and "(2,3)" are cut here, each
            // excluding its separator, and "4" is added after the loop.
            if (brackets.Count == 0 && c == Separators.ObjectParamsSeparator)
            {
                start = end;
                end   = i + 1;

                int length = end - start - 1;
                arguments.Add(parameters.Substring(start, length));
            }
        }
        
        // This is false only for empty text, so "()" gives an empty list; a trailing separator
        // gives a final empty item.
        if (start < parameters.Length)
        {
            start = end;
            end   = parameters.Length;
            
            int length = end - start;
            arguments.Add(parameters.Substring(start, length));
        }

        // Unclosed openers throw only after the whole text is scanned.
        if(brackets.Count != 0)
            ThrowHelper.Throw();

        return arguments;
    }

    [SuppressMessage("ReSharper", "InvertIf")]
    public void EnsureBracketsSymbols(string stringValue)
    {
        string trimmedValue = stringValue.Trim();
        
        if (Separators is { StartObject: not null, EndObject: not null })
        {
            // The two ends are checked independently, against StartObject or an AdditionalBrackets
            // opener and EndObject or a mapped closer; with no bracket symbols nothing is checked.
            char start = trimmedValue[0];
            char end        = trimmedValue[^1];
            if(start != Separators.StartObject && !Separators.AdditionalBrackets.ContainsKey(start) || 
               end != Separators.EndObject && !Separators.AdditionalBracketsInverted.ContainsKey(end))
                ThrowHelper.Throw(string.Format(ConvertersCantFindStartEndSymbols3F, stringValue, Separators.StartObject, Separators.EndObject));
        }
    }

    [AssertionMethod]
    public void EnsureCommaCount(int expected, string stringValue)
    {
        string trimmedValue = stringValue.Trim();
        
        if (Separators.ObjectParamsSeparator.HasValue)
        {
            // Counts every separator, nested ones included, so "(1,(2,3))" counts 2; expected is a
            // separator count, not an item count.
            int count = trimmedValue.Count(c => c == Separators.ObjectParamsSeparator);
            if (expected != count)
            {
                ThrowHelper.Throw(string.Format(ConvertersInvalidFormatCharExpectedCount4F, stringValue,
                    Separators.ObjectParamsSeparator, expected, count));
            }
        }
    }
    
    public void EnsureSeparatedValues(List<string> values)
    {
        if (values.Count == 0)
        {
            ThrowHelper.Throw();
        }
    }
    
    public void EnsureSeparatedValues(List<string> values, int exceptedCount)
    {
        if (values.Count != exceptedCount)
        {
            ThrowHelper.Throw();
        }
    }
}
