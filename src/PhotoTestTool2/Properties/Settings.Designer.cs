namespace PhotoTestTool2.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        // UI language, a UILanguage value: ENGLISH
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int Language {
            get {
                return ((int)(this["Language"]));
            }
            set {
                this["Language"] = value;
            }
        }

        // 0: as many as the processor has cores
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MaxParallelWorkers {
            get {
                return ((int)(this["MaxParallelWorkers"]));
            }
            set {
                this["MaxParallelWorkers"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int MaxRecentFilesNo {
            get {
                return ((int)(this["MaxRecentFilesNo"]));
            }
            set {
                this["MaxRecentFilesNo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection RecentFiles {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["RecentFiles"]));
            }
            set {
                this["RecentFiles"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection RecentFilesMetaData {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["RecentFilesMetaData"]));
            }
            set {
                this["RecentFilesMetaData"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FavoritesPhotosPath {
            get {
                return ((string)(this["FavoritesPhotosPath"]));
            }
            set {
                this["FavoritesPhotosPath"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://worker.ws.example/")]
        public string TestProcessingHost {
            get {
                return ((string)(this["TestProcessingHost"]));
            }
            set {
                this["TestProcessingHost"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseLocalProcessingByDefault {
            get {
                return ((bool)(this["UseLocalProcessingByDefault"]));
            }
            set {
                this["UseLocalProcessingByDefault"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ZoomOptimizationEnabled {
            get {
                return ((bool)(this["ZoomOptimizationEnabled"]));
            }
            set {
                this["ZoomOptimizationEnabled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FixZoomModeEnabled {
            get {
                return ((bool)(this["FixZoomModeEnabled"]));
            }
            set {
                this["FixZoomModeEnabled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool JsxHostProgressIndicator {
            get {
                return ((bool)(this["JsxHostProgressIndicator"]));
            }
            set {
                this["JsxHostProgressIndicator"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DoNotShowGreetingsForm {
            get {
                return ((bool)(this["DoNotShowGreetingsForm"]));
            }
            set {
                this["DoNotShowGreetingsForm"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DoNotShowDetectionEditorWarning {
            get {
                return ((bool)(this["DoNotShowDetectionEditorWarning"]));
            }
            set {
                this["DoNotShowDetectionEditorWarning"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SpriteEditorAutoPreviewEnabled {
            get {
                return ((bool)(this["SpriteEditorAutoPreviewEnabled"]));
            }
            set {
                this["SpriteEditorAutoPreviewEnabled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool NeedSettingsMigration {
            get {
                return ((bool)(this["NeedSettingsMigration"]));
            }
            set {
                this["NeedSettingsMigration"] = value;
            }
        }

        // milliseconds, as ProcessingClient.DefaultTimeout
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("420000")]
        public int RPProcessingTimeout {
            get {
                return ((int)(this["RPProcessingTimeout"]));
            }
            set {
                this["RPProcessingTimeout"] = value;
            }
        }

        // milliseconds, as ProcessingClient.DefaultTimeout
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("420000")]
        public int RPTemplateUploadTimeout {
            get {
                return ((int)(this["RPTemplateUploadTimeout"]));
            }
            set {
                this["RPTemplateUploadTimeout"] = value;
            }
        }

        // milliseconds, as ProcessingClient.DefaultTimeout
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("420000")]
        public int RPTestPhotoUploadTimeout {
            get {
                return ((int)(this["RPTestPhotoUploadTimeout"]));
            }
            set {
                this["RPTestPhotoUploadTimeout"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GoogleAnalyticsClientId {
            get {
                return ((string)(this["GoogleAnalyticsClientId"]));
            }
            set {
                this["GoogleAnalyticsClientId"] = value;
            }
        }

    }
}
