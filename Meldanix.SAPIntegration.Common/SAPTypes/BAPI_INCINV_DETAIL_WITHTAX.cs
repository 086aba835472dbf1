/*
 * Holds withholding-tax data keyed by a split key: a type and a code as strings plus base, amount
 * and withheld amount as decimals. Each property passes straight through to its field, and the
 * XmlElement names fix how XmlSerializer maps the record to and from XML.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPI_INCINV_DETAIL_WITHTAX")]
    public class BAPI_INCINV_DETAIL_WITHTAX : ISAPType
    {
        /// <summary>
        /// The strings are stored as given, with no trimming or length limit; a null value leaves
        /// its element out of the XML.
        /// </summary>
        private string _Split_Key;
        private string _Wi_Tax_Type;
        private string _Wi_Tax_Code;
        /// <summary>
        /// The three decimals default to 0 and are serialized whether or not they were set, so a
        /// record that was never filled in still writes a base of 0.
        /// </summary>
        private decimal _Wi_Tax_Base;
        private decimal _Wi_Tax_Amt;
        private decimal _Wi_Tax_Withheld_Amt;

        [XmlElement("SPLIT_KEY")]      
        public string Split_Key
        {
            get { return _Split_Key; }
            set { _Split_Key = value; }
        }

        [XmlElement("WI_TAX_TYPE")]
        public string Wi_Tax_Type
        {
            get { return _Wi_Tax_Type; }
            set { _Wi_Tax_Type = value; }
        }

        [XmlElement("WI_TAX_CODE")]
        public string Wi_Tax_Code
        {
            get { return _Wi_Tax_Code; }
            set { _Wi_Tax_Code = value; }
        }

        [XmlElement("WI_TAX_BASE")]
        public decimal Wi_Tax_Base
        {
            get { return _Wi_Tax_Base; }
            set { _Wi_Tax_Base = value; }
        }

        [XmlElement("WI_TAX_AMT")]
        public decimal Wi_Tax_Amt
        {
            get { return _Wi_Tax_Amt; }
            set { _Wi_Tax_Amt = value; }
        }

        [XmlElement("WI_TAX_WITHHELD_AMT")]
        public decimal Wi_Tax_Withheld_Amt
        {
            get { return _Wi_Tax_Withheld_Amt; }
            set { _Wi_Tax_Withheld_Amt = value; }
        }
    }
}
