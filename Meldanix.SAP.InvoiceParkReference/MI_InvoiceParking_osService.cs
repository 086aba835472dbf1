/*
 * Sends one set of address, header and table data to the service in a single blocking SOAP call.
 * The constructor reads the endpoint URL from application settings. The method serializes the
 * address and header structures together with eight table arrays, reassigns each ref array from
 * the response, sets INVOICEDOCNUMBER and returns the value of the FISCALYEAR element.
 */
namespace Meldanix.SAP.InvoiceParkReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the XI service MI_InvoiceParking_os, which parks an incoming invoice through the
    /// SAP function BAPI_INCINV_PARK: the fiscal year is the return value and the document number
    /// comes back in INVOICEDOCNUMBER. Built as its sibling MI_InternalOrderGetDetail_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_InvoiceParking_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/InvoiceParking")]
    public class MI_InvoiceParking_osService : SoapHttpClientProtocol {

        /// <summary>
        /// Each new instance starts from the URL stored in Settings, and a caller can override Url
        /// on one instance before calling it.
        /// </summary>
        public MI_InvoiceParking_osService() {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_InvoiceParkReference_MI_InvoiceParking_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="BAPI_INCINV_PARK", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="BAPI_INCINV_PARK.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElement("FISCALYEAR", Form=XmlSchemaForm.Unqualified)]
        public string MI_InvoiceParking_os(
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPI_INCINV_CREATE_ADDRESSDATA ADDRESSDATA,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPI_INCINV_CREATE_HEADER HEADERDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_ACCOUNT[] ACCOUNTINGDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_GL_ACCOUNT[] GLACCOUNTDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_ITEM[] ITEMDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_MATERIAL[] MATERIALDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIRET2[] RETURN,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_TAX[] TAXDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_VENDORSPLIT[] VENDORITEMSPLITDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_WITHTAX[] WITHTAXDATA,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out string INVOICEDOCNUMBER) {
            // ADDRESSDATA and HEADERDATA are sent but, being plain inputs, never come back; a SOAP
            // fault thrown by Invoke leaves every ref array and the out string untouched.
            object[] results = this.Invoke("MI_InvoiceParking_os", new object[] { ADDRESSDATA, HEADERDATA, ACCOUNTINGDATA, GLACCOUNTDATA, ITEMDATA, MATERIALDATA, RETURN, TAXDATA, VENDORITEMSPLITDATA, WITHTAXDATA });
            // Because the method returns a value, the results array puts that value first, so the
            // eight ref arrays sit at indexes 1 to 8 and INVOICEDOCNUMBER at 9. This is one place
            // further along than in the get-detail client, where index 0 is the first array.
            ACCOUNTINGDATA = ((BAPI_INCINV_CREATE_ACCOUNT[])(results[1]));
            GLACCOUNTDATA = ((BAPI_INCINV_CREATE_GL_ACCOUNT[])(results[2]));
            ITEMDATA = ((BAPI_INCINV_CREATE_ITEM[])(results[3]));
            MATERIALDATA = ((BAPI_INCINV_CREATE_MATERIAL[])(results[4]));
            // RETURN is replaced by whatever rows the response holds, so rows the caller passed in
            // are kept only if the service sends them back.
            RETURN = ((BAPIRET2[])(results[5]));
            TAXDATA = ((BAPI_INCINV_CREATE_TAX[])(results[6]));
            VENDORITEMSPLITDATA = ((BAPI_INCINV_CREATE_VENDORSPLIT[])(results[7]));
            WITHTAXDATA = ((BAPI_INCINV_CREATE_WITHTAX[])(results[8]));
            INVOICEDOCNUMBER = ((string)(results[9]));
            // The return value is cast from index 0, so if the response has no FISCALYEAR element
            // the method returns null.
            return ((string)(results[0]));
        }
    }
}
