/*
 * Holds one tax row as three read/write properties over private fields; each XmlElement fixes the
 * element name and, being Unqualified, writes it with no namespace.
 */
using System;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Xml.Serialization;

    [Serializable()]
    [BAPIInformation(ABAPName = "BAPI_INCINV_CREATE_TAX")]
    public class BAPI_INCINV_CREATE_TAX : Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        private string _Tax_Code;

        private decimal _Tax_Amount;

        private decimal _Tax_Base_Amount;


        [XmlElement("TAX_CODE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax_Code
        {
            get { return this._Tax_Code; }
            set { this._Tax_Code = value; }
        }

        /// <summary>
        /// A decimal is always serialized, so an unset amount goes out as 0, while a null Tax_Code
        /// is left out.
        /// </summary>
        [XmlElement("TAX_AMOUNT", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Tax_Amount
        {
            get { return this._Tax_Amount; }
            set { this._Tax_Amount = value; }
        }

        [XmlElement("TAX_BASE_AMOUNT", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Tax_Base_Amount
        {
            get { return this._Tax_Base_Amount; }
            set { this._Tax_Base_Amount = value; }
        }
    }
}
