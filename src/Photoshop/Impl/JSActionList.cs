/*
 * Wraps a script-side action list, an ordered sequence of typed values addressed by index. It
 * follows the same pattern as JSActionDescriptor: each call becomes a script method call on the
 * referenced object. Scalar getters and all setters use MethodStringWithLF with the Execute
 * helpers, while getters that return lists, descriptors or references store the result with
 * StoreRefNotNull and wrap it through Fabric. The setters take no key or index. Each passes only
 * the value, plus a class, enumeration type or unit ID where the value needs one.
 */
using System;
using Photoshop;
using Photoshop.PhotoshopInterop;
using static Photoshop.PhotoshopInterop.InteropUtils;

namespace Photoshop.Impl {
    /// <summary>
    /// Instances come from Fabric through the internal constructor, so a nested list returned twice
    /// by GetList is the same wrapper object.
    /// </summary>
    public class JSActionList : JSObjectWithApp, ActionList, _ActionList {
        /// <summary>
        /// Read from the script object each time, so it reflects any values put or cleared since
        /// the previous read.
        /// </summary>
        public int Count { get { return ExecuteGetIntProperty("count"); } }

        internal JSActionList(JSApplication app, string refId)
                : base(app, refId) {
        }

        /// <summary>
        /// Removes the values on the script side, while the wrapper stays in Fabric's cache.
        /// </summary>
        public void Clear() {
            string code = MethodStringWithLF("clear");
            Execute(code);
        }

        /// <summary>
        /// Index selects the element. Nothing here checks that the element's type matches the
        /// getter, so GetType can be called first to choose the right getter.
        /// </summary>
        public bool GetBoolean(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getBoolean", indexCode);
            return ExecuteGetBool(code);
        }

        public int GetClass(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getClass", indexCode);
            return ExecuteGetInt(code);
        }

        public double GetDouble(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getDouble", indexCode);
            return ExecuteGetDouble(code);
        }

        public int GetEnumerationType(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getEnumerationType", indexCode);
            return ExecuteGetInt(code);
        }

        public int GetEnumerationValue(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getEnumerationValue", indexCode);
            return ExecuteGetInt(code);
        }

        public int GetInteger(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getInteger", indexCode);
            return ExecuteGetInt(code);
        }

        public int GetLargeInteger(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getLargeInteger", indexCode);
            return ExecuteGetInt(code);
        }

        /// <summary>
        /// Returns null when StoreRefNotNull yields no reference; otherwise it returns the cached
        /// or new JSActionList. MethodString is used because the expression goes to StoreRefNotNull
        /// instead of being executed for a scalar value.
        /// </summary>
        public ActionList GetList(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodString("getList", indexCode);
            string refId = StoreRefNotNull(code);
            if (refId != null) {
                return Fabric.CreateActionList(refId);
            }
            return null;
        }

        public int GetObjectType(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getObjectType", indexCode);
            return ExecuteGetInt(code);
        }

        /// <summary>
        /// Wraps the stored element as a JSActionDescriptor through Fabric, so a descriptor already
        /// seen under that reference is reused.
        /// </summary>
        public ActionDescriptor GetObjectValue(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodString("getObjectValue", indexCode);
            string refId = StoreRefNotNull(code);
            if (refId != null) {
                return Fabric.CreateActionDescriptor(refId);
            }
            return null;
        }

        /// <summary>
        /// Uses MethodString with ExecuteGetPath, the read-side counterpart of PutPath's
        /// MakePathArgument.
        /// </summary>
        public string GetPath(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodString("getPath", indexCode);
            return ExecuteGetPath(code);
        }

        public ActionReference GetReference(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodString("getReference", indexCode);
            string refId = StoreRefNotNull(code);
            if (refId != null) {
                return Fabric.CreateActionReference(refId);
            }
            return null;
        }

        public string GetString(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getString", indexCode);
            return ExecuteGetString(code);
        }

        /// <summary>
        /// Overloads object.GetType() through its int parameter. EnumFromString maps the string the
        /// script returns onto PsDescValueType.
        /// </summary>
        public PsDescValueType GetType(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getType", indexCode);
            return InteropUtils.EnumFromString<PsDescValueType>(ExecuteGetString(code));
        }

        public int GetUnitDoubleType(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getUnitDoubleType", indexCode);
            return ExecuteGetInt(code);
        }

        public double GetUnitDoubleValue(int Index) {
            string indexCode = MakeArgument(Index);
            string code = MethodStringWithLF("getUnitDoubleValue", indexCode);
            return ExecuteGetDouble(code);
        }

        /// <summary>
        /// Only the value is sent; unlike JSActionDescriptor.PutBoolean, there is no key argument.
        /// </summary>
        public void PutBoolean(bool Value) {
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putBoolean", valueCode);
            Execute(code);
        }

        public void PutClass(int Value) {
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putClass", valueCode);
            Execute(code);
        }

        public void PutDouble(double Value) {
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putDouble", valueCode);
            Execute(code);
        }

        /// <summary>
        /// Sends the enumeration type and then the value, the same pair that GetEnumerationType and
        /// GetEnumerationValue return for an element.
        /// </summary>
        public void PutEnumerated(int EnumType, int Value) {
            string enumTypeCode = MakeArgument(EnumType);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putEnumerated", enumTypeCode, valueCode);
            Execute(code);
        }

        public void PutInteger(int Value) {
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putInteger", valueCode);
            Execute(code);
        }

        public void PutLargeInteger(int Value) {
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putLargeInteger", valueCode);
            Execute(code);
        }

        /// <summary>
        /// The as JSObject cast yields null for an ActionList implementation that does not derive
        /// from JSObject, and that null is what MakeArgument receives.
        /// </summary>
        public void PutList(ActionList Value) {
            string valueCode = MakeArgument(Value as JSObject);
            string code = MethodStringWithLF("putList", valueCode);
            Execute(code);
        }

        /// <summary>
        /// The argument order is ClassID, then descriptor. The descriptor goes through the same
        /// as-JSObject conversion as in PutList.
        /// </summary>
        public void PutObject(int ClassID, ActionDescriptor Value) {
            string classIDCode = MakeArgument(ClassID);
            string valueCode = MakeArgument(Value as JSObject);
            string code = MethodStringWithLF("putObject", classIDCode, valueCode);
            Execute(code);
        }

        public void PutPath(string Value) {
            string valueCode = MakePathArgument(Value);
            string code = MethodStringWithLF("putPath", valueCode);
            Execute(code);
        }

        public void PutReference(ActionReference Value) {
            string valueCode = MakeArgument(Value as JSObject);
            string code = MethodStringWithLF("putReference", valueCode);
            Execute(code);
        }

        public void PutString(string Value) {
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putString", valueCode);
            Execute(code);
        }

        /// <summary>
        /// The unit ID comes before the number, matching GetUnitDoubleType and GetUnitDoubleValue
        /// on the read side.
        /// </summary>
        public void PutUnitDouble(int UnitID, double Value) {
            string unitIDCode = MakeArgument(UnitID);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putUnitDouble", unitIDCode, valueCode);
            Execute(code);
        }
    }
}
