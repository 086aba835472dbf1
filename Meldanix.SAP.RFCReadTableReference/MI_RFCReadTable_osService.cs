/*
 * Makes one wrapped, literal SOAP call that sends the read parameters with the three tables and
 * returns them changed. The endpoint is read from application settings when the client is built.
 * The call goes through SoapHttpClientProtocol.Invoke, and the replies are copied back into the
 * caller's ref arrays.
 */
namespace Meldanix.SAP.RFCReadTableReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the XI service MI_RFCReadTable_os, which reads rows of one SAP table through the
    /// function RFC_READ_TABLE: the rows come back in DATA, and FIELDS comes back with each field's
    /// offset and length. Built as its sibling MI_InternalOrderGetDetail_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_RFCReadTable_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/RFCReadTable")]
    public class MI_RFCReadTable_osService : SoapHttpClientProtocol {

        public MI_RFCReadTable_osService() {
            // The endpoint comes from the project settings. To point one client elsewhere, assign
            // Url after construction.
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_RFCReadTableReference_MI_RFCReadTable_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="RFC_READ_TABLE", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="RFC_READ_TABLE.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void MI_RFCReadTable_os(
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string DELIMITER,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string NO_DATA,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string QUERY_TABLE,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] int ROWCOUNT,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] int ROWSKIPS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref TAB512[] DATA,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref RFC_DB_FLD[] FIELDS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref RFC_DB_OPT[] OPTIONS) {
            // Invoke serializes these arguments in the order of the method's parameters. Because
            // the method is void, results holds only the ref values, in parameter order.
            object[] results = this.Invoke("MI_RFCReadTable_os", new object[] { DELIMITER, NO_DATA, QUERY_TABLE, ROWCOUNT, ROWSKIPS, DATA, FIELDS, OPTIONS });
            // Each cast replaces the caller's array with the response's array. Results 0, 1 and 2
            // follow the order of the DATA, FIELDS and OPTIONS parameters, so reordering those
            // parameters means changing these indexes too.
            DATA = ((TAB512[])(results[0]));
            FIELDS = ((RFC_DB_FLD[])(results[1]));
            OPTIONS = ((RFC_DB_OPT[])(results[2]));
        }
    }
}
