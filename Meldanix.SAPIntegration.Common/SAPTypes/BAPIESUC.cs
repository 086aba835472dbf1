/*
 * Holds one row tagged with the ABAP name BAPIESUC as settable properties, each marked Unqualified
 * so its element is written without a namespace. Nothing here validates or derives values. _Limit
 * and _Act_Value are decimals that start at 0 and are always written, while the string members are
 * left out as long as they are null. Its members include every member of BAPIESUCC, plus
 * _Act_Value, _Ktext1 and _Sub_Packno.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;
    
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIESUC")]
    public class BAPIESUC : ISAPType {
        
        private string _Pckg_No;
        
        private string _Line_No;
        
        /// <summary>
        /// Setting _Delete_Ind only stores text. The row stays in any BAPIESUCTable it was added to
        /// until removed there.
        /// </summary>
        private string _Delete_Ind;
        
        private string _Con_Number;
        
        private string _Con_Item;
        
        /// <summary>
        /// _Limit and _No_Limit are independent. A row can carry a nonzero _Limit and a filled
        /// _No_Limit at once, and nothing here chooses between them.
        /// </summary>
        private decimal _Limit;
        
        private string _No_Limit;
        
        /// <summary>
        /// _Act_Value is only stored. It is not computed from _Limit or anything else, and stays 0
        /// until set.
        /// </summary>
        private decimal _Act_Value;
        
        private string _Price_Chg;
        
        private string _Short_Text;
        
        private string _Ktext1;
        
        /// <summary>
        /// _Sub_Packno is a string separate from _Pckg_No, and no link to other rows is made or
        /// checked here.
        /// </summary>
        private string _Sub_Packno;
        
        /// <summary>
        /// Form Unqualified keeps these elements out of any default namespace the serializer is
        /// given. BAPIESLLTX does the same, but BAPIESUCC, whose attributes omit Form, does not.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PCKG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pckg_No {
            get {
                return this._Pckg_No;
            }
            set {
                this._Pckg_No = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("LINE_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Line_No {
            get {
                return this._Line_No;
            }
            set {
                this._Line_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DELETE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Delete_Ind {
            get {
                return this._Delete_Ind;
            }
            set {
                this._Delete_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CON_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Con_Number {
            get {
                return this._Con_Number;
            }
            set {
                this._Con_Number = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CON_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Con_Item {
            get {
                return this._Con_Item;
            }
            set {
                this._Con_Item = value;
            }
        }
        
        /// <summary>
        /// On reading, a missing LIMIT element leaves 0, and one that is not a valid decimal makes
        /// XmlSerializer throw.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LIMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Limit {
            get {
                return this._Limit;
            }
            set {
                this._Limit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NO_LIMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string No_Limit {
            get {
                return this._No_Limit;
            }
            set {
                this._No_Limit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ACT_VALUE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Act_Value {
            get {
                return this._Act_Value;
            }
            set {
                this._Act_Value = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PRICE_CHG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Price_Chg {
            get {
                return this._Price_Chg;
            }
            set {
                this._Price_Chg = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SHORT_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Short_Text {
            get {
                return this._Short_Text;
            }
            set {
                this._Short_Text = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("KTEXT1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ktext1 {
            get {
                return this._Ktext1;
            }
            set {
                this._Ktext1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SUB_PACKNO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sub_Packno {
            get {
                return this._Sub_Packno;
            }
            set {
                this._Sub_Packno = value;
            }
        }
    }
}
