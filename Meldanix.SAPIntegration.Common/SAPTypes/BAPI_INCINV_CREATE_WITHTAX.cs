/*
 * Holds one BAPI_INCINV_CREATE_WITHTAX row as three strings and three decimals over private
 * fields, each mapped by XmlElement to a fixed element name with no namespace.
 */
using System;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Xml.Serialization;

    /// <summary>
    /// Binary serialization stores private field names, so renaming _Wi_Tax_Base and the like
    /// breaks reading earlier saved data, while the XML depends only on the XmlElement names.
    /// </summary>
    [Serializable()]
    [BAPIInformation(ABAPName = "BAPI_INCINV_CREATE_WITHTAX")]
    public class BAPI_INCINV_CREATE_WITHTAX : Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        private string _Split_Key;
        private string _Wi_Tax_Type;
        private string _Wi_Tax_Code;
        private decimal _Wi_Tax_Base;
        private decimal _Wi_Tax_Amt;
        private decimal _Wi_Tax_Withheld_Amt;


        /// <summary>
        /// Same SPLIT_KEY element name and type as BAPI_INCINV_CREATE_VENDORSPLIT.Split_Key; this
        /// code does not link the two rows.
        /// </summary>
        [XmlElement("SPLIT_KEY", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Split_Key
        {
            get { return this._Split_Key; }
            set { this._Split_Key = value; }
        }


        [XmlElement("WI_TAX_TYPE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Wi_Tax_Type
        {
            get { return this._Wi_Tax_Type; }
            set { this._Wi_Tax_Type = value; }
        }


        [XmlElement("WI_TAX_CODE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Wi_Tax_Code
        {
            get { return this._Wi_Tax_Code; }
            set { this._Wi_Tax_Code = value; }
        }


        /// <summary>
        /// No relation among Wi_Tax_Base, Wi_Tax_Amt and Wi_Tax_Withheld_Amt is enforced; each
        /// setter stores its value alone, negative numbers included.
        /// </summary>
        [XmlElement("WI_TAX_BASE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Wi_Tax_Base
        {
            get { return this._Wi_Tax_Base; }
            set { this._Wi_Tax_Base = value; }
        }


        [XmlElement("WI_TAX_AMT", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Wi_Tax_Amt
        {
            get { return this._Wi_Tax_Amt; }
            set { this._Wi_Tax_Amt = value; }
        }


        [XmlElement("WI_TAX_WITHHELD_AMT", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Wi_Tax_Withheld_Amt
        {
            get { return this._Wi_Tax_Withheld_Amt; }
            set { this._Wi_Tax_Withheld_Amt = value; }
        }
    }
}
