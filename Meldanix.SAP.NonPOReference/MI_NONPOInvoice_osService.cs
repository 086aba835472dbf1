/*
 * Posts one vendor invoice through the NONPOInvoice SOAP endpoint. CUSTOMERCPD and DOCUMENTHEADER
 * go out once, ten table arrays go out and come back through ref parameters, and three key strings
 * arrive through out parameters. Because the method returns void, the reply array has no slot for
 * a return value and its indices begin with the first ref table. The POInvoice client differs
 * here, since its index 0 is the fiscal year. The endpoint comes from the application settings
 * when the client is built.
 */
namespace Meldanix.SAP.NonPOReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the XI service MI_NONPOInvoice_os, which posts a vendor invoice without purchase
    /// order through the SAP function BAPI_ACC_INVOICE_RECEIPT_POST: the new document's key comes
    /// back in OBJ_KEY, OBJ_SYS and OBJ_TYPE, the messages in RETURN. Built as its sibling
    /// MI_InternalOrderGetDetail_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_NONPOInvoice_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/NONPOInvoice")]
    public class MI_NONPOInvoice_osService : SoapHttpClientProtocol {

        /// <summary>
        /// Copies the configured address into Url once, so a settings change later does not affect
        /// this instance.
        /// </summary>
        public MI_NONPOInvoice_osService() {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_NonPOReference_MI_NONPOInvoice_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="BAPI_ACC_INVOICE_RECEIPT_POST", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="BAPI_ACC_INVOICE_RECEIPT_POST.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void MI_NONPOInvoice_os(
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPIACPA00 CUSTOMERCPD,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPIACHE03 DOCUMENTHEADER,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIACGL03[] ACCOUNTGL,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIACAP03[] ACCOUNTPAYABLE,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIACTX01[] ACCOUNTTAX,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIACKECR[] CRITERIA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIACCR01[] CURRENCYAMOUNT,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEXTC[] EXTENSION1,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIACCRPO[] PURCHASEAMOUNT,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIACPO00[] PURCHASEORDER,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIRET2[] RETURN,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIACKEVA[] VALUEFIELD,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out string OBJ_KEY,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out string OBJ_SYS,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out string OBJ_TYPE) {
            // The twelve inputs go out in the order of the parameter list. CUSTOMERCPD and
            // DOCUMENTHEADER are request-only and have no slot in results. Any fault throws here,
            // before any ref or out argument is touched.
            object[] results = this.Invoke("MI_NONPOInvoice_os", new object[] { CUSTOMERCPD, DOCUMENTHEADER, ACCOUNTGL, ACCOUNTPAYABLE, ACCOUNTTAX, CRITERIA, CURRENCYAMOUNT, EXTENSION1, PURCHASEAMOUNT, PURCHASEORDER, RETURN, VALUEFIELD });
            // With no return value, ACCOUNTGL is at index 0, and each later ref array follows the
            // declaration order. Inserting a parameter would shift every index below.
            ACCOUNTGL = ((BAPIACGL03[])(results[0]));
            ACCOUNTPAYABLE = ((BAPIACAP03[])(results[1]));
            ACCOUNTTAX = ((BAPIACTX01[])(results[2]));
            CRITERIA = ((BAPIACKECR[])(results[3]));
            CURRENCYAMOUNT = ((BAPIACCR01[])(results[4]));
            EXTENSION1 = ((BAPIEXTC[])(results[5]));
            PURCHASEAMOUNT = ((BAPIACCRPO[])(results[6]));
            PURCHASEORDER = ((BAPIACPO00[])(results[7]));
            // The caller's RETURN array is replaced by the reply's rows, not merged with them.
            RETURN = ((BAPIRET2[])(results[8]));
            // VALUEFIELD comes back as rows of this namespace's BAPIACKEVA, not the shared
            // SAPTypes structure.
            VALUEFIELD = ((BAPIACKEVA[])(results[9]));
            // The out strings follow the ten ref arrays, at indices 10, 11 and 12, in that order.
            OBJ_KEY = ((string)(results[10]));
            OBJ_SYS = ((string)(results[11]));
            OBJ_TYPE = ((string)(results[12]));
        }
    }
}
