/*
 * Wraps an SQMethodBase so Cocoa key-value coding can read its display name and read or set its
 * enabled state through the exported keys Name, Enabled and CanDisable. The name is computed once,
 * at construction. Enabled and CanDisable are forwarded to the supplied item descriptor on every
 * access.
 */
using System.Reflection;
using PhotoTestTool2.Methods;
using Foundation;
using MacPropertyGrid;

namespace TestToolMac.MethodEditor
{
    [Register("NSMethodInfo")]
    public class NSMethodInfo : ObjectWrapper<SQMethodBase>
    {
        readonly PhotoTestTool2.CustomUI.CollectionEditor.IItemDescriptor<SQMethodBase> methodDescriptor;
        readonly NSString name;

        public NSMethodInfo(SQMethodBase method, PhotoTestTool2.CustomUI.CollectionEditor.IItemDescriptor<SQMethodBase> methodDescriptor) : base(method) 
        {
            this.methodDescriptor = methodDescriptor;

            // Uses the localized display-name attribute on the method's runtime type if it is
            // present, and method.Name otherwise.
            var methodAttr = method.GetType().GetCustomAttribute<PhotoTestTool2.Localization.LocalizedDisplayNameAttribute>();
            string displayName = methodAttr?.DisplayName ?? method.Name;

            name = new NSString(displayName);
        }
        
        [Export("Name")]
        public NSString Name => name;
        
        public SQMethodBase Method => WrappedObject;
        
        [Export("Enabled")]
        public bool Enabled 
        { 
           get { return methodDescriptor.GetEnabled(Method); } 
           
           set
            {
                // Only a real change raises the will/did-change notifications, so observers get no
                // notice for a set that changes nothing.
                if (Enabled != value)
                {
                    CocoaUtils.NSObjectExtensions.WillChangeValue(this, "Enabled");
                    
                    methodDescriptor.SetEnabled(Method, value);
                    
                    CocoaUtils.NSObjectExtensions.DidChangeValue(this, "Enabled");
                }
            }
        }

        [Export("CanDisable")]
        public bool CanDisable => methodDescriptor.CanDisable(Method);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                name.Dispose();
            }
            
            base.Dispose(disposing);
        }
    }
}
