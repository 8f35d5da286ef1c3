namespace SystemDialogs.Properties;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal class StringResources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811")]
    internal StringResources() {
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.Equals(null, resourceMan)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SystemDialogs.Properties.StringResources", typeof(StringResources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }

    internal static string FormButtonOK {
        get {
            return ResourceManager.GetString("FormButtonOK", resourceCulture);
        }
    }

    internal static string ButtonCancel {
        get {
            return ResourceManager.GetString("ButtonCancel", resourceCulture);
        }
    }
    
    internal static string ButtonYes {
        get {
            return ResourceManager.GetString("ButtonYes", resourceCulture);
        }
    }
    
    internal static string ButtonNo {
        get {
            return ResourceManager.GetString("ButtonNo", resourceCulture);
        }
    }
    
    internal static string ButtonTryAgain {
        get {
            return ResourceManager.GetString("ButtonTryAgain", resourceCulture);
        }
    }
    
    internal static string ButtonContinue {
        get {
            return ResourceManager.GetString("ButtonContinue", resourceCulture);
        }
    }
    
    internal static string ButtonAbort {
        get {
            return ResourceManager.GetString("ButtonAbort", resourceCulture);
        }
    }
    
    internal static string ButtonRetry {
        get {
            return ResourceManager.GetString("ButtonRetry", resourceCulture);
        }
    }
    
    internal static string ButtonIgnore {
        get {
            return ResourceManager.GetString("ButtonIgnore", resourceCulture);
        }
    }
}
