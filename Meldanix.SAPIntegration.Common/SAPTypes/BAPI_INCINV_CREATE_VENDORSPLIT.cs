/*
 * Holds one BAPI_INCINV_CREATE_VENDORSPLIT row as six properties over private fields. XmlElement
 * ties each property to a fixed element name with no namespace, so renaming a property leaves the
 * XML unchanged.
 */
using System;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Xml.Serialization;

    [Serializable()]
    [BAPIInformation(ABAPName = "BAPI_INCINV_CREATE_VENDORSPLIT")]
    public class BAPI_INCINV_CREATE_VENDORSPLIT : Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        /// <summary>
        /// Setters store strings as given, with no trimming or length check, and codes keep leading
        /// zeros: a Split_Key of "001" is written as 001.
        /// </summary>
        private string _Split_Key;
        private decimal _Split_Amount;
        private string _Pymt_Meth;
        private string _Tax_Code;
        private string _Pmtmthsupl;
        private string _Pmnttrms;

        [XmlElement("SPLIT_KEY", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Split_Key
        {
            get { return this._Split_Key; }
            set { this._Split_Key = value; }
        }

        /// <summary>
        /// XmlSerializer formats the decimal invariantly, so 1500.50m is written as 1500.50 under
        /// any culture, and an unset value is written as 0.
        /// </summary>
        [XmlElement("SPLIT_AMOUNT", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Split_Amount
        {
            get { return this._Split_Amount; }
            set { this._Split_Amount = value; }
        }

        [XmlElement("PYMT_METH", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pymt_Meth
        {
            get { return this._Pymt_Meth; }
            set { this._Pymt_Meth = value; }
        }

        /// <summary>
        /// Shares the TAX_CODE element name with BAPI_INCINV_CREATE_TAX.Tax_Code, but nothing here
        /// keeps the two equal.
        /// </summary>
        [XmlElement("TAX_CODE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax_Code
        {
            get { return this._Tax_Code; }
            set { this._Tax_Code = value; }
        }

        [XmlElement("PMTMTHSUPL", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pmtmthsupl
        {
            get { return this._Pmtmthsupl; }
            set { this._Pmtmthsupl = value; }
        }

        [XmlElement("PMNTTRMS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pmnttrms
        {
            get { return this._Pmnttrms; }
            set { this._Pmnttrms = value; }
        }
    }
}
