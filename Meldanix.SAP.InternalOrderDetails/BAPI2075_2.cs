/*
 * Carries one BAPI2075_2 record between XmlSerializer and the service's SOAP body: each public
 * property wraps a private field and maps to a child element named after the property. When
 * reading, the serializer calls a setter for each element it finds and leaves the rest at their
 * defaults; when writing, it reads the getters. Every property but ESTIMATED_COSTS is a string, so
 * its text passes through with no parsing. ESTIMATED_COSTS is a decimal and is parsed as XML
 * Schema decimal text. No property depends on another or on the order of calls.
 */
namespace Meldanix.SAP.InternalOrderDetails {
    using System.Xml.Serialization;

    /// <summary>
    /// The BAPI2075_2 structure as the XI service sends it; element names as in
    /// Meldanix.SAPIntegration.Common.SAPTypes.BAPI2075_2, which RFCDataUtil maps it onto.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPI2075_2 {
        
        /// <summary>
        /// Null until a setter runs, and a response without an ORDER element leaves it null, so
        /// code reading ORDER has to allow for null as well as "".
        /// </summary>
        private string oRDERField;
        
        /// <summary>
        /// Each string store keeps the text exactly as read: nothing in this class pads, trims or
        /// checks the length of a value, in either direction.
        /// </summary>
        private string oRDER_TYPEField;
        
        private string oRDER_NAMEField;
        
        private string eXT_ORD_NOField;
        
        private string oBJECT_NOField;
        
        private string cO_AREAField;
        
        private string cOMP_CODEField;
        
        private string bUS_AREAField;
        
        private string pLANTField;
        
        private string pROFIT_CTRField;
        
        private string rESPCCTRField;
        
        /// <summary>
        /// WBS_ELEM and WBS_ELEMENT_EXT are separate elements with separate stores; filling one
        /// leaves the other untouched, and nothing here keeps the two consistent.
        /// </summary>
        private string wBS_ELEMField;
        
        private string wBS_ELEMENT_EXTField;
        
        private string rEQUEST_CCTRField;
        
        private string rEQU_COMP_CODEField;
        
        private string sALES_ORDField;
        
        private string s_ORD_ITEMField;
        
        private string tAXJURCODEField;
        
        private string cCTR_POSTEDField;
        
        /// <summary>
        /// The decimal amount in ESTIMATED_COSTS holds no currency of its own, and nothing in this
        /// class links it to the CURRENCY value.
        /// </summary>
        private string cURRENCYField;
        
        private string cSTG_SHEETField;
        
        private string oVERHEAD_KEYField;
        
        private string rES_ANAL_KEYField;
        
        private string iNTEREST_PROFField;
        
        private string aPPLICANTField;
        
        private string aPPLICANT_PHONEField;
        
        private string pERSON_RESPField;
        
        private string pERSON_RESP_PHONEField;
        
        /// <summary>
        /// As a decimal this starts at 0 rather than null, so a response that omits ESTIMATED_COSTS
        /// and one that sends 0 leave the same value here.
        /// </summary>
        private decimal eSTIMATED_COSTSField;
        
        /// <summary>
        /// The date-named fields are strings, so the serializer does no date conversion. Whatever
        /// text arrives, or "" for an empty element, is stored unchanged, and any parsing is up to
        /// the caller.
        /// </summary>
        private string aPPLICATION_DATEField;
        
        private string dEPARTMENTField;
        
        private string dATE_WORK_BEGINSField;
        
        /// <summary>
        /// DATE_WORK_BEGINS and DATE_WORK_ENDS are stored independently; nothing checks that one
        /// comes before the other.
        /// </summary>
        private string dATE_WORK_ENDSField;
        
        private string wORK_PERMITField;
        
        private string pROCESSING_GROUPField;
        
        private string pLN_RELEASEField;
        
        private string pLN_COMPLETIONField;
        
        private string pLN_CLOSEField;
        
        private string rEQUEST_ORDERField;
        
        private string fUNC_AREAField;
        
        /// <summary>
        /// Because of SerializableAttribute, runtime serialization such as BinaryFormatter works on
        /// these private field names. Renaming a field changes that form, while the XML form, which
        /// follows the property names, stays the same.
        /// </summary>
        private string fUNC_AREA_LONGField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDER {
            // Returns the stored reference with no fallback, so an absent element reads as null
            // and an empty one as "".
            get {
                return this.oRDERField;
            }
            set {
                // Stores the value as given. When serializing, a null here makes the serializer
                // omit the ORDER element, because the element is not marked nullable, while ""
                // writes an empty ORDER element, so the two produce different XML.
                this.oRDERField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDER_TYPE {
            get {
                return this.oRDER_TYPEField;
            }
            set {
                // The element name comes from the property, not the field. Renaming ORDER_TYPE
                // changes the XML element and breaks the name match with the structure this class
                // mirrors, while renaming oRDER_TYPEField changes nothing in the XML.
                this.oRDER_TYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDER_NAME {
            get {
                return this.oRDER_NAMEField;
            }
            set {
                this.oRDER_NAMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXT_ORD_NO {
            get {
                return this.eXT_ORD_NOField;
            }
            set {
                this.eXT_ORD_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OBJECT_NO {
            get {
                return this.oBJECT_NOField;
            }
            set {
                this.oBJECT_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CO_AREA {
            get {
                return this.cO_AREAField;
            }
            set {
                // Runs during deserialization only for a CO_AREA element without a namespace, as
                // the Unqualified form requires; a CO_AREA element placed in the urn namespace is
                // skipped as unknown and the field stays null.
                this.cO_AREAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COMP_CODE {
            get {
                return this.cOMP_CODEField;
            }
            set {
                this.cOMP_CODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BUS_AREA {
            get {
                return this.bUS_AREAField;
            }
            set {
                this.bUS_AREAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLANT {
            get {
                return this.pLANTField;
            }
            set {
                this.pLANTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROFIT_CTR {
            get {
                return this.pROFIT_CTRField;
            }
            set {
                this.pROFIT_CTRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RESPCCTR {
            get {
                return this.rESPCCTRField;
            }
            set {
                this.rESPCCTRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WBS_ELEM {
            get {
                return this.wBS_ELEMField;
            }
            set {
                this.wBS_ELEMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WBS_ELEMENT_EXT {
            get {
                return this.wBS_ELEMENT_EXTField;
            }
            set {
                this.wBS_ELEMENT_EXTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REQUEST_CCTR {
            get {
                return this.rEQUEST_CCTRField;
            }
            set {
                this.rEQUEST_CCTRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REQU_COMP_CODE {
            get {
                return this.rEQU_COMP_CODEField;
            }
            set {
                this.rEQU_COMP_CODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SALES_ORD {
            get {
                return this.sALES_ORDField;
            }
            set {
                this.sALES_ORDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string S_ORD_ITEM {
            get {
                // Because the value is a string, text such as "000010" round-trips unchanged; a
                // numeric property would have read it as 10 and written "10".
                return this.s_ORD_ITEMField;
            }
            set {
                this.s_ORD_ITEMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAXJURCODE {
            get {
                return this.tAXJURCODEField;
            }
            set {
                this.tAXJURCODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CCTR_POSTED {
            get {
                return this.cCTR_POSTEDField;
            }
            set {
                this.cCTR_POSTEDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCY {
            get {
                return this.cURRENCYField;
            }
            set {
                this.cURRENCYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CSTG_SHEET {
            get {
                return this.cSTG_SHEETField;
            }
            set {
                this.cSTG_SHEETField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OVERHEAD_KEY {
            get {
                return this.oVERHEAD_KEYField;
            }
            set {
                this.oVERHEAD_KEYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RES_ANAL_KEY {
            get {
                return this.rES_ANAL_KEYField;
            }
            set {
                this.rES_ANAL_KEYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INTEREST_PROF {
            get {
                return this.iNTEREST_PROFField;
            }
            set {
                this.iNTEREST_PROFField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string APPLICANT {
            get {
                return this.aPPLICANTField;
            }
            set {
                this.aPPLICANTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string APPLICANT_PHONE {
            get {
                return this.aPPLICANT_PHONEField;
            }
            set {
                this.aPPLICANT_PHONEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PERSON_RESP {
            get {
                return this.pERSON_RESPField;
            }
            set {
                this.pERSON_RESPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PERSON_RESP_PHONE {
            get {
                return this.pERSON_RESP_PHONEField;
            }
            set {
                this.pERSON_RESP_PHONEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal ESTIMATED_COSTS {
            get {
                // When serializing, the serializer reads this getter and always writes the
                // element, 0 included, since a decimal cannot be null; 1234.50 is written as
                // "1234.50" with a dot whatever the machine's culture.
                return this.eSTIMATED_COSTSField;
            }
            set {
                // Accepts any decimal, negative included, with no range check. When reading, the
                // serializer parses the element text by XML Schema rules before calling this:
                // "1234.50" gives 1234.50, while "1.234,50" or an empty element throws, and
                // deserializing the whole response fails with an InvalidOperationException.
                this.eSTIMATED_COSTSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string APPLICATION_DATE {
            get {
                // Returns the text as stored: an empty element gives "" and a missing one null, so
                // the caller must tell these apart before parsing a date.
                return this.aPPLICATION_DATEField;
            }
            set {
                this.aPPLICATION_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DEPARTMENT {
            get {
                return this.dEPARTMENTField;
            }
            set {
                this.dEPARTMENTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DATE_WORK_BEGINS {
            get {
                return this.dATE_WORK_BEGINSField;
            }
            set {
                this.dATE_WORK_BEGINSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DATE_WORK_ENDS {
            get {
                return this.dATE_WORK_ENDSField;
            }
            set {
                this.dATE_WORK_ENDSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WORK_PERMIT {
            get {
                return this.wORK_PERMITField;
            }
            set {
                this.wORK_PERMITField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROCESSING_GROUP {
            get {
                return this.pROCESSING_GROUPField;
            }
            set {
                this.pROCESSING_GROUPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLN_RELEASE {
            get {
                // PLN_RELEASE, PLN_COMPLETION and PLN_CLOSE are three separate string elements;
                // nothing here relates them or converts their text.
                return this.pLN_RELEASEField;
            }
            set {
                this.pLN_RELEASEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLN_COMPLETION {
            get {
                return this.pLN_COMPLETIONField;
            }
            set {
                this.pLN_COMPLETIONField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLN_CLOSE {
            get {
                return this.pLN_CLOSEField;
            }
            set {
                this.pLN_CLOSEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REQUEST_ORDER {
            get {
                // REQUEST_ORDER is not checked against ORDER; the two may hold the same value or
                // different ones.
                return this.rEQUEST_ORDERField;
            }
            set {
                this.rEQUEST_ORDERField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNC_AREA {
            get {
                return this.fUNC_AREAField;
            }
            set {
                // Setting FUNC_AREA neither fills nor clears FUNC_AREA_LONG; the two elements are
                // independent.
                this.fUNC_AREAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNC_AREA_LONG {
            // A BAPI2075_2 field added after this one needs its own private store and a public
            // property with the same unqualified XmlElement attribute, named as in the mirrored
            // structure, so that the element names stay matched.
            get {
                return this.fUNC_AREA_LONGField;
            }
            set {
                // Like every setter here, it does no validation and raises no notification, so
                // assigning after the object has been serialized does not change XML already
                // written.
                this.fUNC_AREA_LONGField = value;
            }
        }
    }
}
