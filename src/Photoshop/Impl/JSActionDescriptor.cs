/*
 * Wraps a script-side action descriptor, a keyed store of typed values, by turning each C# call
 * into a script method call on the referenced object and running it through the inherited Execute
 * helpers. Keys are integer IDs passed through MakeArgument. Scalar getters and all setters build
 * the call with MethodStringWithLF and convert the result with ExecuteGetInt, ExecuteGetDouble,
 * ExecuteGetBool or ExecuteGetString. Getters that return lists, descriptors or references build
 * the call with MethodString, store the result with StoreRefNotNull and wrap the reference through
 * Fabric, so repeated reads of the same reference share one wrapper.
 */
using System;
using Photoshop;
using Photoshop.PhotoshopInterop;
using static Photoshop.PhotoshopInterop.InteropUtils;

namespace Photoshop.Impl {
    /// <summary>
    /// Implements both ActionDescriptor and _ActionDescriptor, so one instance serves either
    /// interface. The constructor is internal, so outside code gets instances through Fabric, which
    /// keeps one per reference.
    /// </summary>
    public class JSActionDescriptor : JSObjectWithApp, ActionDescriptor, _ActionDescriptor {
        /// <summary>
        /// Evaluated on every read by querying the script object's count property. Nothing is
        /// cached, so the value reflects any Put and Clear calls made since the last read.
        /// </summary>
        public int Count { get { return ExecuteGetIntProperty("count"); } }

        internal JSActionDescriptor(JSApplication app, string refId)
                : base(app, refId) {
        }

        /// <summary>
        /// Empties the script-side descriptor, while the C# wrapper stays in Fabric's cache and
        /// remains usable.
        /// </summary>
        public void Clear() {
            string code = MethodStringWithLF("clear");
            Execute(code);
        }

        public bool GetBoolean(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getBoolean", keyCode);
            return ExecuteGetBool(code);
        }

        public int GetClass(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getClass", keyCode);
            return ExecuteGetInt(code);
        }

        public double GetDouble(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getDouble", keyCode);
            return ExecuteGetDouble(code);
        }

        public int GetEnumerationType(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getEnumerationType", keyCode);
            return ExecuteGetInt(code);
        }

        public int GetEnumerationValue(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getEnumerationValue", keyCode);
            return ExecuteGetInt(code);
        }

        public int GetInteger(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getInteger", keyCode);
            return ExecuteGetInt(code);
        }

        /// <summary>
        /// Takes a position, not a key ID, and returns the key ID found at that position. Paired
        /// with Count, it lets callers enumerate the keys.
        /// </summary>
        public int GetKey(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getKey", indexCode);
            return ExecuteGetInt(code);
        }

        public int GetLargeInteger(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getLargeInteger", keyCode);
            return ExecuteGetInt(code);
        }

        /// <summary>
        /// Returns null when StoreRefNotNull gives no reference; otherwise it returns the cached or
        /// new JSActionList for that reference. MethodString is used here because the expression is
        /// handed to StoreRefNotNull rather than executed for a scalar value.
        /// </summary>
        public ActionList GetList(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodString("getList", keyCode);
            string refId = StoreRefNotNull(code);
            if (refId != null) {
                return Fabric.CreateActionList(refId);
            }
            return null;
        }

        public int GetObjectType(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getObjectType", keyCode);
            return ExecuteGetInt(code);
        }

        /// <summary>
        /// Follows the same pattern as GetList, but wraps the stored reference as a
        /// JSActionDescriptor, reusing one already cached under that reference.
        /// </summary>
        public ActionDescriptor GetObjectValue(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodString("getObjectValue", keyCode);
            string refId = StoreRefNotNull(code);
            if (refId != null) {
                return Fabric.CreateActionDescriptor(refId);
            }
            return null;
        }

        /// <summary>
        /// Path values travel through MethodString and ExecuteGetPath rather than the GetString
        /// route. This pairs with PutPath, which converts its value with MakePathArgument.
        /// </summary>
        public string GetPath(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodString("getPath", keyCode);
            return ExecuteGetPath(code);
        }

        public ActionReference GetReference(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodString("getReference", keyCode);
            string refId = StoreRefNotNull(code);
            if (refId != null) {
                return Fabric.CreateActionReference(refId);
            }
            return null;
        }

        public string GetString(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getString", keyCode);
            return ExecuteGetString(code);
        }

        /// <summary>
        /// Overloads object.GetType() through its int parameter, so the parameterless GetType()
        /// still returns the runtime type. The script returns the value type as a string, and
        /// EnumFromString maps that string onto PsDescValueType.
        /// </summary>
        public PsDescValueType GetType(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getType", keyCode);
            return InteropUtils.EnumFromString<PsDescValueType>(ExecuteGetString(code));
        }

        /// <summary>
        /// A unit double is held as a unit ID plus a number. PutUnitDouble writes both together,
        /// while this method and GetUnitDoubleValue read them back separately.
        /// </summary>
        public int GetUnitDoubleType(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getUnitDoubleType", keyCode);
            return ExecuteGetInt(code);
        }

        public double GetUnitDoubleValue(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("getUnitDoubleValue", keyCode);
            return ExecuteGetDouble(code);
        }

        /// <summary>
        /// Lets a caller test for a key before choosing one of the typed getters.
        /// </summary>
        public bool HasKey(int Key) {
            string keyCode = MakeArgument(Key);
            string code = MethodStringWithLF("hasKey", keyCode);
            return ExecuteGetBool(code);
        }

        public void PutBoolean(int Key, bool Value) {
            string keyCode = MakeArgument(Key);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putBoolean", keyCode, valueCode);
            Execute(code);
        }

        public void PutClass(int Key, int Value) {
            string keyCode = MakeArgument(Key);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putClass", keyCode, valueCode);
            Execute(code);
        }

        public void PutDouble(int Key, double Value) {
            string keyCode = MakeArgument(Key);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putDouble", keyCode, valueCode);
            Execute(code);
        }

        /// <summary>
        /// Sends the key, the enumeration type ID and the value ID as three separate arguments in
        /// that order. GetEnumerationType and GetEnumerationValue read the last two back.
        /// </summary>
        public void PutEnumerated(int Key, int EnumType, int Value) {
            string keyCode = MakeArgument(Key);
            string enumTypeCode = MakeArgument(EnumType);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putEnumerated", keyCode, enumTypeCode, valueCode);
            Execute(code);
        }

        public void PutInteger(int Key, int Value) {
            string keyCode = MakeArgument(Key);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putInteger", keyCode, valueCode);
            Execute(code);
        }

        public void PutLargeInteger(int Key, int Value) {
            string keyCode = MakeArgument(Key);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putLargeInteger", keyCode, valueCode);
            Execute(code);
        }

        /// <summary>
        /// The as cast turns an ActionList that does not derive from JSObject into null, and that
        /// null is what MakeArgument receives. JSActionList instances reach MakeArgument unchanged.
        /// </summary>
        public void PutList(int Key, ActionList Value) {
            string keyCode = MakeArgument(Key);
            string valueCode = MakeArgument(Value as JSObject);
            string code = MethodStringWithLF("putList", keyCode, valueCode);
            Execute(code);
        }

        /// <summary>
        /// The argument order is key, ClassID, then descriptor. Value is converted with the same
        /// as-JSObject rule as in PutList.
        /// </summary>
        public void PutObject(int Key, int ClassID, ActionDescriptor Value) {
            string keyCode = MakeArgument(Key);
            string classIDCode = MakeArgument(ClassID);
            string valueCode = MakeArgument(Value as JSObject);
            string code = MethodStringWithLF("putObject", keyCode, classIDCode, valueCode);
            Execute(code);
        }

        /// <summary>
        /// The path is converted by MakePathArgument rather than MakeArgument, which is the
        /// path-specific counterpart of GetPath's ExecuteGetPath.
        /// </summary>
        public void PutPath(int Key, string Value) {
            string keyCode = MakeArgument(Key);
            string valueCode = MakePathArgument(Value);
            string code = MethodStringWithLF("putPath", keyCode, valueCode);
            Execute(code);
        }

        /// <summary>
        /// An ActionReference that is not a JSObject reaches MakeArgument as null.
        /// </summary>
        public void PutReference(int Key, ActionReference Value) {
            string keyCode = MakeArgument(Key);
            string valueCode = MakeArgument(Value as JSObject);
            string code = MethodStringWithLF("putReference", keyCode, valueCode);
            Execute(code);
        }

        public void PutString(int Key, string Value) {
            string keyCode = MakeArgument(Key);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putString", keyCode, valueCode);
            Execute(code);
        }

        /// <summary>
        /// Writes the unit ID and the number in a single call, with the key first, then the unit
        /// ID, then the value.
        /// </summary>
        public void PutUnitDouble(int Key, int UnitID, double Value) {
            string keyCode = MakeArgument(Key);
            string unitIDCode = MakeArgument(UnitID);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putUnitDouble", keyCode, unitIDCode, valueCode);
            Execute(code);
        }
    }
}
