/*
 * Fetches one purchase order in a single blocking SOAP call and copies the reply into the caller's
 * variables. The constructor takes the endpoint from the application settings. MI_POGetDetail_os
 * sends eleven string inputs and fifteen table arrays as one wrapped, document-literal request,
 * and Invoke returns the fifteen tables and the header as an object array that is read by
 * position. Each ref array the caller passes is sent too and is then replaced by the one parsed
 * from the reply. The method relies on the signature order, the Invoke arguments and the result
 * indices staying in step.
 */
namespace Meldanix.SAP.POReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the XI service MI_POGetDetail_os, which reads one purchase order through the SAP
    /// function BAPI_PO_GETDETAIL: the flags choose which item tables SAP fills, the tables come
    /// back through the ref arrays and the header through PO_HEADER. Built as its sibling
    /// MI_InternalOrderGetDetail_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_POGetDetail_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/POGetDetail")]
    public class MI_POGetDetail_osService : SoapHttpClientProtocol {

        /// <summary>
        /// The endpoint is read from the application settings for each new instance; setting Url
        /// afterwards changes only that instance.
        /// </summary>
        public MI_POGetDetail_osService() {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_POReference_MI_POGetDetail_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="BAPI_PO_GETDETAIL", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="BAPI_PO_GETDETAIL.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void MI_POGetDetail_os(
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string ACCOUNT_ASSIGNMENT,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string CONFIRMATIONS,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string EXTENSIONS,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string HEADER_TEXTS,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string HISTORY,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string ITEMS,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string ITEM_TEXTS,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string PURCHASEORDER,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string SCHEDULES,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string SERVICES,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string SERVICE_TEXTS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIPAREX[] EXTENSIONOUT,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEKKOTX[] PO_HEADER_TEXTS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEKPO[] PO_ITEMS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEKKN[] PO_ITEM_ACCOUNT_ASSIGNMENT,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEKES[] PO_ITEM_CONFIRMATIONS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESUC[] PO_ITEM_CONTRACT_LIMITS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEKBE[] PO_ITEM_HISTORY,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEKBES[] PO_ITEM_HISTORY_TOTALS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESUH[] PO_ITEM_LIMITS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEKET[] PO_ITEM_SCHEDULES,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESLL[] PO_ITEM_SERVICES,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESKL[] PO_ITEM_SRV_ACCASS_VALUES,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEKPOTX[] PO_ITEM_TEXTS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESLLTX[] PO_SERVICES_TEXTS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIRETURN[] RETURN,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out BAPIEKKOL PO_HEADER) {
            // The first argument must equal the method name, because Invoke uses it to look up the
            // method's SOAP and XML attributes. The array holds 26 inputs in signature order: the
            // eleven strings, then the fifteen tables. PO_HEADER is an out parameter, so it is not
            // sent. A fault makes Invoke throw before any assignment below, so the caller's arrays
            // are left as they were.
            object[] results = this.Invoke("MI_POGetDetail_os", new object[] { ACCOUNT_ASSIGNMENT, CONFIRMATIONS, EXTENSIONS, HEADER_TEXTS, HISTORY, ITEMS, ITEM_TEXTS, PURCHASEORDER, SCHEDULES, SERVICES, SERVICE_TEXTS, EXTENSIONOUT, PO_HEADER_TEXTS, PO_ITEMS, PO_ITEM_ACCOUNT_ASSIGNMENT, PO_ITEM_CONFIRMATIONS, PO_ITEM_CONTRACT_LIMITS, PO_ITEM_HISTORY, PO_ITEM_HISTORY_TOTALS, PO_ITEM_LIMITS, PO_ITEM_SCHEDULES, PO_ITEM_SERVICES, PO_ITEM_SRV_ACCASS_VALUES, PO_ITEM_TEXTS, PO_SERVICES_TEXTS, RETURN });
            // The tables come back in declaration order starting at index 0. EXTENSIONOUT is index
            // 0 here though it was the twelfth value sent, an offset of eleven that holds for
            // every table. Each cast must match the parameter's array type or it throws.
            EXTENSIONOUT = ((BAPIPAREX[])(results[0]));
            PO_HEADER_TEXTS = ((BAPIEKKOTX[])(results[1]));
            PO_ITEMS = ((BAPIEKPO[])(results[2]));
            PO_ITEM_ACCOUNT_ASSIGNMENT = ((BAPIEKKN[])(results[3]));
            PO_ITEM_CONFIRMATIONS = ((BAPIEKES[])(results[4]));
            PO_ITEM_CONTRACT_LIMITS = ((BAPIESUC[])(results[5]));
            PO_ITEM_HISTORY = ((BAPIEKBE[])(results[6]));
            PO_ITEM_HISTORY_TOTALS = ((BAPIEKBES[])(results[7]));
            PO_ITEM_LIMITS = ((BAPIESUH[])(results[8]));
            PO_ITEM_SCHEDULES = ((BAPIEKET[])(results[9]));
            PO_ITEM_SERVICES = ((BAPIESLL[])(results[10]));
            // This table and the two text tables after it use this namespace's subclasses, so
            // their rows can be handled as the common structures those types inherit from.
            PO_ITEM_SRV_ACCASS_VALUES = ((BAPIESKL[])(results[11]));
            PO_ITEM_TEXTS = ((BAPIEKPOTX[])(results[12]));
            PO_SERVICES_TEXTS = ((BAPIESLLTX[])(results[13]));
            // RETURN rows are this namespace's BAPIRETURN, not the BAPIRET2 rows of the creation
            // service, so the message rows of the two services are different types.
            RETURN = ((BAPIRETURN[])(results[14]));
            // PO_HEADER is the only out value and comes last, at index 15, after the fifteen
            // tables at indices 0 to 14. Adding a table or moving PO_HEADER in the signature
            // changes that index and breaks this cast.
            PO_HEADER = ((BAPIEKKOL)(results[15]));
        }
    }
}
