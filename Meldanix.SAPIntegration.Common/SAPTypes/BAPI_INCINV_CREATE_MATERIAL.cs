/*
 * Holds one material row of an invoice request as mutable state, with pass-through properties that
 * XmlSerializer writes under the upper-case, unqualified names given in their attributes.
 * Item_Amount and Quantity are decimals that default to 0 and are always written; the other nine
 * fields are strings that start null and are left out until set. No value is validated, and
 * nothing links a row to an item row, so the Invoice_Doc_Item here is a separate string whose
 * value must be matched by the caller.
 */
#pragma warning disable 1591

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    [System.SerializableAttribute()]
    [global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIInformationAttribute(ABAPName="BAPI_INCINV_CREATE_MATERIAL")]
    public class BAPI_INCINV_CREATE_MATERIAL : object, ISAPType {
        
        private string _Invoice_Doc_Item;
        
        /// <summary>
        /// Material, Val_Area and Valuation_Type are stored exactly as given. No trimming, padding
        /// or case change happens here, so " M1" and "M1" serialize differently.
        /// </summary>
        private string _Material;
        
        private string _Val_Area;
        
        private string _Valuation_Type;
        
        /// <summary>
        /// Db_Cr_Ind is named differently from the item row's De_Cre_Ind and maps to DB_CR_IND. The
        /// two classes share no base type beyond object, so copying between them has to be done
        /// property by property.
        /// </summary>
        private string _Db_Cr_Ind;
        
        private decimal _Item_Amount;
        
        /// <summary>
        /// Quantity and Item_Amount accept negative and fractional decimals without any check. In
        /// the output, an unset Quantity cannot be told apart from an explicit 0.
        /// </summary>
        private decimal _Quantity;
        
        /// <summary>
        /// Base_Uom and Base_Uom_Iso are independent, so setting one never fills the other.
        /// </summary>
        private string _Base_Uom;
        
        private string _Base_Uom_Iso;
        
        private string _Tax_Code;
        
        private string _Taxjurcode;
        
        /// <summary>
        /// Renaming a C# property leaves the XML unchanged, but editing the attribute string
        /// changes the element name that is written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("INVOICE_DOC_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Invoice_Doc_Item {
            get {
                return this._Invoice_Doc_Item;
            }
            set {
                this._Invoice_Doc_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MATERIAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Material {
            get {
                return this._Material;
            }
            set {
                this._Material = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VAL_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Val_Area {
            get {
                return this._Val_Area;
            }
            set {
                this._Val_Area = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VALUATION_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Valuation_Type {
            get {
                return this._Valuation_Type;
            }
            set {
                this._Valuation_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DB_CR_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Db_Cr_Ind {
            get {
                return this._Db_Cr_Ind;
            }
            set {
                this._Db_Cr_Ind = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("BASE_UOM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Base_Uom {
            get {
                return this._Base_Uom;
            }
            set {
                this._Base_Uom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BASE_UOM_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Base_Uom_Iso {
            get {
                return this._Base_Uom_Iso;
            }
            set {
                this._Base_Uom_Iso = value;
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
    }
}

#pragma warning restore 1591
