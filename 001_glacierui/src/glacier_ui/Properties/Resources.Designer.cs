namespace glacier_ui.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager Manager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("glacierui_aero.UIResources.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap Image001 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("blist_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image002 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("blist_refresh", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image003 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("blist_search", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image004 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("chevron_down", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image005 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("chevron_up", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image006 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("CloudyDay", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image007 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("debug_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image008 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("drop_zone", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image009 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("envelope", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image010 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("env_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image011 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("env_background", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image012 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("env_delete", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image013 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("env_export", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image014 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("env_import", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image015 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("env_properties", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image016 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("env_refresh", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image017 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_add", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image018 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_delete", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image019 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_get", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image020 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_login", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image021 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_login2", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image022 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_logout", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image023 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_logout2", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image024 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_refresh", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image025 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_select_all", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image026 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_update", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image027 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("file_upload", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image028 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("files_background", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image029 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("files_delete", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image030 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("files_download", resourceCulture)));
            }
        }
        
        internal static string Text001 {
            get {
                return Manager.GetString("json_selectorsim", resourceCulture);
            }
        }
        
        internal static string Text002 {
            get {
                return Manager.GetString("json_settingsView1", resourceCulture);
            }
        }
        
        internal static string Text003 {
            get {
                return Manager.GetString("json_settingsView3", resourceCulture);
            }
        }
        
        internal static string Text004 {
            get {
                return Manager.GetString("json_favwords", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Image031 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("files_login", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image032 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("files_logout", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image033 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("files_upload", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image034 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("finfo_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image035 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("know_more", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image036 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("logo", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image037 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("long_arrow_down", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image038 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("long_arrow_left", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image039 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("long_arrow_right", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image040 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("long_arrow_up", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image041 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("sign", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image042 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("UploadCloud", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image043 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("vault_background", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image044 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("vaults_background", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image045 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("vault_sel", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image046 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("window_background", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Icon Icon001 {
            get {
                object obj = Manager.GetObject("LFOB", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Image047 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("winex", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image048 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_exex", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image049 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_exex_a", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image050 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_exex_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image051 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_files_teaser", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image052 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_favwords", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image053 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_finfo_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image054 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_mainform_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image055 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_selectorsim", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image056 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_settingsView3", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image057 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_settingsView1", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image058 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_upload_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image059 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("jp_uplex", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap Image060 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("ptr_d", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image061 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("ptr_n", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap Image062 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("selectorsim_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image063 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("topbar_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image064 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("settingsView1", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image065 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("settingsView3_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image066 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("set_sync_clip", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap Image067 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("settings", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image068 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("tick", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap Image069 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("topbar_back_2", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image070 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("topbar_support", resourceCulture)));
            }
        }
        
        internal static string Text005 {
            get {
                return Manager.GetString("Text005", resourceCulture);
            }
        }
        
        internal static string Text006 {
            get {
                return Manager.GetString("Text006", resourceCulture);
            }
        }
        
        internal static string Text007 {
            get {
                return Manager.GetString("Text007", resourceCulture);
            }
        }
        
        internal static string Text008 {
            get {
                return Manager.GetString("Text008", resourceCulture);
            }
        }
        
        internal static string Text009 {
            get {
                return Manager.GetString("Text009", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Image071 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("trash", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image072 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("upload_back", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image073 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("vaults", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image074 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("vaults_r", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image075 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image075", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image076 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image076", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image077 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image077", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image078 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image078", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image079 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image079", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image080 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image080", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image081 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image081", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image082 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image082", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image083 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image083", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image084 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image084", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image085 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image085", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image086 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image086", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image087 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image087", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image088 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image088", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image089 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image089", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image090 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image090", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image091 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image091", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image092 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image092", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image093 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image093", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image094 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image094", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image095 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image095", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image096 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image096", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image097 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image097", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image098 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image098", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image099 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image099", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image100 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image100", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image101 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image101", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image102 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image102", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image103 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image103", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image104 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image104", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image105 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image105", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image106 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image106", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image107 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image107", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image108 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image108", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image109 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image109", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image110 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image110", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image111 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image111", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image112 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image112", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image113 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image113", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image114 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image114", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Image115 {
            get {
                return ((System.Drawing.Bitmap)(Manager.GetObject("Image115", resourceCulture)));
            }
        }
    }
}
