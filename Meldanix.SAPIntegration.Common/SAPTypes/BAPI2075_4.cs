/*
 * Holds one record of five text values that travel as the XML elements STAT_PROF, USR_STATUS,
 * US_ST_NUMB, US_ST_TEXT and US_ST_DSCR. Each value sits behind a read-write property over its own
 * private field. The class runs no logic: whatever a caller or the XmlSerializer assigns is
 * returned unchanged, and a property that is never set stays null.
 */
#pragma warning disable 1591

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    
    [Serializable()]
    [BAPIInformationAttribute(ABAPName="BAPI2075_4")]
    public class BAPI2075_4 : ISAPType {
        
        private string _Stat_Prof;
        
        private string _Usr_Status;
        
        private string _Us_St_Numb;
        
        private string _Us_St_Text;
        
        private string _Us_St_Dscr;

        /// <summary>
        /// Unqualified form binds STAT_PROF with no namespace qualifier, so an element placed in a
        /// namespace would not land in this property.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("STAT_PROF", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Stat_Prof {
            get {
                return this._Stat_Prof;
            }
            set {
                this._Stat_Prof = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("USR_STATUS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Usr_Status {
            get {
                return this._Usr_Status;
            }
            set {
                this._Usr_Status = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("US_ST_NUMB", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Us_St_Numb {
            get {
                return this._Us_St_Numb;
            }
            set {
                this._Us_St_Numb = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("US_ST_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Us_St_Text {
            get {
                return this._Us_St_Text;
            }
            set {
                this._Us_St_Text = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("US_ST_DSCR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Us_St_Dscr {
            get {
                return this._Us_St_Dscr;
            }
            set {
                this._Us_St_Dscr = value;
            }
        }
    }
}
#pragma warning restore 1591
