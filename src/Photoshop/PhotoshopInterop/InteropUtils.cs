/*
 * Glue between C# and a script engine reached through IActionExecuter. Each call builds a
 * JavaScript source string, runs it, turns a reported error into an exception through CheckResult,
 * and parses the text result into the requested C# type. InitJsEngine runs a bundled script, and
 * InitInterop detects the decimal separator the engine prints, storing it in the shared
 * FloatNumberFormat that ExecuteGetDouble reads. The Make* and *String helpers only concatenate
 * text and run nothing themselves. The storage helpers let script objects be kept engine-side and
 * addressed later by id. Three COMException subclasses carry script and conversion failures.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using Photoshop.PhotoshopInterop.EnumConverters;
using Photoshop.Impl;
using System.Text.Json;
using System.Web;
using System.Globalization;

namespace Photoshop.PhotoshopInterop {
    public static class InteropUtils {

        /// <summary>
        /// Stays null until InitInterop runs. Before that, ExecuteGetDouble passes null as the
        /// format provider, so .NET parses with the current culture instead of the engine's
        /// separator.
        /// </summary>
        public static NumberFormatInfo FloatNumberFormat { get; private set; }

        #region Execute/Check (with optional result processing)

        /// <summary>
        /// Check if execution was failed (under Windows execution result should be always successful)
        /// </summary>
        public static void CheckResult(IExecutionResult result) {
            // Any non-null Error is treated as failure, whatever the other fields hold. The script
            // line text and its number travel with the exception.
            if (result.Error != null) {
                throw new JSXEvalException(result.Error, result.ErrorCode,
                result.Line, result.LineNumber);
            }
        }

        #endregion Execute/Check (with optional result processing

        /// <summary>
        /// Asks the engine to evaluate one half and reads the second character of the printed text.
        /// "0.5" selects '.', and "0,5" selects ','. A result shorter than two characters throws
        /// IndexOutOfRangeException, and any other character aborts initialization.
        /// </summary>
        private static void InitFloatNumberFormat(IActionExecuter executer) {
            var str = ExecuteGetString(executer, "1/2;\n");

            // An empty group separator stops a separator from being accepted as a thousands mark
            // when parsing engine output.
            var numberFormatInfo = new NumberFormatInfo() { NumberGroupSeparator = "" };

            switch (str[1]) {
                case ',':
                    numberFormatInfo.NumberDecimalSeparator = ",";
                    break;
                case '.':
                    numberFormatInfo.NumberDecimalSeparator = ".";
                    break;
                default:
                    throw new PhotoshopInteropException(
                        "Initialization failed, unknown float number format: " + str);
            }

            FloatNumberFormat = numberFormatInfo;
        }

        #region Init

        /// <summary>
        /// Any interop instance should be initialized before use (to determine number format etc.)
        /// </summary>
        public static void InitInterop(IActionExecuter executer) {
            InitFloatNumberFormat(executer);
        }

        /// <summary>
        /// Init JS engine. This method should be called once at app initialization.
        /// </summary>
        /// <param name="executer"></param>
        public static void InitJsEngine(IActionExecuter executer) {
            // Runs the bundled init script and throws on any script error. The storage.* calls
            // below depend on objects that script is expected to define.
            CheckResult(executer.Execute(Resources.init));
        }

        #endregion Init

        #region Ref & Storage

        /// <summary>
        /// Save COM object reference inside JS and return reference id. Use this
        /// when you get COM object during errors handling, for example.
        /// </summary>
        public static string StoreRef(IActionExecuter executer, string propertyOrMethod) {
            // The expression is spliced in unquoted and added to the engine-side storage. The
            // returned text is the id later passed to VariableById or RemoveRef.
            var result = executer.Execute("storage.Add(" + propertyOrMethod + ");\n");
            CheckResult(result);
            return result.Result;
        }

        /// <summary>
        /// Like StoreRef but return nullonly if object is null
        /// </summary>
        public static string StoreRefNotNull(IActionExecuter executer, string propertyOrMethod) {
            var result = executer.Execute("storage.AddNotNull(" + propertyOrMethod + ");\n");
            CheckResult(result);
            // The engine prints JS null as the text "null", which is mapped to a C# null so
            // callers can test for a missing object.
            return result.Result == "null" ? null : result.Result;
        }

        /// <summary>
        /// Remove reference by reference id
        /// </summary>
        public static void RemoveRef(IActionExecuter executer, string refId) {
            // Here the id goes through MakeArgument, so it reaches the script as a quoted, escaped
            // string literal.
            CheckResult(executer.Execute("storage.Remove(" + MakeArgument(refId) + ");\n"));
        }

        public static string VariableById(string refId) {
            // Unlike RemoveRef, this embeds refId as raw text, so the id must already be valid
            // expression text. The returned expression is only built here; nothing runs until it
            // is passed to an Execute call.
            return "storage.Get(" + refId + ")";
        }

        #endregion Ref & Storage

        #region Execute

        /// <summary>
        /// Execute AS code whitout return result
        /// </summary>
        public static void Execute(IActionExecuter executer, string code) {
            CheckResult(executer.Execute(code));
        }

        public static bool ExecuteGetBool(IActionExecuter executer, string code) {
            var result = executer.Execute(code);
            CheckResult(result);
            // Only the exact lowercase texts are accepted. "True", "1" or an empty result throw
            // PhotoshopInteropInvalidCastException.
            switch (result.Result) {
                case "true":
                    return true;
                case "false":
                    return false;
                default:
                    throw new PhotoshopInteropInvalidCastException(
                        $"Result \"{result.Result}\" is not boolean");
            }
        }

        public static int ExecuteGetInt(IActionExecuter executer, string code) {
            var result = executer.Execute(code);
            CheckResult(result);

            int value;
            // int.TryParse here uses the current culture and default integer styles, not
            // FloatNumberFormat.
            if (int.TryParse(result.Result, out value)) {
                return value;
            }

            throw new PhotoshopInteropInvalidCastException("Result is not int");
        }

        public static double ExecuteGetDouble(IActionExecuter executer, string code) {
            var result = executer.Execute(code);
            CheckResult(result);

            // At most two space-separated tokens are allowed, and only the first is parsed with
            // the detected separator. For example, "12.5 px" gives 12.5, while "1 2 3" is rejected
            // as not a double.
            var values = result.Result.Split(' ');
            double value;
            if (values.Length < 3
                && double.TryParse(values[0], System.Globalization.NumberStyles.Float,
                    FloatNumberFormat, out value)) {
                return value;
            }

            throw new PhotoshopInteropInvalidCastException("Result is not double");
        }

        public static string ExecuteGetString(IActionExecuter executer, string code) {
            var result = executer.Execute(code);
            CheckResult(result);
            return result.Result;
        }

        #endregion Execute

        public static bool ExecuteExists(IActionExecuter executer, string propertyOrMethod) {
            // JavaScript's loose != treats undefined like null, so a missing property also returns
            // false.
            var code = propertyOrMethod + " != null;\n";
            return ExecuteGetBool(executer, code);
        }

        public static void ExecuteAssign(IActionExecuter executer, string prooperty,
        string variableOrValue) {
            // Both sides are raw script text. Values must already be encoded, for example through
            // MakeArgument.
            var code = prooperty + "=" + variableOrValue + ";\n";
            CheckResult(executer.Execute(code));
        }

        #region Make arguments

        // make File object
        public static string MakePathArgument(string argument) {
            var arg = MakeArgument(argument);
            // The path is quoted and escaped first, producing text such as new File("C:\\a.psd")
            // with backslashes escaped.
            return NewObjectString("File", arg);
        }

        /// <summary>
        /// Make string that contains JS enum from C# enum. First make code from the enum
        /// item using converter, then make JS code from enum name.
        /// </summary>
        public static string MakeEnumArgument<TEnum>(object argument) where TEnum : Enum {
            // Missing.Value (Type.Missing) or null become JS undefined so optional COM-style
            // arguments can be omitted. Any other object must unbox to TEnum, or the cast throws
            // InvalidCastException.
            if (argument == null || argument == Type.Missing) {
                return "undefined";
            } else {
                return MakeEnumArgument<TEnum>((TEnum)argument);
            }
        }

        public static string MakeEnumArgument<TEnum>(TEnum argument) where TEnum : Enum {
            return StringFromEnum(argument);
        }

        public static string MakeArgument(string argument) {
            // Escapes the text for a JS string literal and wraps it in double quotes, so quotes
            // and newlines in the argument cannot break the generated code.
            return HttpUtility.JavaScriptStringEncode(argument, true);
        }

        public static string MakeArgument(int argument) {
            // Outgoing numbers always use invariant formatting, for example 0.5 prints as "0.5".
            // This holds regardless of the separator the engine prints, which only affects parsing
            // results.
            return argument.ToString(CultureInfo.InvariantCulture);
        }

        public static string MakeArgument(bool argument) {
            return argument ? "true" : "false";
        }

        public static string MakeArgument(double argument) {
            return argument.ToString(CultureInfo.InvariantCulture);
        }

        public static string MakeArgument(JSObject argument) {
            return argument.VariableName;
        }

        public static string MakeArgument(object? argument) {
            // Dispatches on the runtime type. Types not listed, such as float, long or enums,
            // throw NotSupportedException instead of being formatted.
            return argument switch {
                System.Reflection.Missing => "undefined",
                double number => MakeArgument(number),
                string str => MakeArgument(str),
                bool boolVal => MakeArgument(boolVal),
                int intValue => MakeArgument(intValue),
                object[] array => MakeArgument(array),
                JSObject jsObject => MakeArgument(jsObject),
                null => "undefined",
                _ => throw new NotSupportedException("Unsupported argument type: " + argument.GetType().Name),
            };
        }

        public static string MakeArgument(object[] array) {
            if (array.Length == 0) {
                return "[]";
            } else {
                var sb = new StringBuilder();
                sb.Append('[');
                // Each element goes back through MakeArgument(object?), so nested arrays and mixed
                // element types are encoded recursively. For example, {1, "a", null} gives
                // [1,"a",undefined].
                sb.AppendJoin(',', array.Select( x => MakeArgument(x)));
                sb.Append(']');
                return sb.ToString();
            }
        }

        #endregion Make arguments

        #region Make code

        public static string PropertyString(string variable, string propertyName) {
            return variable + "." + propertyName;
        }

        public static string PropertyStringWithLf(string variable, string propertyName) {
            return variable + "." + propertyName + ";\n";
        }

        public static string NewObjectString(string constructorName, string arg1) {
            return $"new {constructorName}({arg1})";
        }

        public static string ArrayAccessString(string variable, string keyArgument) {
            return variable + "[" + keyArgument + "]";
        }

        public static string MethodString(string variable, string methodName) {
            return variable + "." + methodName + "()";
        }

        public static string MethodStringWithLf(string variable, string methodName) {
            return variable + "." + methodName + "();\n";
        }

        public static string MethodString(string variable, string methodName,
        string arg1) {
            return $"{variable}.{methodName}({arg1})";
        }

        public static string MethodStringWithLf(string variable, string methodName,
        string arg1) {
            return $"{variable}.{methodName}({arg1});\n";
        }

        public static string MethodString(string variable, string methodName,
        string arg1, string arg2) {
            return $"{variable}.{methodName}({arg1},{arg2})";
        }

        public static string MethodStringWithLf(string variable, string methodName,
        string arg1, string arg2) {
            return $"{variable}.{methodName}({arg1},{arg2});\n";
        }

        public static string MethodString(string variable, string methodName,
        string arg1, string arg2, string arg3) {
            return $"{variable}.{methodName}({arg1},{arg2},{arg3})";
        }

        public static string MethodStringWithLf(string variable, string methodName,
        string arg1, string arg2, string arg3) {
            return $"{variable}.{methodName}({arg1},{arg2},{arg3});\n";
        }

        /// <summary>
        /// General form of the fixed-arity overloads. The arguments must already be encoded script
        /// text. For example, ("doc", "resize", true, "10", "20") gives "doc.resize(10,20);\n", and
        /// with no args it gives "doc.resize()".
        /// </summary>
        public static string MethodString(string variable, string methodName,
                bool withLf, params string[] args) {
            var sb = new StringBuilder();
            sb.Append(variable).Append('.').Append(methodName).Append('(');
            if (args.Length > 0) {
                sb.Append(args[0]);
                for (var i = 1; i < args.Length; ++i) {
                    sb.Append(',').Append(args[i]);
                }
            }
            sb.Append(')');
            if (withLf) {
                sb.Append(";\n");
            }
            return sb.ToString();
        }

        #endregion Make code

        /// <summary>
        /// Both enum helpers go through the shared converter registry, so an enum type without a
        /// registered converter throws InvalidOperationException here.
        /// </summary>
        public static TEnum EnumFromString<TEnum>(string value) where TEnum : System.Enum {
            return JsEnumConverter.FromJsString<TEnum>(value);
        }

        public static string StringFromEnum<TEnum>(TEnum enumValue) where TEnum : System.Enum {
            return JsEnumConverter.ToJsString(enumValue);
        }
    }

    /// <summary>
    /// Raised by CheckResult. The script error text becomes the message, and the engine's error
    /// code becomes the COM error code.
    /// </summary>
    [Serializable]
    public class JSXEvalException : System.Runtime.InteropServices.COMException {
        public JSXEvalException(string message, int errorCode, string lineOfCode,
        int lineNumber)
        : base(message, errorCode) {
            LineOfCode = lineOfCode;
            LineNumber = lineNumber;
        }

        public string LineOfCode { get; }
        public int LineNumber { get; }
    }

    [Serializable]
    public class PhotoshopInteropException : System.Runtime.InteropServices.COMException {
        public PhotoshopInteropException(string message)
        : base(message) {
        }
        public PhotoshopInteropException(string message, int errorCode)
        : base(message, errorCode) {
        }
        public PhotoshopInteropException(string message, Exception inner)
        : base(message, inner) {
        }
        /// <summary>
        /// Chains to the (message, inner) constructor and then overwrites HResult. The result
        /// matches what base(message, errorCode) sets, but keeps the inner exception as well.
        /// </summary>
        public PhotoshopInteropException(string message, int errorCode, Exception inner)
        : this(message, inner) {
            HResult = errorCode;
        }
    }

    [Serializable]
    public class PhotoshopInteropInvalidCastException : PhotoshopInteropException {
        public PhotoshopInteropInvalidCastException(string message)
        : base(message) {
        }
        public PhotoshopInteropInvalidCastException(string message, int errorCode)
        : base(message, errorCode) {

        }
    }
}
