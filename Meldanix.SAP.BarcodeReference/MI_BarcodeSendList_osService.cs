namespace Meldanix.SAP.BarcodeReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Client of the XI service MI_BarcodeSendList_os, which passes the barcode list to the SAP
    /// function BAPI_BARCODE_SENDLIST (table BARCODES of BAPIBARC rows, export RETURN) and hands
    /// the table back as SAP left it. Built as its sibling MI_ArchivConnectionInsert_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_BarcodeSendList_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/BarcodeSendList")]
    public class MI_BarcodeSendList_osService : SoapHttpClientProtocol {

        public MI_BarcodeSendList_osService() {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_BarcodeReference_MI_BarcodeSendList_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="BAPI_BARCODE_SENDLIST", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="BAPI_BARCODE_SENDLIST.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RETURN", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BAPIRET2 MI_BarcodeSendList_os([System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIBARC[] BARCODES) {
            object[] results = this.Invoke("MI_BarcodeSendList_os", new object[] {
                        BARCODES});
            BARCODES = ((BAPIBARC[])(results[1]));
            return ((BAPIRET2)(results[0]));
        }
    }
}
