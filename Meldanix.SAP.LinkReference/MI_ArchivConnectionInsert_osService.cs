namespace Meldanix.SAP.LinkReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="MI_ArchivConnectionInsert_osBinding", Namespace="http://docarchive.example/xi/FIN/ArchiveProcess")]
    public class MI_ArchivConnectionInsert_osService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback MI_ArchivConnectionInsert_osOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public MI_ArchivConnectionInsert_osService() {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_LinkReference_MI_ArchivConnectionInsert_osService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event MI_ArchivConnectionInsert_osCompletedEventHandler MI_ArchivConnectionInsert_osCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="ARCHIV_CONNECTION_INSERT", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="ARCHIV_CONNECTION_INSERT.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MI_ArchivConnectionInsert_os([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string ARCHIV_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string ARC_DOC_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AR_DATE, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AR_OBJECT, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string BARCODE, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string DEL_DATE, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string DOC_TYPE, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string MANDANT, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string OBJECT_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string SAP_OBJECT) {
            this.Invoke("MI_ArchivConnectionInsert_os", new object[] {
                        ARCHIV_ID,
                        ARC_DOC_ID,
                        AR_DATE,
                        AR_OBJECT,
                        BARCODE,
                        DEL_DATE,
                        DOC_TYPE,
                        MANDANT,
                        OBJECT_ID,
                        SAP_OBJECT});
        }
        
        /// <remarks/>
        public void MI_ArchivConnectionInsert_osAsync(string ARCHIV_ID, string ARC_DOC_ID, string AR_DATE, string AR_OBJECT, string BARCODE, string DEL_DATE, string DOC_TYPE, string MANDANT, string OBJECT_ID, string SAP_OBJECT) {
            this.MI_ArchivConnectionInsert_osAsync(ARCHIV_ID, ARC_DOC_ID, AR_DATE, AR_OBJECT, BARCODE, DEL_DATE, DOC_TYPE, MANDANT, OBJECT_ID, SAP_OBJECT, null);
        }
        
        /// <remarks/>
        public void MI_ArchivConnectionInsert_osAsync(string ARCHIV_ID, string ARC_DOC_ID, string AR_DATE, string AR_OBJECT, string BARCODE, string DEL_DATE, string DOC_TYPE, string MANDANT, string OBJECT_ID, string SAP_OBJECT, object userState) {
            if ((this.MI_ArchivConnectionInsert_osOperationCompleted == null)) {
                this.MI_ArchivConnectionInsert_osOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMI_ArchivConnectionInsert_osOperationCompleted);
            }
            this.InvokeAsync("MI_ArchivConnectionInsert_os", new object[] {
                        ARCHIV_ID,
                        ARC_DOC_ID,
                        AR_DATE,
                        AR_OBJECT,
                        BARCODE,
                        DEL_DATE,
                        DOC_TYPE,
                        MANDANT,
                        OBJECT_ID,
                        SAP_OBJECT}, this.MI_ArchivConnectionInsert_osOperationCompleted, userState);
        }
        
        private void OnMI_ArchivConnectionInsert_osOperationCompleted(object arg) {
            if ((this.MI_ArchivConnectionInsert_osCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MI_ArchivConnectionInsert_osCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
