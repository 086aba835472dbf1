/*
 * Sends one incoming invoice to the POInvoice SOAP endpoint per call and reads back the posting
 * result. ADDRESSDATA and HEADERDATA go out as single structures, and nine table arrays go out and
 * come back through ref parameters. The endpoint address is copied from the application settings
 * when the client is built and can be replaced through Url before a call. After a successful call
 * every ref array holds the rows from the reply, not the caller's input.
 */
namespace Meldanix.SAP.InvoiceReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the XI service MI_POInvoice_os, which posts an incoming invoice through the SAP
    /// function BAPI_INCINV_CREATE1: the fiscal year is the return value and the document number
    /// comes back in INVOICEDOCNUMBER. Built as its sibling MI_InternalOrderGetDetail_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_POInvoice_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/POInvoice")]
    public class MI_POInvoice_osService : SoapHttpClientProtocol {

        /// <summary>
        /// Reads the settings value once, so a later change to that setting does not reach an
        /// instance already built.
        /// </summary>
        public MI_POInvoice_osService() {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_InvoiceReference_MI_POInvoice_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="BAPI_INCINV_CREATE1", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="BAPI_INCINV_CREATE1.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElement("FISCALYEAR", Form=XmlSchemaForm.Unqualified)]
        public string MI_POInvoice_os(
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPI_INCINV_CREATE_ADDRESSDATA ADDRESSDATA,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPI_INCINV_CREATE_HEADER HEADERDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_ACCOUNT[] ACCOUNTINGDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIPAREX[] EXTENSIONIN,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_GL_ACCOUNT[] GLACCOUNTDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_ITEM[] ITEMDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_MATERIAL[] MATERIALDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIRET2[] RETURN,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_TAX[] TAXDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_VENDORSPLIT[] VENDORITEMSPLITDATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI_INCINV_CREATE_WITHTAX[] WITHTAXDATA,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out string INVOICEDOCNUMBER) {
            // Invoke serializes the eleven inputs, in this array order, inside the wrapped
            // BAPI_INCINV_CREATE1 element. A SOAP fault or transport error throws here, before any
            // assignment below, so the caller's ref arrays and out variable keep their earlier
            // values.
            object[] results = this.Invoke("MI_POInvoice_os", new object[] { ADDRESSDATA, HEADERDATA, ACCOUNTINGDATA, EXTENSIONIN, GLACCOUNTDATA, ITEMDATA, MATERIALDATA, RETURN, TAXDATA, VENDORITEMSPLITDATA, WITHTAXDATA });
            // Index 0 holds the FISCALYEAR return value, so the ref arrays start at 1 and follow
            // the order of the parameter list. Reordering the parameters would shift every index
            // below.
            ACCOUNTINGDATA = ((BAPI_INCINV_CREATE_ACCOUNT[])(results[1]));
            EXTENSIONIN = ((BAPIPAREX[])(results[2]));
            GLACCOUNTDATA = ((BAPI_INCINV_CREATE_GL_ACCOUNT[])(results[3]));
            ITEMDATA = ((BAPI_INCINV_CREATE_ITEM[])(results[4]));
            MATERIALDATA = ((BAPI_INCINV_CREATE_MATERIAL[])(results[5]));
            // RETURN is overwritten with the reply's array, so rows the caller passed in are not
            // kept alongside the new ones.
            RETURN = ((BAPIRET2[])(results[6]));
            TAXDATA = ((BAPI_INCINV_CREATE_TAX[])(results[7]));
            VENDORITEMSPLITDATA = ((BAPI_INCINV_CREATE_VENDORSPLIT[])(results[8]));
            WITHTAXDATA = ((BAPI_INCINV_CREATE_WITHTAX[])(results[9]));
            // The single out value comes after all nine ref arrays, at index 10.
            INVOICEDOCNUMBER = ((string)(results[10]));
            // The return value sits at index 0 but is read last, because C# requires the out
            // parameter to be set before the method returns.
            return ((string)(results[0]));
        }
    }
}
