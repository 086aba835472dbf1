/*
 * Holds one row tagged with the ABAP name BAPIESUCC as nine settable properties: eight strings and
 * the decimal _Limit. There is no logic between setter and getter. Every member name also appears
 * in BAPIESUC.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;
    
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIESUCC")]
    public class BAPIESUCC : ISAPType {
        
        private string _Pckg_No;
        
        private string _Line_No;
        
        private string _Con_Number;
        
        private string _Con_Item;
        
        /// <summary>
        /// _Limit starts at 0 and is always written, so a row that only fills _No_Limit still sends
        /// LIMIT as 0.
        /// </summary>
        private decimal _Limit;
        
        private string _No_Limit;
        
        private string _Price_Chg;
        
        private string _Short_Text;

        private string _Delete_Ind;
        
        /// <summary>
        /// No Form is set, so these elements take any namespace given to the serializer, unlike the
        /// Unqualified elements of BAPIESUC.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PCKG_NO")]
        public string Pckg_No {
            get {
                return this._Pckg_No;
            }
            set {
                this._Pckg_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LINE_NO")]
        public string Line_No {
            get {
                return this._Line_No;
            }
            set {
                this._Line_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CON_NUMBER")]
        public string Con_Number {
            get {
                return this._Con_Number;
            }
            set {
                this._Con_Number = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CON_ITEM")]
        public string Con_Item {
            get {
                return this._Con_Item;
            }
            set {
                this._Con_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LIMIT")]
        public decimal Limit {
            get {
                return this._Limit;
            }
            set {
                this._Limit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NO_LIMIT")]
        public string No_Limit {
            get {
                return this._No_Limit;
            }
            set {
                this._No_Limit = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("PRICE_CHG")]
        public string Price_Chg {
            get {
                return this._Price_Chg;
            }
            set {
                this._Price_Chg = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SHORT_TEXT")]
        public string Short_Text {
            get {
                return this._Short_Text;
            }
            set {
                this._Short_Text = value;
            }
        }

        /// <summary>
        /// An empty string is written as an empty DELETE_IND element, and only null leaves it out.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DELETE_IND")]
        public string Delete_Ind {
            get {
                return this._Delete_Ind;
            }
            set {
                this._Delete_Ind = value;
            }
        }
    }
}
