/*
 * Wraps a script-side action reference whose Put methods each send a class ID and, except for
 * PutClass, one or two more values as a script method call through Execute. GetContainer is the
 * only method here that returns an object: its result is stored with StoreRefNotNull and wrapped
 * through Fabric, so a container seen before comes back as the same wrapper. Instances are created
 * only through the internal constructor, which Fabric calls.
 */
using Photoshop;
using Photoshop.PhotoshopInterop;
using static Photoshop.PhotoshopInterop.InteropUtils;

namespace Photoshop.Impl {
    public class JSActionReference : JSObjectWithApp, ActionReference, _ActionReference {
        internal JSActionReference(JSApplication app, string refId)
                : base(app, refId) {
        }

        /// <summary>
        /// Returns null when StoreRefNotNull gives no reference; otherwise it returns the cached or
        /// new JSActionReference for that reference. MethodString is used because the expression is
        /// stored rather than read as a scalar.
        /// </summary>
        public ActionReference GetContainer() {
            string code = MethodString("getContainer");
            string refId = StoreRefNotNull(code);
            if (refId != null) {
                return Fabric.CreateActionReference(refId);
            }
            return null;
        }

        /// <summary>
        /// Sends the class alone, with no second value.
        /// </summary>
        public void PutClass(int DesiredClass) {
            string desiredClassCode = MakeArgument(DesiredClass);
            string code = MethodStringWithLF("putClass", desiredClassCode);
            Execute(code);
        }

        /// <summary>
        /// Sends the class, the enumeration type and the value in that order; it is the only setter
        /// here with three arguments.
        /// </summary>
        public void PutEnumerated(int DesiredClass, int EnumType, int Value) {
            string desiredClassCode = MakeArgument(DesiredClass);
            string enumTypeCode = MakeArgument(EnumType);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putEnumerated", desiredClassCode, enumTypeCode, valueCode);
            Execute(code);
        }

        public void PutIdentifier(int DesiredClass, int Value) {
            string desiredClassCode = MakeArgument(DesiredClass);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putIdentifier", desiredClassCode, valueCode);
            Execute(code);
        }

        public void PutIndex(int DesiredClass, int Value) {
            string desiredClassCode = MakeArgument(DesiredClass);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putIndex", desiredClassCode, valueCode);
            Execute(code);
        }

        /// <summary>
        /// The name goes through MakeArgument like any other string, not through the path
        /// conversion used by PutPath elsewhere.
        /// </summary>
        public void PutName(int DesiredClass, string Value) {
            string desiredClassCode = MakeArgument(DesiredClass);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putName", desiredClassCode, valueCode);
            Execute(code);
        }

        public void PutOffset(int DesiredClass, int Value) {
            string desiredClassCode = MakeArgument(DesiredClass);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putOffset", desiredClassCode, valueCode);
            Execute(code);
        }

        public void PutProperty(int DesiredClass, int Value) {
            string desiredClassCode = MakeArgument(DesiredClass);
            string valueCode = MakeArgument(Value);
            string code = MethodStringWithLF("putProperty", desiredClassCode, valueCode);
            Execute(code);
        }
    }
}
