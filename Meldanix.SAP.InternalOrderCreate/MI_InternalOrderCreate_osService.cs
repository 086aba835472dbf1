/*
 * Sends the five request values in one SOAP call and writes the reply back into the caller's
 * variables. The constructor takes the endpoint from the application settings. The call passes its
 * values to Invoke in parameter order and unpacks the response array by position.
 */
namespace Meldanix.SAP.InternalOrderCreate {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the XI service MI_InternalOrderCreate_os, which creates an internal order through
    /// the SAP function BAPI_INTERNALORDER_CREATE from the master data; the messages come back in
    /// RETURN and the new order number in ORDERID. Built as its sibling
    /// MI_InternalOrderGetDetail_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_InternalOrderCreate_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/InternalOrderCreate")]
    public class MI_InternalOrderCreate_osService : SoapHttpClientProtocol {

        public MI_InternalOrderCreate_osService() {
            // The setting is read each time an instance is built, so a changed setting reaches new
            // clients without code changes; Url can still be reassigned before the call.
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_InternalOrderCreate_MI_InternalOrderCreate_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="BAPI_INTERNALORDER_CREATE", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="BAPI_INTERNALORDER_CREATE.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void MI_InternalOrderCreate_os(
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPI2075_7 I_MASTER_DATA,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string AUTOM_TRIGGER,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIPAREX[] EXTENSIONIN,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIRET2[] RETURN,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPI2075_6[] RELATIONS_TO_COPY,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out string ORDERID) {
            // A SOAP fault or transport error throws out of Invoke before any assignment below, so
            // the caller's ref variables keep the values they had.
            object[] results = this.Invoke("MI_InternalOrderCreate_os", new object[] { I_MASTER_DATA, AUTOM_TRIGGER, EXTENSIONIN, RETURN, RELATIONS_TO_COPY });
            // results holds only the ref and out values, in parameter order, so index 0 is
            // EXTENSIONIN, not I_MASTER_DATA.
            EXTENSIONIN = ((BAPIPAREX[])(results[0]));
            RETURN = ((BAPIRET2[])(results[1]));
            RELATIONS_TO_COPY = ((BAPI2075_6[])(results[2]));
            // ORDERID has no slot in the request array; it comes back only as the fourth result.
            ORDERID = ((string)(results[3]));
        }
    }
}
