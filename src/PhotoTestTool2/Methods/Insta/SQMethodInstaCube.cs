/*
 * Registers the "cube" blendable method; the user picks FilterType, and the hidden TableName
 * worker parameter is built from that choice.
 */
using System.ComponentModel;

using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("cube")]
[LocalizedDisplayName(nameof(MethodInstaCube))]
[LocalizedDescription(nameof(MethodInstaCubeDesc))]
public class SQMethodInstaCube : SQMethodBlendable
{
    public const string MethodName = "cube";

    /// <summary>
    /// The enum name is concatenated as-is, so Ludwig yields
    /// "?resources?/math/instagram/Ludwig.full".
    /// </summary>
    [WorkerMethodParameter("table_name", false)]
    [Browsable(false)]
    public string TableName => "?resources?/math/instagram/" + FilterType + ".full";

    [ProjectMethodParameter("PRJ_table_name", false)]
    [LocalizedDisplayName(nameof(MethodInstaCubeFilterType))]
    [LocalizedDescription(nameof(MethodInstaCubeFilterTypeDesc))]
    public FilterTypes FilterType { get; set; }

    /// <summary>
    /// Each member name becomes part of a table file name, so renaming one changes the path.
    /// </summary>
    public enum FilterTypes
    {
        Aden,
        Juno,
        Lark,
        Ludwig,
        Slumber
    }
}
