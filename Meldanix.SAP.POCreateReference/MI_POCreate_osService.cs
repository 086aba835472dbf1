/*
 * Sends one purchase-order creation request as a single blocking SOAP call and copies the reply
 * back into the caller's variables. The constructor points the proxy at the endpoint held in the
 * application settings. MI_POCreate_os then packs the thirteen scalar and structure inputs and the
 * thirty-one table arrays into one wrapped, document-literal request, and Invoke returns the
 * parsed reply as an object array. Each table array the caller passes is sent and then replaced by
 * the array read from the reply, while the two out values come only from the reply. The results
 * are read by position, so the signature order and the casts must stay in step.
 */
namespace Meldanix.SAP.POCreateReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the XI service MI_POCreate_os, which creates a purchase order through the SAP
    /// function BAPI_PO_CREATE1: header, vendor address and import/export header go in as
    /// structures, every table by ref, and the new order number comes back in EXPPURCHASEORDER.
    /// Built as its sibling MI_InternalOrderGetDetail_osService.
    /// </summary>
    [WebServiceBindingAttribute(Name="MI_POCreate_osBinding", Namespace="http://soap-bridge.example/xi/SOAP2RFC/POCreate")]
    public class MI_POCreate_osService : SoapHttpClientProtocol {

        /// <summary>
        /// Each new proxy reads its endpoint from the application settings when it is built;
        /// assigning Url afterwards redirects only that instance's calls and leaves the setting
        /// unchanged.
        /// </summary>
        public MI_POCreate_osService() {
            this.Url = global::Meldanix.SAP.Properties.Settings.Default.Meldanix_SAP_POCreateReference_MI_POCreate_osService;
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://sap.com/xi/WebService/soap1.1", RequestElementName="BAPI_PO_CREATE1", RequestNamespace="urn:sap-com:document:sap:rfc:functions", ResponseElementName="BAPI_PO_CREATE1.Response", ResponseNamespace="urn:sap-com:document:sap:rfc:functions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void MI_POCreate_os(
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string MEMORY_COMPLETE,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string MEMORY_UNCOMPLETE,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string NO_AUTHORITY,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string NO_MESSAGE_REQ,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string NO_MESSAGING,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string NO_PRICE_FROM_PO,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPIMEPOADDRVENDOR POADDRVENDOR,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPIEIKP POEXPIMPHEADER,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPIEIKPX POEXPIMPHEADERX,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPIMEPOHEADER POHEADER,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPIMEPOHEADERX POHEADERX,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] string TESTRUN,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] BAPIMEDCM VERSIONS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEDCM_ALLVERSIONS[] ALLVERSIONS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIPAREX[] EXTENSIONIN,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIPAREX[] EXTENSIONOUT,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOACCOUNT[] POACCOUNT,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOACCOUNTPROFITSEGMENT[] POACCOUNTPROFITSEGMENT,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOACCOUNTX[] POACCOUNTX,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOADDRDELIVERY[] POADDRDELIVERY,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOCOMPONENT[] POCOMPONENTS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOCOMPONENTX[] POCOMPONENTSX,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOCOND[] POCOND,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOCONDHEADER[] POCONDHEADER,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOCONDHEADERX[] POCONDHEADERX,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOCONDX[] POCONDX,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESUCC[] POCONTRACTLIMITS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEIPO[] POEXPIMPITEM,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEIPOX[] POEXPIMPITEMX,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOITEM[] POITEM,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOITEMX[] POITEMX,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESUHC[] POLIMITS,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIEKKOP[] POPARTNER,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOSCHEDULE[] POSCHEDULE,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOSCHEDULX[] POSCHEDULEX,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESLLC[] POSERVICES,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESLLTX[] POSERVICESTEXT,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIITEMSHIP[] POSHIPPING,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOSHIPPEXP[] POSHIPPINGEXP,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIITEMSHIPX[] POSHIPPINGX,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIESKLC[] POSRVACCESSVALUES,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOTEXTHEADER[] POTEXTHEADER,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIMEPOTEXT[] POTEXTITEM,
            [XmlArray(Form=XmlSchemaForm.Unqualified)] [XmlArrayItem("item", Form=XmlSchemaForm.Unqualified, IsNullable=false)] ref BAPIRET2[] RETURN,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out BAPIEIKP EXPPOEXPIMPHEADER,
            [XmlElement(Form=XmlSchemaForm.Unqualified)] out string EXPPURCHASEORDER) {
            // Invoke finds this method by the name it is given and reads its SOAP and XML
            // attributes by reflection, so the string must equal the method's own name. The array
            // must list the inputs in signature order: the thirteen scalars and structures, then
            // the thirty-one tables, 44 entries in all; the out parameters are not sent. A SOAP
            // fault makes Invoke throw before any assignment below, so the caller's arrays are
            // left as they were.
            object[] results = this.Invoke("MI_POCreate_os", new object[] { MEMORY_COMPLETE, MEMORY_UNCOMPLETE, NO_AUTHORITY, NO_MESSAGE_REQ, NO_MESSAGING, NO_PRICE_FROM_PO, POADDRVENDOR, POEXPIMPHEADER, POEXPIMPHEADERX, POHEADER, POHEADERX, TESTRUN, VERSIONS, ALLVERSIONS, EXTENSIONIN, EXTENSIONOUT, POACCOUNT, POACCOUNTPROFITSEGMENT, POACCOUNTX, POADDRDELIVERY, POCOMPONENTS, POCOMPONENTSX, POCOND, POCONDHEADER, POCONDHEADERX, POCONDX, POCONTRACTLIMITS, POEXPIMPITEM, POEXPIMPITEMX, POITEM, POITEMX, POLIMITS, POPARTNER, POSCHEDULE, POSCHEDULEX, POSERVICES, POSERVICESTEXT, POSHIPPING, POSHIPPINGEXP, POSHIPPINGX, POSRVACCESSVALUES, POTEXTHEADER, POTEXTITEM, RETURN });
            // The reply values come back in declaration order, with the ref tables first and the
            // out values last. ALLVERSIONS is index 0 because it is the first ref parameter, even
            // though it was the fourteenth value sent. Each cast must name the parameter's own
            // array type, or it throws InvalidCastException. Assigning replaces the caller's
            // reference, so the array handed in is not the one the caller holds afterwards.
            ALLVERSIONS = ((BAPIMEDCM_ALLVERSIONS[])(results[0]));
            EXTENSIONIN = ((BAPIPAREX[])(results[1]));
            EXTENSIONOUT = ((BAPIPAREX[])(results[2]));
            POACCOUNT = ((BAPIMEPOACCOUNT[])(results[3]));
            POACCOUNTPROFITSEGMENT = ((BAPIMEPOACCOUNTPROFITSEGMENT[])(results[4]));
            POACCOUNTX = ((BAPIMEPOACCOUNTX[])(results[5]));
            POADDRDELIVERY = ((BAPIMEPOADDRDELIVERY[])(results[6]));
            POCOMPONENTS = ((BAPIMEPOCOMPONENT[])(results[7]));
            POCOMPONENTSX = ((BAPIMEPOCOMPONENTX[])(results[8]));
            POCOND = ((BAPIMEPOCOND[])(results[9]));
            POCONDHEADER = ((BAPIMEPOCONDHEADER[])(results[10]));
            POCONDHEADERX = ((BAPIMEPOCONDHEADERX[])(results[11]));
            POCONDX = ((BAPIMEPOCONDX[])(results[12]));
            POCONTRACTLIMITS = ((BAPIESUCC[])(results[13]));
            POEXPIMPITEM = ((BAPIEIPO[])(results[14]));
            POEXPIMPITEMX = ((BAPIEIPOX[])(results[15]));
            // POITEM is index 16 here but index 29 in the request array, because the 13 non-table
            // inputs come first there; that offset of 13 holds for every table.
            POITEM = ((BAPIMEPOITEM[])(results[16]));
            POITEMX = ((BAPIMEPOITEMX[])(results[17]));
            POLIMITS = ((BAPIESUHC[])(results[18]));
            POPARTNER = ((BAPIEKKOP[])(results[19]));
            POSCHEDULE = ((BAPIMEPOSCHEDULE[])(results[20]));
            POSCHEDULEX = ((BAPIMEPOSCHEDULX[])(results[21]));
            POSERVICES = ((BAPIESLLC[])(results[22]));
            POSERVICESTEXT = ((BAPIESLLTX[])(results[23]));
            POSHIPPING = ((BAPIITEMSHIP[])(results[24]));
            POSHIPPINGEXP = ((BAPIMEPOSHIPPEXP[])(results[25]));
            // POSHIPPINGX resolves to this namespace's BAPIITEMSHIPX, so the rows read back are of
            // that derived type and can be passed on as the common structure it inherits from.
            POSHIPPINGX = ((BAPIITEMSHIPX[])(results[26]));
            POSRVACCESSVALUES = ((BAPIESKLC[])(results[27]));
            // The text header and item tables likewise use this namespace's subclasses, so their
            // rows can be handed on as the common structures those types inherit from.
            POTEXTHEADER = ((BAPIMEPOTEXTHEADER[])(results[28]));
            POTEXTITEM = ((BAPIMEPOTEXT[])(results[29]));
            // RETURN here holds this namespace's BAPIRET2 rows, which carry ID, NUMBER, PARAMETER,
            // ROW, FIELD and SYSTEM alongside the message fields. The detail service returns
            // BAPIRETURN rows instead, so the message rows of the two services are different
            // types.
            RETURN = ((BAPIRET2[])(results[30]));
            // The out values follow every table. With 31 ref parameters before them, index 31 is
            // the export/import header and index 32 is the order number string; adding or removing
            // a table shifts both indices.
            EXPPOEXPIMPHEADER = ((BAPIEIKP)(results[31]));
            EXPPURCHASEORDER = ((string)(results[32]));
        }
    }
}
