namespace Meldanix.SAP.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("http://xi-dev.example:52100/XISOAPAdapter/MessageServlet?channel=:DNR_OCR:" +
            "Sender_SOAP_NONPOInvoice")]
        public string Meldanix_SAP_NonPOReference_MI_NONPOInvoice_osService {
            get {
                return ((string)(this["Meldanix_SAP_NonPOReference_MI_NONPOInvoice_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://xi-dev.example:52100/XISOAPAdapter/MessageServlet?channel=:DNR_OCR:" +
            "Sender_SOAP_ArchiveInsert")]
        public string Meldanix_SAP_LinkReference_MI_ArchivConnectionInsert_osService {
            get {
                return ((string)(this["Meldanix_SAP_LinkReference_MI_ArchivConnectionInsert_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://xi-dev.example:52100/XISOAPAdapter/MessageServlet?channel=:DNR_OCR:" +
            "Sender_SOAP_ParkInvoice")]
        public string Meldanix_SAP_InvoiceParkReference_MI_InvoiceParking_osService {
            get {
                return ((string)(this["Meldanix_SAP_InvoiceParkReference_MI_InvoiceParking_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_Incom" +
            "ingInvoiceGetDetail&version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBa" +
            "se.com%2Fxi%2FSOAP2RFC%2FIncomingInvoiceGetDetail%5EMI_IncomingInvoiceGetDetail_os")]
        public string Meldanix_SAP_InvoiceGetDetailReference_MI_IncomingInvoiceGetDetail_osService {
            get {
                return ((string)(this["Meldanix_SAP_InvoiceGetDetailReference_MI_IncomingInvoiceGetDetail_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_POGet" +
            "Detail&version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBase.com%2Fxi%2" +
            "FSOAP2RFC%2FPOGetDetail%5EMI_POGetDetail_os")]
        public string Meldanix_SAP_POReference_MI_POGetDetail_osService {
            get {
                return ((string)(this["Meldanix_SAP_POReference_MI_POGetDetail_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_Inter" +
            "nalOrderGetDetail&version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBase" +
            ".com%2Fxi%2FSOAP2RFC%2FInternalOrderGetDetail%5EMI_InternalOrderGetDetail_os")]
        public string Meldanix_SAP_InternalOrderReference_MI_InternalOrderGetDetail_osService {
            get {
                return ((string)(this["Meldanix_SAP_InternalOrderReference_MI_InternalOrderGetDetail_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_Inter" +
            "nalOrderGetDetail&version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBase" +
            ".com%2Fxi%2FSOAP2RFC%2FInternalOrderGetDetail%5EMI_InternalOrderGetDetail_os")]
        public string Meldanix_SAP_InternalOrderDetails_MI_InternalOrderGetDetail_osService {
            get {
                return ((string)(this["Meldanix_SAP_InternalOrderDetails_MI_InternalOrderGetDetail_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_Inter" +
            "nalOrderCreate&version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBase.co" +
            "m%2Fxi%2FSOAP2RFC%2FInternalOrderCreate%5EMI_InternalOrderCreate_os")]
        public string Meldanix_SAP_InternalOrderCreate_MI_InternalOrderCreate_osService {
            get {
                return ((string)(this["Meldanix_SAP_InternalOrderCreate_MI_InternalOrderCreate_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_RFCRe" +
            "adTable &version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBase.com%2Fxi" +
            "%2FSOAP2RFC%2FRFCReadTable%5EMI_RFCReadTable_os")]
        public string Meldanix_SAP_RFCReadTableReference_MI_RFCReadTable_osService {
            get {
                return ((string)(this["Meldanix_SAP_RFCReadTableReference_MI_RFCReadTable_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_Barco" +
            "deSendList&version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBase.com%2F" +
            "xi%2FSOAP2RFC%2FBarcodeSendList%5EMI_BarcodeSendList_os")]
        public string Meldanix_SAP_BarcodeReference_MI_BarcodeSendList_osService {
            get {
                return ((string)(this["Meldanix_SAP_BarcodeReference_MI_BarcodeSendList_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_Archi" +
            "veProcess&version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBase.com%2F" +
            "xi%2FSOAP2RFC%2FArchivProcessRFCInput%5EMI_ArchiveProcess_os")]
        public string Meldanix_SAP_ArchiveReference_MI_ArchiveProcess_osService {
            get {
                return ((string)(this["Meldanix_SAP_ArchiveReference_MI_ArchiveProcess_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_POCre" +
            "ate&version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBase.com%2Fxi%2FS" +
            "OAP2RFC%2FPOCreate%5EMI_POCreate_os")]
        public string Meldanix_SAP_POCreateReference_MI_POCreate_osService {
            get {
                return ((string)(this["Meldanix_SAP_POCreateReference_MI_POCreate_osService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sap-qa.example:50100/XISOAPAdapter/MessageServlet?channel=:OnBase:Sender_SOAP_POInv" +
            "oice&version=3.0&Sender.Service=OnBase&Interface=http%3A%2F%2FOnBase.com%2Fxi%2F" +
            "SOAP2RFC%2FPOInvoice%5EMI_POInvoice_os")]
        public string Meldanix_SAP_InvoiceReference_MI_POInvoice_osService {
            get {
                return ((string)(this["Meldanix_SAP_InvoiceReference_MI_POInvoice_osService"]));
            }
        }
    }
}
