/*
 * Parses a bracketed, '|'-separated list of filter descriptions into name/parameter pairs, which
 * can then be turned into method objects through MethodFactory. The static constructor builds the
 * Sprache grammar once. An ordinary entry is a name, an optional ':' and raw parameter text. A
 * blended_filter entry holds a nested list, which is parsed recursively and then written back into
 * a single parameter string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sprache;

namespace PhotoTestTool2.Methods.Reflection
{
    public static class BlendedFilterParser
    {
        public struct MethodRawData
        {
            public string Name { get; }
            public string Prms { get; }
            public MethodRawData(string name, string prms)
            {
                Name = name;
                Prms = prms;
            }
        }

        static Parser<IEnumerable<MethodRawData>> filters_list;
        static BlendedFilterParser()
        {
            Parser<IEnumerable<MethodRawData>> filters = null;

            // The list parser reads `filters` inside a lambda, so the variable is read at parse
            // time, after the constructor has assigned it at its end. This is what lets lists nest
            // inside blended_filter entries. Empty brackets "()" give null rather than a sequence.
            filters_list = Parse.Char('(').SelectMany(first =>
                    Parse.Optional(filters),
                    (first, data) => new { first, data })
                .SelectMany(a => Parse.Char(')'),
                    (a, last) => a.data.IsDefined ? a.data.Get() : null);

            var parameters_str_no_brackets = Parse.Text(
                Parse.Many(Parse.Except(Parse.AnyChar, Parse.Chars('|', '(', ')')))
            );

            Parser<string> filter_params_str =
                Parse.Char('(').SelectMany(open_bracket => parameters_str_no_brackets,
                        (open_bracket, content) => new { open_bracket, content })
                    .SelectMany(a => Parse.Char(')'),
                        (a, close_bracket) => a.open_bracket + a.content + close_bracket);

            // Parameter text may hold bracket groups one level deep, and each group keeps its
            // brackets, so "a(b)c" concatenates back to "a(b)c".
            Parser<IEnumerable<string>> parameters_str =
                Parse.Many(
                    filter_params_str.Or(parameters_str_no_brackets));

            Parser<string> filter_name =
                Parse.Letter.Once().SelectMany(first => Parse.LetterOrDigit.Or(Parse.Char('_')).Many(),
                    (first, rest) => new string(first.Concat(rest).ToArray()));

            Parser<MethodRawData> assigned_filter = Parse.String("blended_filter:plugin=")
                .SelectMany(first => filters_list,
                    (first, data) => new { first, data })
                .SelectMany(a => Parse.String(";"),
                    (a, last) => new { a, last })
                .SelectMany(a => parameters_str,
                    (a, paramList) => MakeBlendedFilter(a.a.data, string.Concat(paramList)));

            // Except rejects any name that begins with blended_filter, leaving those to
            // assigned_filter. For example, "blur:5" gives Name "blur" and Prms "5".
            Parser<MethodRawData> ordinal_filter = filter_name.Except(Parse.String("blended_filter"))
                .SelectMany(name => Parse.Optional(Parse.Char(':')),
                    (name, a) => new { name, a })
                .SelectMany(a => Parse.Optional(parameters_str),
                    (a, paramStr) =>
                        new MethodRawData(a.name, paramStr.IsDefined ? string.Concat(paramStr.Get()) : ""));

            Parser<MethodRawData> filter = assigned_filter.Or(ordinal_filter);

            filters = filter.DelimitedBy(Parse.Char('|'));
        }

        static MethodRawData MakeBlendedFilter(IEnumerable<MethodRawData> children, string parameters)
        {
            // For example, children blur/"5" and gray/"" with parameters "x" give Prms
            // "plugin=(blur:5|gray);x". This is the form the grammar reads, so nested blended
            // filters round-trip.
            var plugins = string.Join("|", children.Select(x => string.IsNullOrWhiteSpace(x.Prms)
                    ? x.Name
                    : x.Name + ":" + x.Prms
                )
            );

            return new MethodRawData(
                "blended_filter",
                $"plugin=({plugins});{parameters}"
            );
        }

        
        public static IEnumerable<MethodRawData> ParseFiltersList (string str) 
            => filters_list.Parse(str);

        /// <summary>
        /// Creation is lazy: MethodFactory.Create runs for each item only when the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<SQMethodBase> ParseFiltersList(string str, TemplateExport.TemplateUserImageInfo userImage)
            => ParseFiltersList(str).Select(x => MethodFactory.Create(x.Name, x.Prms, userImage));
    }
}
