namespace i_AnalitykNexo_v4.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("i-Analityk nexo")]
        public string Nazwa {
            get {
                return ((string)(this["Nazwa"]));
            }
            set {
                this["Nazwa"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4.0.0.10")]
        public string Wersja {
            get {
                return ((string)(this["Wersja"]));
            }
            set {
                this["Wersja"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Office2019")]
        public global::Telerik.Windows.Controls.Theme Thema {
            get {
                return ((global::Telerik.Windows.Controls.Theme)(this["Thema"]));
            }
            set {
                this["Thema"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("B38BBF49-4CE0-4785-85CC-7D519C12370D")]
        public string Guid {
            get {
                return ((string)(this["Guid"]));
            }
            set {
                this["Guid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UstawieniaSettings {
            get {
                return ((string)(this["UstawieniaSettings"]));
            }
            set {
                this["UstawieniaSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string KonfiguracjaSettings {
            get {
                return ((string)(this["KonfiguracjaSettings"]));
            }
            set {
                this["KonfiguracjaSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MainWindowSettings {
            get {
                return ((string)(this["MainWindowSettings"]));
            }
            set {
                this["MainWindowSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("EB54517F-FA54-4AF7-B757-3CECEB32FFCD")]
        public string Guid_WZ {
            get {
                return ((string)(this["Guid_WZ"]));
            }
            set {
                this["Guid_WZ"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C84A265D-0898-4CA4-A0E9-012225E2D05E")]
        public string Guid_PZ {
            get {
                return ((string)(this["Guid_PZ"]));
            }
            set {
                this["Guid_PZ"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9CB8BF3B-1510-49A7-98F3-9329AA040394")]
        public string Guid_ZK {
            get {
                return ((string)(this["Guid_ZK"]));
            }
            set {
                this["Guid_ZK"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("37C55405-9176-481A-BD55-5AECA1DBC1E1")]
        public string Guid_ZD {
            get {
                return ((string)(this["Guid_ZD"]));
            }
            set {
                this["Guid_ZD"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("31DE2FD6-0AB8-4F19-86B4-A1C1E77FEDF4")]
        public string Guid_FZ {
            get {
                return ((string)(this["Guid_FZ"]));
            }
            set {
                this["Guid_FZ"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("EEFB1482-DB19-42AE-AC00-4165E23A41C3")]
        public string Guid_FS {
            get {
                return ((string)(this["Guid_FS"]));
            }
            set {
                this["Guid_FS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int WybranaZakladka {
            get {
                return ((int)(this["WybranaZakladka"]));
            }
            set {
                this["WybranaZakladka"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Logi {
            get {
                return ((bool)(this["Logi"]));
            }
            set {
                this["Logi"] = value;
            }
        }
    }
}
