namespace Meldanix.Applications.Sharepoint.Services.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://devserver1.example:16797/_vti_adm/admin.asmx")]
        public string Meldanix_Applications_Sharepoint_Services_AdminService_Admin {
            get {
                return ((string)(this["Meldanix_Applications_Sharepoint_Services_AdminService_Admin"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://devserver2.example/_vti_bin/SiteManagement.asmx")]
        public string Meldanix_Applications_Sharepoint_Services_SiteManagement_SiteManagement {
            get {
                return ((string)(this["Meldanix_Applications_Sharepoint_Services_SiteManagement_SiteManagement"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://devserver3.example/_vti_bin/lists.asmx")]
        public string Meldanix_Applications_Sharepoint_Services_SharePoint_Lists_Lists {
            get {
                return ((string)(this["Meldanix_Applications_Sharepoint_Services_SharePoint_Lists_Lists"]));
            }
        }
    }
}
