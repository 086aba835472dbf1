namespace Meldanix.SAP.ArchiveReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the XI service MI_ArchiveProcess_os, which hands an archived document and its
    /// name/value data to the SAP function ARCHIV_PROCESS_RFCINPUT to start its workflow; SAP's
    /// message text is the return value. Built as its sibling MI_InternalOrderGetDetail_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_ArchiveProcess_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/ArchiveProcess")]
    public class MI_ArchiveProcess_osService : SoapHttpClientProtocol {

        public MI_ArchiveProcess_osService() {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_ArchiveReference_MI_ArchiveProcess_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="ARCHIV_PROCESS_RFCINPUT", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="ARCHIV_PROCESS_RFCINPUT.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElement("MESSAGESTRING", Form=XmlSchemaForm.Unqualified)]
        public string MI_ArchiveProcess_os(
            [XmlElement(Form=XmlSchemaForm.Unqualified)] OARFCIN DOCUMENT_ENTRY,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref OARFCDATA[] DOCUMENT_DATA,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out string OKCODE) {
            object[] results = this.Invoke("MI_ArchiveProcess_os", new object[] { DOCUMENT_ENTRY, DOCUMENT_DATA });
            DOCUMENT_DATA = ((OARFCDATA[])(results[1]));
            OKCODE = ((string)(results[2]));
            return ((string)(results[0]));
        }
    }
}
