/*
 * Makes one blocking SOAP call over HTTP. The constructor takes the endpoint URL from application
 * settings, and the method sends the fiscal year, the document number and eight table arrays as
 * one wrapped request. It then replaces the caller's ref arrays with the arrays from the response
 * and sets the out header, so the array objects the caller passed in are not filled in place.
 */
namespace Meldanix.SAP.InvoiceGetDetailReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the XI service MI_IncomingInvoiceGetDetail_os, which reads one incoming invoice
    /// through the SAP function BAPI_INCINV_GETDETAIL: the tables come back through the ref arrays
    /// and the header in HEADERDATA. Built as its sibling MI_InternalOrderGetDetail_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_IncomingInvoiceGetDetail_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/IncomingInvoiceGetDetail")]
    public class MI_IncomingInvoiceGetDetail_osService : SoapHttpClientProtocol {

        /// <summary>
        /// The URL is read from Settings once, at construction, and setting Url on an instance
        /// afterwards redirects only that instance's later calls.
        /// </summary>
        public MI_IncomingInvoiceGetDetail_osService() {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_InvoiceGetDetailReference_MI_IncomingInvoiceGetDetail_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="BAPI_INCINV_GETDETAIL", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="BAPI_INCINV_GETDETAIL.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void MI_IncomingInvoiceGetDetail_os(
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string FISCALYEAR,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string INVOICEDOCNUMBER,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_DETAIL_ACCOUNT[] ACCOUNTINGDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_DETAIL_GL_ACCOUNT[] GLACCOUNTDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_DETAIL_ITEM[] ITEMDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_DETAIL_MATERIAL[] MATERIALDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIRET2[] RETURN,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_DETAIL_TAX[] TAXDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_DETAIL_VENDORSPLIT[] VENDORITEMSPLITDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_DETAIL_WITHTAX[] WITHTAXDATA,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out BAPI_INCINV_DETAIL_HEADER HEADERDATA) {
            // Invoke serializes the ten input values under the request element named in the
            // attribute and blocks until the response arrives; a SOAP fault from the service is
            // raised as an exception here, before any ref or out parameter is reassigned.
            object[] results = this.Invoke("MI_IncomingInvoiceGetDetail_os", new object[] { FISCALYEAR, INVOICEDOCNUMBER, ACCOUNTINGDATA, GLACCOUNTDATA, ITEMDATA, MATERIALDATA, RETURN, TAXDATA, VENDORITEMSPLITDATA, WITHTAXDATA });
            // The results array holds only the response's ref and out values, in declaration order
            // and without the two string inputs: the eight arrays sit at indexes 0 to 7 and the
            // header at 8. Adding or reordering a parameter shifts these indexes.
            ACCOUNTINGDATA = ((BAPI_INCINV_DETAIL_ACCOUNT[])(results[0]));
            GLACCOUNTDATA = ((BAPI_INCINV_DETAIL_GL_ACCOUNT[])(results[1]));
            ITEMDATA = ((BAPI_INCINV_DETAIL_ITEM[])(results[2]));
            MATERIALDATA = ((BAPI_INCINV_DETAIL_MATERIAL[])(results[3]));
            RETURN = ((BAPIRET2[])(results[4]));
            TAXDATA = ((BAPI_INCINV_DETAIL_TAX[])(results[5]));
            VENDORITEMSPLITDATA = ((BAPI_INCINV_DETAIL_VENDORSPLIT[])(results[6]));
            WITHTAXDATA = ((BAPI_INCINV_DETAIL_WITHTAX[])(results[7]));
            // HEADERDATA is the only pure out value, so it comes last; if the response omits a
            // table's element, that ref array comes back null rather than as a zero-length array.
            HEADERDATA = ((BAPI_INCINV_DETAIL_HEADER)(results[8]));
        }
    }
}
