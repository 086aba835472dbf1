namespace Meldanix.SAP.InternalOrderDetails
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System;

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name = "MI_InternalOrderGetDetail_osBinding", Namespace = "http://soap-bridge.example/xi/SOAP2RFC/InternalOrderGetDetail")]
    public partial class MI_InternalOrderGetDetail_osService : SoapHttpClientProtocol
    {

        private System.Threading.SendOrPostCallback MI_InternalOrderGetDetail_osOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        /// <remarks/>
        public MI_InternalOrderGetDetail_osService()
        {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_InternalOrderDetails_MI_InternalOrderGetDetail_osService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true))
            {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url
        {
            get
            {
                return base.Url;
            }
            set
            {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true)
                            && (this.useDefaultCredentialsSetExplicitly == false))
                            && (this.IsLocalFileSystemWebService(value) == false)))
                {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials
        {
            get
            {
                return base.UseDefaultCredentials;
            }
            set
            {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        /// <remarks/>
        public event MI_InternalOrderGetDetail_osCompletedEventHandler MI_InternalOrderGetDetail_osCompleted;

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName = "BAPI_INTERNALORDER_GETDETAIL", RequestNamespace = "urn:sap-com:document:sap:rfc:functions", ResponseElementName = "BAPI_INTERNALORDER_GETDETAIL.Response", ResponseNamespace = "urn:sap-com:document:sap:rfc:functions", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("MASTER_DATA", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BAPI2075_2 MI_InternalOrderGetDetail_os([System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string LANGUAGE, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string ORDERID, [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)][System.Xml.Serialization.XmlArrayItemAttribute("item", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)] ref BAPI2075_5[] ALLOWED_BUS_TRACT, [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)][System.Xml.Serialization.XmlArrayItemAttribute("item", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)] ref BAPI2075_3[] SYSTEM_STATUS, [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)][System.Xml.Serialization.XmlArrayItemAttribute("item", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)] ref BAPI2075_4[] USER_STATUS, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] out BAPIRETURN RETURN)
        {
            object[] results = this.Invoke("MI_InternalOrderGetDetail_os", new object[] {
                        LANGUAGE,
                        ORDERID,
                        ALLOWED_BUS_TRACT,
                        SYSTEM_STATUS,
                        USER_STATUS});
            ALLOWED_BUS_TRACT = ((BAPI2075_5[])(results[1]));
            SYSTEM_STATUS = ((BAPI2075_3[])(results[2]));
            USER_STATUS = ((BAPI2075_4[])(results[3]));
            RETURN = ((BAPIRETURN)(results[4]));
            return ((BAPI2075_2)(results[0]));
        }

        /// <remarks/>
        public void MI_InternalOrderGetDetail_osAsync(string LANGUAGE, string ORDERID, BAPI2075_5[] ALLOWED_BUS_TRACT, BAPI2075_3[] SYSTEM_STATUS, BAPI2075_4[] USER_STATUS)
        {
            this.MI_InternalOrderGetDetail_osAsync(LANGUAGE, ORDERID, ALLOWED_BUS_TRACT, SYSTEM_STATUS, USER_STATUS, null);
        }

        /// <remarks/>
        public void MI_InternalOrderGetDetail_osAsync(string LANGUAGE, string ORDERID, BAPI2075_5[] ALLOWED_BUS_TRACT, BAPI2075_3[] SYSTEM_STATUS, BAPI2075_4[] USER_STATUS, object userState)
        {
            if ((this.MI_InternalOrderGetDetail_osOperationCompleted == null))
            {
                this.MI_InternalOrderGetDetail_osOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMI_InternalOrderGetDetail_osOperationCompleted);
            }
            this.InvokeAsync("MI_InternalOrderGetDetail_os", new object[] {
                        LANGUAGE,
                        ORDERID,
                        ALLOWED_BUS_TRACT,
                        SYSTEM_STATUS,
                        USER_STATUS}, this.MI_InternalOrderGetDetail_osOperationCompleted, userState);
        }

        private void OnMI_InternalOrderGetDetail_osOperationCompleted(object arg)
        {
            if ((this.MI_InternalOrderGetDetail_osCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MI_InternalOrderGetDetail_osCompleted(this, new MI_InternalOrderGetDetail_osCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url)
        {
            if (((url == null)
                        || (url == string.Empty)))
            {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024)
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0)))
            {
                return true;
            }
            return false;
        }
    }
}
