/*
 * Defines a single data class whose string properties each map to one fixed, uppercase XML element
 * name. The class can therefore be moved as XML through the standard XmlSerializer, and because it
 * is also marked serializable, through its private fields as well. The ABAP name in its
 * BAPIInformation attribute and its ISAPType marker tie it to the rest of the SAP type layer. No
 * member has any logic: every getter and setter just reads or writes its backing field, so
 * whatever a caller stores is exactly what gets serialized.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Xml.Serialization;
    /// <summary>
    /// The Serializable mark makes field-based serializers work on the private underscore fields,
    /// whereas XML output depends only on the public properties and their element attributes.
    /// Renaming a private field therefore changes the field-based form but leaves the XML
    /// unchanged.
    /// </summary>
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPI_INCINV_CREATE_ADDRESSDATA")]
    public class BAPI_INCINV_CREATE_ADDRESSDATA : ISAPType
    {
        /// <summary>
        /// Every member of this class is a string, and each starts as null. XmlSerializer writes no
        /// element for a null string but writes an empty string as an empty element, so an unset
        /// Acc_1_Time produces nothing while "" produces &lt;ACC_1_TIME /&gt;.
        /// </summary>
        private System.String _Acc_1_Time;

        /// <summary>
        /// The element name is fixed here, so renaming the C# property leaves the XML unchanged,
        /// while editing this string changes the name that is written and matched. Unqualified
        /// means the element is written and read without a namespace prefix.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ACC_1_TIME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Acc_1_Time
        {
            get { return _Acc_1_Time; }
            // The value is stored exactly as given, with no trimming, length check or case change,
            // so any such rule has to be applied before assignment.
            set { _Acc_1_Time = value; }
        }
        
        private System.String _Name;

        [System.Xml.Serialization.XmlElementAttribute("NAME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        
        /// <summary>
        /// Name, Name_2, Name_3 and Name_4 are separate, independent elements; nothing here joins
        /// them together or moves text from one to another when a value is too long.
        /// </summary>
        private System.String _Name_2;

        [System.Xml.Serialization.XmlElementAttribute("NAME_2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Name_2
        {
            get { return _Name_2; }
            set { _Name_2 = value; }
        }
        
        private System.String _Name_3;

        [System.Xml.Serialization.XmlElementAttribute("NAME_3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Name_3
        {
            get { return _Name_3; }
            set { _Name_3 = value; }
        }
        
        private System.String _Name_4;

        [System.Xml.Serialization.XmlElementAttribute("NAME_4", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Name_4
        {
            get { return _Name_4; }
            set { _Name_4 = value; }
        }
        
        /// <summary>
        /// Like every member here, this is kept as a string, so a value such as "00123" round-trips
        /// with its leading zeros intact; changing it to a numeric type would drop them and would
        /// also change how an empty element deserializes.
        /// </summary>
        private System.String _Postl_Code;

        [System.Xml.Serialization.XmlElementAttribute("POSTL_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Postl_Code
        {
            get { return _Postl_Code; }
            set { _Postl_Code = value; }
        }
        
        private System.String _City;

        [System.Xml.Serialization.XmlElementAttribute("CITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String City
        {
            get { return _City; }
            set { _City = value; }
        }
        
        private System.String _Country;

        [System.Xml.Serialization.XmlElementAttribute("COUNTRY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Country
        {
            get { return _Country; }
            set { _Country = value; }
        }
        
        private System.String _Street;

        [System.Xml.Serialization.XmlElementAttribute("STREET", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Street
        {
            get { return _Street; }
            set { _Street = value; }
        }
        
        private System.String _Po_Box;

        [System.Xml.Serialization.XmlElementAttribute("PO_BOX", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Po_Box
        {
            get { return _Po_Box; }
            set { _Po_Box = value; }
        }
        
        /// <summary>
        /// Pobx_Pcd and Pobk_Curac are distinct elements that differ by one letter, so check the
        /// element name string rather than the property name when mapping a value.
        /// </summary>
        private System.String _Pobx_Pcd;

        [System.Xml.Serialization.XmlElementAttribute("POBX_PCD", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Pobx_Pcd
        {
            get { return _Pobx_Pcd; }
            set { _Pobx_Pcd = value; }
        }
        
        private System.String _Pobk_Curac;

        [System.Xml.Serialization.XmlElementAttribute("POBK_CURAC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Pobk_Curac
        {
            get { return _Pobk_Curac; }
            set { _Pobk_Curac = value; }
        }
        
        private System.String _Bank_Acct;

        [System.Xml.Serialization.XmlElementAttribute("BANK_ACCT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Bank_Acct
        {
            get { return _Bank_Acct; }
            set { _Bank_Acct = value; }
        }
        
        private System.String _Bank_No;

        [System.Xml.Serialization.XmlElementAttribute("BANK_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Bank_No
        {
            get { return _Bank_No; }
            set { _Bank_No = value; }
        }
        
        private System.String _Bank_Ctry;

        [System.Xml.Serialization.XmlElementAttribute("BANK_CTRY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Bank_Ctry
        {
            get { return _Bank_Ctry; }
            set { _Bank_Ctry = value; }
        }
        
        /// <summary>
        /// No element Order is set anywhere in the class, so the position of a property in the
        /// class is what places its element relative to the others; moving a property can reorder
        /// the serialized output.
        /// </summary>
        private System.String _Tax_No_1;

        [System.Xml.Serialization.XmlElementAttribute("TAX_NO_1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Tax_No_1
        {
            get { return _Tax_No_1; }
            set { _Tax_No_1 = value; }
        }
        
        private System.String _Tax_No_2;

        [System.Xml.Serialization.XmlElementAttribute("TAX_NO_2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Tax_No_2
        {
            get { return _Tax_No_2; }
            set { _Tax_No_2 = value; }
        }
        
        private System.String _Sls_Pur_Tx;

        [System.Xml.Serialization.XmlElementAttribute("SLS_PUR_TX", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Sls_Pur_Tx
        {
            get { return _Sls_Pur_Tx; }
            set { _Sls_Pur_Tx = value; }
        }
        
        private System.String _Equal_Tax;

        [System.Xml.Serialization.XmlElementAttribute("EQUAL_TAX", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Equal_Tax
        {
            get { return _Equal_Tax; }
            set { _Equal_Tax = value; }
        }
        
        private System.String _Region;

        [System.Xml.Serialization.XmlElementAttribute("REGION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Region
        {
            get { return _Region; }
            set { _Region = value; }
        }
        
        private System.String _Ctrl_Key;

        [System.Xml.Serialization.XmlElementAttribute("CTRL_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Ctrl_Key
        {
            get { return _Ctrl_Key; }
            set { _Ctrl_Key = value; }
        }
        
        private System.String _Instr_Key;

        [System.Xml.Serialization.XmlElementAttribute("INSTR_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Instr_Key
        {
            get { return _Instr_Key; }
            set { _Instr_Key = value; }
        }
        
        private System.String _Dme_Ind;

        [System.Xml.Serialization.XmlElementAttribute("DME_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Dme_Ind
        {
            get { return _Dme_Ind; }
            set { _Dme_Ind = value; }
        }
        
        private System.String _Langu;

        [System.Xml.Serialization.XmlElementAttribute("LANGU", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Langu
        {
            get { return _Langu; }
            set { _Langu = value; }
        }
        
        private System.String _Encr_Paym_Recip;

        [System.Xml.Serialization.XmlElementAttribute("ENCR_PAYM_RECIP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Encr_Paym_Recip
        {
            get { return _Encr_Paym_Recip; }
            set { _Encr_Paym_Recip = value; }
        }
        
        private System.String _Tax_Category;

        [System.Xml.Serialization.XmlElementAttribute("TAX_CATEGORY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Tax_Category
        {
            get { return _Tax_Category; }
            set { _Tax_Category = value; }
        }
        
        private System.String _Tax_No_Ty;

        [System.Xml.Serialization.XmlElementAttribute("TAX_NO_TY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Tax_No_Ty
        {
            get { return _Tax_No_Ty; }
            set { _Tax_No_Ty = value; }
        }
        
        private System.String _Sole_Prop;

        [System.Xml.Serialization.XmlElementAttribute("SOLE_PROP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Sole_Prop
        {
            get { return _Sole_Prop; }
            set { _Sole_Prop = value; }
        }
        
        /// <summary>
        /// Tax_No_3 and Tax_No_4 are declared after Sole_Prop rather than next to Tax_No_1 and
        /// Tax_No_2. Moving them up to group them would also move their elements in the written
        /// XML.
        /// </summary>
        private System.String _Tax_No_3;

        [System.Xml.Serialization.XmlElementAttribute("TAX_NO_3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Tax_No_3
        {
            get { return _Tax_No_3; }
            set { _Tax_No_3 = value; }
        }
        
        private System.String _Tax_No_4;

        [System.Xml.Serialization.XmlElementAttribute("TAX_NO_4", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Tax_No_4
        {
            get { return _Tax_No_4; }
            set { _Tax_No_4 = value; }
        }
        
        private System.String _Bank_Ref;

        [System.Xml.Serialization.XmlElementAttribute("BANK_REF", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Bank_Ref
        {
            get { return _Bank_Ref; }
            set { _Bank_Ref = value; }
        }
        
        private System.String _Rep_Name;

        [System.Xml.Serialization.XmlElementAttribute("REP_NAME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Rep_Name
        {
            get { return _Rep_Name; }
            set { _Rep_Name = value; }
        }
        
        private System.String _Bus_Type;

        [System.Xml.Serialization.XmlElementAttribute("BUS_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Bus_Type
        {
            get { return _Bus_Type; }
            set { _Bus_Type = value; }
        }
        
        private System.String _Ind_Type;

        [System.Xml.Serialization.XmlElementAttribute("IND_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Ind_Type
        {
            get { return _Ind_Type; }
            set { _Ind_Type = value; }
        }
        
        private System.String _Form_Of_Addr;

        [System.Xml.Serialization.XmlElementAttribute("FORM_OF_ADDR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Form_Of_Addr
        {
            get { return _Form_Of_Addr; }
            set { _Form_Of_Addr = value; }
        }
        
        /// <summary>
        /// A new member needs its own field and property, plus an XmlElement attribute with the
        /// exact element name. A property without that attribute is serialized under its C# name,
        /// so a property called Foo would appear as &lt;Foo&gt;.
        /// </summary>
        private System.String _Vat_Reg_No;

        [System.Xml.Serialization.XmlElementAttribute("VAT_REG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Vat_Reg_No
        {
            get { return _Vat_Reg_No; }
            set { _Vat_Reg_No = value; }
        }
    }
    
}
