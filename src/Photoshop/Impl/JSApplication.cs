/*
 * Wraps the scripting engine's application object so that COM-style callers can drive the host
 * application through generated script text. The constructor prepares the engine once, and every
 * member then builds a script expression with the inherited helpers, runs it through the shared
 * executer and turns the result into a string, number or wrapper object. Results that name an
 * engine object are stored as references and handed to Fabric, which builds the matching C#
 * wrapper. Documents and Preferences are created once, on first access, and then reused. The
 * four-character ID conversions run locally, while the string ID conversions ask the engine.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
    public class JSApplication : JSObject, Application, _Application
    {
        /// <summary>
        /// Created on first access to Documents, so building the application never touches the
        /// documents collection until it is needed.
        /// </summary>
        private readonly Lazy<Documents> documents;
        private readonly Lazy<Preferences> preferences;

        /// <summary>
        /// The order matters here: the engine probe and setup must finish before any property
        /// reference is stored, because those references are evaluated by the same executer.
        /// </summary>
        internal JSApplication(PhotoshopInterop.IActionExecuter executer) : base("app", null, executer)
        {
            // The probe's result decides whether the script engine needs setting up before interop
            // use.
            var test = executer.Execute("typeof storage;");
            InteropUtils.CheckResult(test);
            // Any result other than the type name "object" is taken to mean the engine has not
            // been set up yet, so the heavier engine setup runs first.
            if (test.Result != "object")
            {
                InteropUtils.InitJsEngine(executer);
            }
            // This runs every time, whether or not the engine setup above ran.
            InteropUtils.InitInterop(executer);
            // nameof(documents) yields "documents", so the field name doubles as the script
            // property name; renaming the field would change the property that gets requested.
            documents = new Lazy<Documents>(() => Fabric.CreateDocuments(StorePropertyRef(nameof(documents))));
            preferences = new Lazy<Preferences>(() => Fabric.CreatePreferences(StorePropertyRef(nameof(preferences))));
        }

        public string WinColorSettings => throw new NotImplementedException();

        public Document ActiveDocument {
            get {
                // Read fresh on every access rather than cached, so it follows whichever document
                // the application currently has active.
                var propertyRef = StorePropertyRefNotNull("activeDocument");
                return propertyRef == null ? null : Fabric.CreateDocument(propertyRef);
            }
            set {
                // Only documents created by this library can be assigned, because the assignment
                // refers to the document by the script variable that holds its reference.
                if (value is not JSDocument jsDocument)
                    throw new NotImplementedException();
                ExecuteAssignProperty("activeDocument", jsDocument.VariableName);
            }
        }

        public Application Application => this;

        public SolidColor BackgroundColor { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Build => throw new NotImplementedException();
        public string ColorSettings => throw new NotImplementedException();
        public string CurrentTool { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public PsDialogModes DisplayDialogs { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        /// <summary>
        /// Each access returns the same wrapper, which was created once by the Lazy field.
        /// </summary>
        public Documents Documents => documents.Value;
        public TextFonts Fonts => throw new NotImplementedException();
        public SolidColor ForegroundColor { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public double FreeMemory => throw new NotImplementedException();
        public string Locale => throw new NotImplementedException();
        public object MacintoshFileTypes => throw new NotImplementedException();
        public MeasurementLog MeasurementLog => throw new NotImplementedException();
        public string Name => throw new NotImplementedException();
        public Notifiers Notifiers => throw new NotImplementedException();
        public bool NotifiersEnabled { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Path => throw new NotImplementedException();
        public Preferences Preferences => preferences.Value;
        public string PreferencesFolder => throw new NotImplementedException();
        public object RecentFiles => throw new NotImplementedException();
        public string ScriptingBuildDate => throw new NotImplementedException();
        public string ScriptingVersion => throw new NotImplementedException();
        /// <summary>
        /// Both string properties are queried from the engine on every call and are not cached.
        /// </summary>
        public string SystemInformation => ExecuteGetStringProperty("systemInformation");
        public string Version => ExecuteGetStringProperty("version");
        public bool Visible { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public object WindowsFileTypes => throw new NotImplementedException();

        public string Batch(object InputFiles, string Action, string From, [Optional] object Options)
        {
            throw new NotImplementedException();
        }

        public void ChangeColorSettings([Optional] object Name, [Optional] object File)
        {
            throw new NotImplementedException();
        }

        public int CharIDToTypeID(string CharID)
        {
            // Code page 65001 is UTF-8. Reversing the bytes before reading them puts the first
            // character in the most significant byte on a little-endian machine, for example
            // "ABCD" gives bytes 41 42 43 44, reversed to 44 43 42 41, which is read as
            // 0x41424344. Fewer than four bytes makes ToInt32 throw. With more than four bytes,
            // only the last four bytes of the original string are used.
            var bytes = Encoding.GetEncoding(65001).GetBytes(CharID);
            Array.Reverse(bytes);
            return BitConverter.ToInt32(bytes);
        }

        public void DoAction(string Action, string From)
        {
            // Both names are converted into script argument text before being placed into the
            // doAction call.
            var action = InteropUtils.MakeArgument(Action);
            var from = InteropUtils.MakeArgument(From);
            var sExec = MethodString("doAction", action, from);
            Execute(sExec);
        }

        public string DoJavaScript(string JavaScriptCode, [Optional] object Arguments, [Optional] object ExecutionMode)
        {
            var code = InteropUtils.MakeArgument(JavaScriptCode);
            var args = InteropUtils.MakeArgument(Arguments);
            // Missing.Value is what interop passes for an omitted optional argument, so both an
            // omitted value and null are accepted. The arguments above have already been converted
            // by the time this check can throw.
            if (ExecutionMode != null && ExecutionMode != Missing.Value)
            {
                throw new NotImplementedException("Only null value is supported for ExecutionMode");
            }
            // The code is run through a global evaluation helper on the engine side, and its
            // result is returned as a string.
            var sExec = InteropUtils.MethodString("$.global", "myIsolatedEval", code, args);
            return ExecuteGetString(sExec);
        }

        public string DoJavaScriptFile(string JavaScriptFile, [Optional] object Arguments, [Optional] object ExecutionMode)
        {
            // The whole file is read into memory and then treated exactly like inline code. File
            // reading exceptions reach the caller unchanged.
            return DoJavaScript(File.ReadAllText(JavaScriptFile), Arguments, ExecutionMode);
        }

        public ActionDescriptor ExecuteAction(int EventID, [Optional] object Descriptor, [Optional] object DisplayDialogs)
        {
            var eventId = InteropUtils.MakeArgument(EventID);
            var descriptor = InteropUtils.MakeArgument(Descriptor);
            // DisplayDialogs is converted as a PsDialogModes value, so callers pass the enum or an
            // omitted argument.
            var displayDialogs = InteropUtils.MakeEnumArgument<PsDialogModes>(DisplayDialogs);
            var sExec = MethodString("executeAction", eventId, descriptor, displayDialogs);
            var storeRefNotNull = StoreRefNotNull(sExec);
            // If the stored result reference comes back null, the method returns null instead of
            // building a descriptor wrapper.
            return storeRefNotNull == null ? null : Fabric.CreateActionDescriptor(storeRefNotNull);
        }

        public ActionDescriptor ExecuteActionGet(ActionReference Reference)
        {
            // A reference that is not a JSObject becomes null before it is converted, so only
            // library-created references carry their script identity into the call.
            var reference = InteropUtils.MakeArgument(Reference as JSObject);
            var sExec = MethodString("executeActionGet", reference);
            var storeRefNotNull = StoreRefNotNull(sExec);
            return storeRefNotNull == null ? null : Fabric.CreateActionDescriptor(storeRefNotNull);
        }

        public bool FeatureEnabled(string Name)
        {
            throw new NotImplementedException();
        }

        public void let_BackgroundColor(SolidColor value)
        {
            throw new NotImplementedException();
        }

        public void let_ForegroundColor(SolidColor value)
        {
            throw new NotImplementedException();
        }

        public void Load(string Document)
        {
            throw new NotImplementedException();
        }

        public string MakeContactSheet(object InputFiles, [Optional] object Options)
        {
            throw new NotImplementedException();
        }

        public string MakePDFPresentation(object InputFiles, string OutputFile, [Optional] object Options)
        {
            throw new NotImplementedException();
        }

        public string MakePhotoGallery(object InputFolder, string OutputFolder, [Optional] object Options)
        {
            throw new NotImplementedException();
        }

        public string MakePhotomerge(object InputFiles)
        {
            throw new NotImplementedException();
        }

        public string MakePicturePackage(object InputFiles, [Optional] object Options)
        {
            throw new NotImplementedException();
        }

        public Document Open(string Document, [Optional] object As, [Optional] object AsSmartObject)
        {
            var document = InteropUtils.MakePathArgument(Document);
            // An enum value is converted with the enum-specific conversion, and any other value,
            // including an omitted one, goes through the general argument conversion.
            var as2 = As is PsOpenDocumentType openDocumentType ? InteropUtils.MakeEnumArgument(openDocumentType) : InteropUtils.MakeArgument(As);
            var asSmartObject = InteropUtils.MakeArgument(AsSmartObject);
            var sExec = MethodString("open", document, as2, asSmartObject);
            var storeRefNotNull = StoreRefNotNull(sExec);
            // When the script yields no reference, the caller gets null instead of a document
            // wrapper.
            return storeRefNotNull == null ? null : Fabric.CreateDocument(storeRefNotNull);
        }

        public object OpenDialog()
        {
            throw new NotImplementedException();
        }

        public void Purge(PsPurgeTarget Target)
        {
            throw new NotImplementedException();
        }

        public void Quit()
        {
            throw new NotImplementedException();
        }

        public void Refresh()
        {
            throw new NotImplementedException();
        }

        public int StringIDToTypeID(string StringID)
        {
            // Unlike CharIDToTypeID, this lookup is done by the engine, so every call costs one
            // script execution.
            var sExec = MethodStringWithLF("stringIDToTypeID", InteropUtils.MakeArgument(StringID));
            return ExecuteGetInt(sExec);
        }

        public string TypeIDToCharID(int TypeID)
        {
            // This is the reverse of CharIDToTypeID: 0x41424344 gives little-endian bytes 44 43 42
            // 41, which are reversed to 41 42 43 44 and decode as "ABCD". Every ID yields exactly
            // four bytes before decoding.
            var bytes = BitConverter.GetBytes(TypeID);
            Array.Reverse(bytes);
            return Encoding.GetEncoding(65001).GetString(bytes);
        }

        public string TypeIDToStringID(int TypeID)
        {
            var sExec = MethodStringWithLF("typeIDToStringID", InteropUtils.MakeArgument(TypeID));
            return ExecuteGetString(sExec);
        }
    }
}
