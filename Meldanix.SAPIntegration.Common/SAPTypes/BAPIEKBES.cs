/*
 * Holds one row of the ABAP structure named in its BAPIInformation attribute: two string keys, a
 * block of decimal quantities and amounts, and two currency strings. Each private field backs a
 * plain public property whose XmlElement attribute names the uppercase element that XmlSerializer
 * reads and writes. BAPIEKBESTable creates and collects these rows. No value is computed or
 * validated here.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;
    
    
    
    /// <summary>
    /// Serializable allows runtime binary serialization of the private fields. The implicit public
    /// parameterless constructor is what XmlSerializer and BAPIEKBESTable.CreateNewRow use to
    /// create rows.
    /// </summary>
    [Serializable()]
    [BAPIInformation(ABAPName="BAPIEKBES")]
    public class BAPIEKBES : ISAPType
    {
        
        /// <summary>
        /// The string fields start as null and the decimal fields start as 0. A row built by
        /// CreateNewRow therefore writes every decimal element as 0 and omits both key elements
        /// until they are set.
        /// </summary>
        private string _Po_Item;
        
        private string _Serial_No;
        
        /// <summary>
        /// All quantities and values here are decimal, so fractional amounts keep their exact
        /// digits. A missing element and a real zero look the same after reading.
        /// </summary>
        private decimal _Withdr_Qty;
        
        private decimal _Blocked_Qy;
        
        private decimal _Bl_Qty;
        
        private decimal _Deliv_Qty;
        
        private decimal _Po_Pr_Qnt;
        
        /// <summary>
        /// Each value comes in a _Loc and a _For variant stored side by side. No rate or conversion
        /// connects the two.
        /// </summary>
        private decimal _Val_Gr_Loc;
        
        private decimal _Val_Gr_For;
        
        private decimal _Iv_Qty;
        
        private decimal _Iv_Qty_Po;
        
        private decimal _Val_Iv_Loc;
        
        private decimal _Val_Iv_For;
        
        private decimal _Cl_Val_Loc;
        
        private decimal _Cl_Val_For;
        
        private decimal _Dop_Vl_Loc;
        
        private decimal _Ivval_Loc;
        
        private decimal _Ivval_For;
        
        /// <summary>
        /// The _Total fields are stored values, not sums. For example, _Bl_Qty_Total is not
        /// computed from _Bl_Qty, so a caller that edits one must update the other itself.
        /// </summary>
        private decimal _Dl_Qty_Trsp;
        
        private decimal _Bl_Qty_Total;
        
        private decimal _Dl_Qty_Total;
        
        private decimal _Iv_Qty_Total;
        
        /// <summary>
        /// The currency code applies only as plain text. Changing it leaves every amount field
        /// unchanged.
        /// </summary>
        private string _Currency;
        
        private string _Currency_Iso;

        /// <summary>
        /// Every property is a bare getter and setter over its field, with no validation. Form
        /// Unqualified writes the element without a namespace prefix regardless of the document
        /// namespace.
        /// </summary>
        [XmlElement("PO_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Item {
            get {
                return this._Po_Item;
            }
            // Null is accepted. XmlSerializer then leaves out the PO_ITEM element entirely, rather
            // than writing an empty element.
            set {
                this._Po_Item = value;
            }
        }
        
        [XmlElement("SERIAL_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Serial_No {
            get {
                return this._Serial_No;
            }
            set {
                this._Serial_No = value;
            }
        }
        
        /// <summary>
        /// Decimal elements must contain XML Schema decimal text, such as "3.000", when read. Empty
        /// or non-numeric content makes XmlSerializer throw InvalidOperationException.
        /// </summary>
        [XmlElement("WITHDR_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Withdr_Qty {
            get {
                return this._Withdr_Qty;
            }
            set {
                this._Withdr_Qty = value;
            }
        }
        
        /// <summary>
        /// Blocked_Qy, Bl_Qty and Bl_Qty_Total map to three distinct elements and are stored
        /// independently.
        /// </summary>
        [XmlElement("BLOCKED_QY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Blocked_Qy {
            get {
                return this._Blocked_Qy;
            }
            set {
                this._Blocked_Qy = value;
            }
        }
        
        [XmlElement("BL_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Bl_Qty {
            get {
                return this._Bl_Qty;
            }
            set {
                this._Bl_Qty = value;
            }
        }
        
        [XmlElement("DELIV_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Deliv_Qty {
            get {
                return this._Deliv_Qty;
            }
            set {
                this._Deliv_Qty = value;
            }
        }
        
        [XmlElement("PO_PR_QNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Po_Pr_Qnt {
            get {
                return this._Po_Pr_Qnt;
            }
            set {
                this._Po_Pr_Qnt = value;
            }
        }
        
        /// <summary>
        /// Val_Gr_Loc and Val_Gr_For are assigned separately. Setting one does not change the
        /// other.
        /// </summary>
        [XmlElement("VAL_GR_LOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Val_Gr_Loc {
            get {
                return this._Val_Gr_Loc;
            }
            set {
                this._Val_Gr_Loc = value;
            }
        }
        
        [XmlElement("VAL_GR_FOR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Val_Gr_For {
            get {
                return this._Val_Gr_For;
            }
            set {
                this._Val_Gr_For = value;
            }
        }
        
        /// <summary>
        /// Iv_Qty and Iv_Qty_Po are two separate quantities. Neither is derived from the other or
        /// from Iv_Qty_Total.
        /// </summary>
        [XmlElement("IV_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Iv_Qty {
            get {
                return this._Iv_Qty;
            }
            set {
                this._Iv_Qty = value;
            }
        }
        
        [XmlElement("IV_QTY_PO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Iv_Qty_Po {
            get {
                return this._Iv_Qty_Po;
            }
            set {
                this._Iv_Qty_Po = value;
            }
        }
        
        [XmlElement("VAL_IV_LOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Val_Iv_Loc {
            get {
                return this._Val_Iv_Loc;
            }
            set {
                this._Val_Iv_Loc = value;
            }
        }
        
        [XmlElement("VAL_IV_FOR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Val_Iv_For {
            get {
                return this._Val_Iv_For;
            }
            set {
                this._Val_Iv_For = value;
            }
        }
        
        [XmlElement("CL_VAL_LOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Cl_Val_Loc {
            get {
                return this._Cl_Val_Loc;
            }
            set {
                this._Cl_Val_Loc = value;
            }
        }
        
        [XmlElement("CL_VAL_FOR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Cl_Val_For {
            get {
                return this._Cl_Val_For;
            }
            set {
                this._Cl_Val_For = value;
            }
        }
        
        [XmlElement("DOP_VL_LOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dop_Vl_Loc {
            get {
                return this._Dop_Vl_Loc;
            }
            set {
                this._Dop_Vl_Loc = value;
            }
        }
        
        /// <summary>
        /// The names match the IVVAL_LOC and IVVAL_FOR elements of BAPIEKBE, but the two classes
        /// share no code or state.
        /// </summary>
        [XmlElement("IVVAL_LOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Ivval_Loc {
            get {
                return this._Ivval_Loc;
            }
            set {
                this._Ivval_Loc = value;
            }
        }
        
        [XmlElement("IVVAL_FOR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Ivval_For {
            get {
                return this._Ivval_For;
            }
            set {
                this._Ivval_For = value;
            }
        }
        
        [XmlElement("DL_QTY_TRSP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dl_Qty_Trsp {
            get {
                return this._Dl_Qty_Trsp;
            }
            set {
                this._Dl_Qty_Trsp = value;
            }
        }
        
        [XmlElement("BL_QTY_TOTAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Bl_Qty_Total {
            get {
                return this._Bl_Qty_Total;
            }
            set {
                this._Bl_Qty_Total = value;
            }
        }
        
        [XmlElement("DL_QTY_TOTAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dl_Qty_Total {
            get {
                return this._Dl_Qty_Total;
            }
            set {
                this._Dl_Qty_Total = value;
            }
        }
        
        [XmlElement("IV_QTY_TOTAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Iv_Qty_Total {
            get {
                return this._Iv_Qty_Total;
            }
            set {
                this._Iv_Qty_Total = value;
            }
        }
        
        [XmlElement("CURRENCY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency {
            get {
                return this._Currency;
            }
            set {
                this._Currency = value;
            }
        }
        
        /// <summary>
        /// Currency_Iso is not mapped from Currency, so either can be null while the other holds a
        /// value.
        /// </summary>
        [XmlElement("CURRENCY_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency_Iso {
            get {
                return this._Currency_Iso;
            }
            set {
                this._Currency_Iso = value;
            }
        }
    }
}
