/*
 * Checks, in DEBUG builds only, that every type editor named by an EditorAttribute can be
 * resolved. It collects the attributes from types and their public properties across all loaded
 * assemblies. It keeps those whose editor base type matches the platform's editor base, drops
 * names that ExceptionType exempts, and throws for the first editor name that Type.GetType cannot
 * load.
 */
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2;

public class EditorDebugChecker
{
    /// <summary>
    /// ConditionalAttribute removes calls to this method from builds that do not define DEBUG, so
    /// release builds never run the scan.
    /// </summary>
    [Conditional("DEBUG")]
    public static void CheckEditorTypes()
    {
        var editorAttributes = new List<EditorAttribute>();

        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            try
            {
                // GetTypes throws ReflectionTypeLoadException when some types cannot load; the
                // catch below then skips the rest of that assembly.
                foreach (var type in assembly.GetTypes())
                {
                    editorAttributes.AddRange(type.GetCustomAttributes<EditorAttribute>());
                    foreach (var property in type.GetProperties())
                    {
                        editorAttributes.AddRange(property.GetCustomAttributes<EditorAttribute>());
                    }
                }
            }
            catch (ReflectionTypeLoadException)
            {
            }
        }

        // Windows editors derive from UITypeEditor, other platforms from
        // MacPropertyGrid.MacTypeEditor; StartsWith matches the name with or without version
        // details.
        string baseTypeName = OperatingSystem.IsWindows()
            ? "System.Drawing.Design.UITypeEditor, System.Drawing"
            : "MacPropertyGrid.MacTypeEditor, MacPropertyGrid";
        // Distinct removes repeated editor names, which keeps the dictionary keys unique; a null
        // value means Type.GetType could not resolve that name.
        var editorAttributesToCheck = editorAttributes.Where(attr => attr.EditorBaseTypeName?.StartsWith(baseTypeName) == true).Select(attr=>attr.EditorTypeName).Distinct().Where(t => !ExceptionType(t)).ToDictionary(x => x, x => Type.GetType(x)).ToList();
        if (editorAttributesToCheck.Any(x => x.Value == null))
        {
            var nonExistedEditor = editorAttributesToCheck.First(x => x.Value == null);
            throw new Exception($"Editor not found for {nonExistedEditor.Key}");
        }
    }

    /// <summary>
    /// Exempts empty names and System.Windows.Forms editors from the resolution check.
    /// </summary>
    private static bool ExceptionType(string typeName)
    {
        if (typeName == "")
        {
            return true;
        }

        if (typeName.StartsWith("System.Windows.Forms"))
        {
            return true;
        }

        return false;

    }
}
