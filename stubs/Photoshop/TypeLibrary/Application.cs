// Stands in for Photoshop's type library (COM, namespace Photoshop): the application and its documents.
// Only the members the project calls; Photoshop.Impl's JSApplication and JSDocuments implement them.
// A VARIANT of the type library is dynamic, as the project sees it through embedded interop types.
using System.Collections;
using System.Runtime.InteropServices;

namespace Photoshop
{
    public interface _Application
    {
        Document ActiveDocument { get; set; }
        Application Application { get; }
        Documents Documents { get; }
        Preferences Preferences { get; }
        string SystemInformation { get; }
        string Version { get; }
        int CharIDToTypeID(string CharID);
        int StringIDToTypeID(string StringID);
        string TypeIDToCharID(int TypeID);
        string TypeIDToStringID(int TypeID);
        void DoAction(string Action, string From);
        string DoJavaScript(string JavaScriptCode, [Optional] object Arguments, [Optional] object ExecutionMode);
        ActionDescriptor ExecuteAction(int EventID, [Optional] object Descriptor, [Optional] object DisplayDialogs);
        ActionDescriptor ExecuteActionGet(ActionReference Reference);
    }

    public interface Application : _Application
    {
    }

    public interface Documents : IEnumerable
    {
        int Count { get; }
        Document this[object ItemKey] { get; }
        Document Add([Optional] object Width, [Optional] object Height, [Optional] object Resolution,
            [Optional] object Name, [Optional] object Mode, [Optional] object InitialFill, [Optional] object PixelAspectRatio,
            [Optional] object BitsPerChannel, [Optional] object ColorProfileName);
    }

    public interface Preferences
    {
        PsUnits RulerUnits { get; set; }
    }
}
