namespace DocuSignService.Properties {
    
    
    /// <summary>
    /// The DocuSign service client's settings: the address of the DSAPI web service, which
    /// DocuSignWorker and DocuSignJob replace with the configured URL when one is set.
    /// </summary>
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
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.docusign.net/api/3.0/dsapi.asmx")]
        public string DocuSignService_DocuSignWS_APIService {
            get {
                return ((string)(this["DocuSignService_DocuSignWS_APIService"]));
            }
        }
    }
}
