/*
 * Holds one line tagged with the ABAP name BAPIESLLTX as five string properties, with no logic
 * between setter and getter. Because every member is a string, any unset one is simply left out of
 * the XML.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;
    
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIESLLTX")]
    public class BAPIESLLTX : ISAPType {
        
        private string _Pckg_No;
        
        private string _Line_No;
        
        private string _Text_Id;
        
        private string _Format_Col;
        
        /// <summary>
        /// _Text_Line is stored whole, and nothing here splits long text across several rows.
        /// </summary>
        private string _Text_Line;
        
        /// <summary>
        /// Form Unqualified writes PCKG_NO and the other elements without a namespace, even when
        /// the serializer is given a default one. BAPIESLLC's elements lack this setting, so they
        /// take that namespace.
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
        
        [System.Xml.Serialization.XmlElementAttribute("TEXT_ID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Text_Id {
            get {
                return this._Text_Id;
            }
            set {
                this._Text_Id = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FORMAT_COL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Format_Col {
            get {
                return this._Format_Col;
            }
            set {
                this._Format_Col = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TEXT_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Text_Line {
            get {
                return this._Text_Line;
            }
            set {
                this._Text_Line = value;
            }
        }
    }
}
