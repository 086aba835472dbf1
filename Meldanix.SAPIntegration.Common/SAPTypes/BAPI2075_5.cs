/*
 * Carries a pair of text values, TRANS and DESCRIPT, as plain read-write properties with no
 * validation, so a null or empty string set by a caller, or left unset by deserialization, comes
 * back unchanged.
 */
#pragma warning disable 1591

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    
    [Serializable()]
    public class BAPI2075_5 : ISAPType {
        
        private string _Trans;
        
        private string _Descript;

        /// <summary>
        /// The XML name is fixed by this string: renaming the property leaves the XML unchanged,
        /// while editing the string changes it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TRANS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Trans {
            get {
                return this._Trans;
            }
            set {
                this._Trans = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DESCRIPT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Descript {
            get {
                return this._Descript;
            }
            set {
                this._Descript = value;
            }
        }
    }
}
#pragma warning restore 1591
