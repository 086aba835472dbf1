namespace Meldanix.Core.Mobile.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Meldanix.Core.Mobile.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string STR_RC_BRIEFCASE_CASESYNCCOMPLETED {
            get {
                return ResourceManager.GetString("STR_RC_BRIEFCASE_CASESYNCCOMPLETED", resourceCulture);
            }
        }
        
        internal static string STR_RC_BRIEFCASE_CASESYNCSTARTED {
            get {
                return ResourceManager.GetString("STR_RC_BRIEFCASE_CASESYNCSTARTED", resourceCulture);
            }
        }
        
        internal static string STR_RC_BRIEFCASE_DELETEDNOTE {
            get {
                return ResourceManager.GetString("STR_RC_BRIEFCASE_DELETEDNOTE", resourceCulture);
            }
        }
        
        internal static string STR_RC_BRIEFCASE_DOCUMENTREMOVEDOFFLINE {
            get {
                return ResourceManager.GetString("STR_RC_BRIEFCASE_DOCUMENTREMOVEDOFFLINE", resourceCulture);
            }
        }
        
        internal static string STR_RC_BRIEFCASE_DOCUMENTSTARTED {
            get {
                return ResourceManager.GetString("STR_RC_BRIEFCASE_DOCUMENTSTARTED", resourceCulture);
            }
        }
        
        internal static string STR_RC_BRIEFCASE_DOCUMENTSYNCED {
            get {
                return ResourceManager.GetString("STR_RC_BRIEFCASE_DOCUMENTSYNCED", resourceCulture);
            }
        }
        
        internal static string STR_RC_BRIEFCASE_MODIFIEDNOTE {
            get {
                return ResourceManager.GetString("STR_RC_BRIEFCASE_MODIFIEDNOTE", resourceCulture);
            }
        }
        
        internal static string STR_RC_BRIEFCASE_SYNCUPNEWNOTE {
            get {
                return ResourceManager.GetString("STR_RC_BRIEFCASE_SYNCUPNEWNOTE", resourceCulture);
            }
        }
    }
}
