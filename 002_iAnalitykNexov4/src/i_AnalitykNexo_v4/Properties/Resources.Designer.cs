namespace i_AnalitykNexo_v4.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("i_AnalitykNexo_v4.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string ___DajUstawienie_ {
            get {
                return ResourceManager.GetString("___DajUstawienie_", resourceCulture);
            }
        }
        
        internal static string ___DajUstawienieDla_ {
            get {
                return ResourceManager.GetString("___DajUstawienieDla_", resourceCulture);
            }
        }
        
        internal static string ___i_sys_Analityka_Usun_ {
            get {
                return ResourceManager.GetString("___i_sys_Analityka_Usun_", resourceCulture);
            }
        }
        
        internal static string ___i_sys_Analityka_Zmien_ {
            get {
                return ResourceManager.GetString("___i_sys_Analityka_Zmien_", resourceCulture);
            }
        }
        
        internal static string ___i_sys_i_Analityki_ {
            get {
                return ResourceManager.GetString("___i_sys_i_Analityki_", resourceCulture);
            }
        }
        
        internal static string ___i_sys_Logi_ {
            get {
                return ResourceManager.GetString("___i_sys_Logi_", resourceCulture);
            }
        }
        
        internal static string ___i_sys_Ustawienia_ {
            get {
                return ResourceManager.GetString("___i_sys_Ustawienia_", resourceCulture);
            }
        }
        
        internal static string ___i_sys_UstawieniaAnalityk_ {
            get {
                return ResourceManager.GetString("___i_sys_UstawieniaAnalityk_", resourceCulture);
            }
        }
        
        internal static string ___UsunUstawienie_ {
            get {
                return ResourceManager.GetString("___UsunUstawienie_", resourceCulture);
            }
        }
        
        internal static string ___v_Przyjecia_ {
            get {
                return ResourceManager.GetString("___v_Przyjecia_", resourceCulture);
            }
        }
        
        internal static string ___v_Sprzedaz_ {
            get {
                return ResourceManager.GetString("___v_Sprzedaz_", resourceCulture);
            }
        }
        
        internal static string ___v_Wydania_ {
            get {
                return ResourceManager.GetString("___v_Wydania_", resourceCulture);
            }
        }
        
        internal static string ___v_Zakup_ {
            get {
                return ResourceManager.GetString("___v_Zakup_", resourceCulture);
            }
        }
        
        internal static string ___v_Zamowienia_ {
            get {
                return ResourceManager.GetString("___v_Zamowienia_", resourceCulture);
            }
        }
        
        internal static string ___v_Zlecenia_ {
            get {
                return ResourceManager.GetString("___v_Zlecenia_", resourceCulture);
            }
        }
        
        internal static string ___ZapiszUstawienie_ {
            get {
                return ResourceManager.GetString("___ZapiszUstawienie_", resourceCulture);
            }
        }
        
        internal static string _Zapisz_Log_ {
            get {
                return ResourceManager.GetString("_Zapisz_Log_", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Icon welrobex {
            get {
                object obj = ResourceManager.GetObject("welrobex", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static string UstawieniaDokumentuPrzyjecia {
            get {
                return ResourceManager.GetString("UstawieniaDokumentuPrzyjecia", resourceCulture);
            }
        }
        
        internal static string UstawieniaDokumentuSprzedazy {
            get {
                return ResourceManager.GetString("UstawieniaDokumentuSprzedazy", resourceCulture);
            }
        }
        
        internal static string UstawieniaDokumentuWydania {
            get {
                return ResourceManager.GetString("UstawieniaDokumentuWydania", resourceCulture);
            }
        }
        
        internal static string UstawieniaDokumentuZakupu {
            get {
                return ResourceManager.GetString("UstawieniaDokumentuZakupu", resourceCulture);
            }
        }
        
        internal static string UstawieniaDokumentuZamowienia {
            get {
                return ResourceManager.GetString("UstawieniaDokumentuZamowienia", resourceCulture);
            }
        }
        
        internal static string UstawieniaDokumentuZlecenia {
            get {
                return ResourceManager.GetString("UstawieniaDokumentuZlecenia", resourceCulture);
            }
        }
        
        internal static string UstawieniaDomyslnePivotGrid {
            get {
                return ResourceManager.GetString("UstawieniaDomyslnePivotGrid", resourceCulture);
            }
        }
        
        internal static string UstawieniaDomyslnePivotGridSprzedaz {
            get {
                return ResourceManager.GetString("UstawieniaDomyslnePivotGridSprzedaz", resourceCulture);
            }
        }
    }
}
