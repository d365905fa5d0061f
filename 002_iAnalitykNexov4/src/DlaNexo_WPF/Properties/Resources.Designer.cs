namespace DlaNexo_WPF.Properties {
    
    
    /// <summary>
    /// The licence scripts the program installs: the table [dbo].[__welrobex_Licencje] and the
    /// procedures that Licencja calls (see Licencja.cs).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DlaNexo_WPF.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ___i_sys_Licencja_Daj_ {
            get {
                return ResourceManager.GetString("___i_sys_Licencja_Daj_", resourceCulture);
            }
        }
        
        public static string ___i_sys_Licencja_Zmien_ {
            get {
                return ResourceManager.GetString("___i_sys_Licencja_Zmien_", resourceCulture);
            }
        }
        
        public static string ___i_sys_Licencje_ {
            get {
                return ResourceManager.GetString("___i_sys_Licencje_", resourceCulture);
            }
        }
    }
}
