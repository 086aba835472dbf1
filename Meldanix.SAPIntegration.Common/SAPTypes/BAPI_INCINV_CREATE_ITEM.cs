/*
 * Holds one invoice item row as mutable state, read and written only through pass-through
 * properties with upper-case, unqualified XmlElement names; the typed item table creates and
 * collects these rows. Three members are decimals (Item_Amount, Quantity and Po_Pr_Qnt): they
 * default to 0 and are always serialized. The rest are strings that start null and stay out of
 * XmlSerializer output until set. Nothing validates values or relates fields, and the class does
 * not override Equals, so two rows with identical values still count as different in the table's
 * lookups.
 */
#pragma warning disable 1591

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    [System.SerializableAttribute()]
    [global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIInformationAttribute(ABAPName="BAPI_INCINV_CREATE_ITEM")]
    public class BAPI_INCINV_CREATE_ITEM : object, ISAPType {
        
        /// <summary>
        /// Invoice_Doc_Item is free text, so whether it is written as "1" or in a zero-padded form
        /// is up to the caller. The class neither generates it nor checks uniqueness across rows,
        /// and the table accepts duplicate values.
        /// </summary>
        private string _Invoice_Doc_Item;
        
        /// <summary>
        /// Po_Number and Po_Item are stored separately, with no check that they belong together.
        /// Leaving one null omits its element while the other is still written.
        /// </summary>
        private string _Po_Number;
        
        private string _Po_Item;
        
        /// <summary>
        /// Ref_Doc, Ref_Doc_Year and Ref_Doc_It are three independent strings. The year is text, so
        /// no numeric range is enforced on it.
        /// </summary>
        private string _Ref_Doc;
        
        private string _Ref_Doc_Year;
        
        private string _Ref_Doc_It;
        
        /// <summary>
        /// De_Cre_Ind is a string rather than bool, so any text is accepted and no mapping to a
        /// fixed set of values happens here.
        /// </summary>
        private string _De_Cre_Ind;
        
        private string _Tax_Code;
        
        private string _Taxjurcode;
        
        /// <summary>
        /// Item_Amount and Quantity are separate decimals; no unit price is derived from them, and
        /// neither a zero nor a negative value is rejected. For example, Quantity 0 with
        /// Item_Amount 100 is stored as given and serialized as QUANTITY 0 and ITEM_AMOUNT 100.
        /// </summary>
        private decimal _Item_Amount;
        
        private decimal _Quantity;
        
        /// <summary>
        /// Po_Unit and Po_Unit_Iso are an unlinked pair, so setting one never fills the other.
        /// Po_Pr_Uom and Po_Pr_Uom_Iso below behave the same way.
        /// </summary>
        private string _Po_Unit;
        
        private string _Po_Unit_Iso;
        
        /// <summary>
        /// Po_Pr_Qnt is independent of Quantity, and assigning Quantity does not update it. If left
        /// unset it remains 0 and is still written.
        /// </summary>
        private decimal _Po_Pr_Qnt;
        
        private string _Po_Pr_Uom;
        
        private string _Po_Pr_Uom_Iso;
        
        /// <summary>
        /// Cond_Type, Cond_St_No and Cond_Count are strings even where their values look numeric,
        /// so "01" and "1" are kept and serialized as different text.
        /// </summary>
        private string _Cond_Type;
        
        private string _Cond_St_No;
        
        private string _Cond_Count;
        
        private string _Sheet_No;
        
        /// <summary>
        /// This Item_Text belongs to the row only. It has no connection to the header's Item_Text,
        /// even though both serialize under ITEM_TEXT.
        /// </summary>
        private string _Item_Text;
        
        private string _Final_Inv;
        
        private string _Sheet_Item;
        
        private string _Grir_Clear_Srv;
        
        private string _Freight_Ven;
        
        [System.Xml.Serialization.XmlElementAttribute("INVOICE_DOC_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Invoice_Doc_Item {
            get {
                return this._Invoice_Doc_Item;
            }
            set {
                this._Invoice_Doc_Item = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer includes only public properties with both a getter and a setter. Removing
        /// a setter would silently drop PO_NUMBER from the output instead of causing an error.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PO_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Number {
            get {
                return this._Po_Number;
            }
            set {
                this._Po_Number = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Item {
            get {
                return this._Po_Item;
            }
            set {
                this._Po_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REF_DOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc {
            get {
                return this._Ref_Doc;
            }
            set {
                this._Ref_Doc = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REF_DOC_YEAR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_Year {
            get {
                return this._Ref_Doc_Year;
            }
            set {
                this._Ref_Doc_Year = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REF_DOC_IT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_It {
            get {
                return this._Ref_Doc_It;
            }
            set {
                this._Ref_Doc_It = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DE_CRE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string De_Cre_Ind {
            get {
                return this._De_Cre_Ind;
            }
            set {
                this._De_Cre_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TAX_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax_Code {
            get {
                return this._Tax_Code;
            }
            set {
                this._Tax_Code = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TAXJURCODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Taxjurcode {
            get {
                return this._Taxjurcode;
            }
            set {
                this._Taxjurcode = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ITEM_AMOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Item_Amount {
            get {
                return this._Item_Amount;
            }
            set {
                this._Item_Amount = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Quantity {
            get {
                return this._Quantity;
            }
            set {
                this._Quantity = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_UNIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Unit {
            get {
                return this._Po_Unit;
            }
            set {
                this._Po_Unit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_UNIT_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Unit_Iso {
            get {
                return this._Po_Unit_Iso;
            }
            set {
                this._Po_Unit_Iso = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_PR_QNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Po_Pr_Qnt {
            get {
                return this._Po_Pr_Qnt;
            }
            set {
                this._Po_Pr_Qnt = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_PR_UOM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Pr_Uom {
            get {
                return this._Po_Pr_Uom;
            }
            set {
                this._Po_Pr_Uom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_PR_UOM_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Pr_Uom_Iso {
            get {
                return this._Po_Pr_Uom_Iso;
            }
            set {
                this._Po_Pr_Uom_Iso = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("COND_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cond_Type {
            get {
                return this._Cond_Type;
            }
            set {
                this._Cond_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("COND_ST_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cond_St_No {
            get {
                return this._Cond_St_No;
            }
            set {
                this._Cond_St_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("COND_COUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cond_Count {
            get {
                return this._Cond_Count;
            }
            set {
                this._Cond_Count = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SHEET_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sheet_No {
            get {
                return this._Sheet_No;
            }
            set {
                this._Sheet_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ITEM_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Item_Text {
            get {
                return this._Item_Text;
            }
            set {
                this._Item_Text = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FINAL_INV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Final_Inv {
            get {
                return this._Final_Inv;
            }
            set {
                this._Final_Inv = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SHEET_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sheet_Item {
            get {
                return this._Sheet_Item;
            }
            set {
                this._Sheet_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("GRIR_CLEAR_SRV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Grir_Clear_Srv {
            get {
                return this._Grir_Clear_Srv;
            }
            set {
                this._Grir_Clear_Srv = value;
            }
        }
        
        /// <summary>
        /// Freight_Ven, like every string here, accepts any text without length or format checks.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("FREIGHT_VEN", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Freight_Ven {
            get {
                return this._Freight_Ven;
            }
            set {
                this._Freight_Ven = value;
            }
        }
    }
}

#pragma warning restore 1591
