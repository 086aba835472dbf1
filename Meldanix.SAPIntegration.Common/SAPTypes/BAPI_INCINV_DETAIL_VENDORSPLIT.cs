/*
 * Holds a split key, a split amount, payment method, tax code and payment terms as one XML-mapped
 * record. Each property reads and writes its private field directly with no checks, and its
 * XmlElement attribute sets the element name used by XmlSerializer.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPI_INCINV_DETAIL_VENDORSPLIT")]
    public class BAPI_INCINV_DETAIL_VENDORSPLIT : ISAPType
    {
        /// <summary>
        /// Null strings are left out of the XML, so a split key that was never set produces no
        /// SPLIT_KEY element.
        /// </summary>
        private string _Split_Key;
        /// <summary>
        /// Starts at 0 and is always written, so an unset amount appears as 0.
        /// </summary>
        private decimal _Split_Amount;
        private string _Pymt_Meth;
        private string _Tax_Code;
        private string _Pmtmthsupl;
        private string _Pmnttrms;

        [XmlElement("SPLIT_KEY")]      
        public string Split_Key
        {
            get { return _Split_Key; }
            set { _Split_Key = value; }
        }

        [XmlElement("SPLIT_AMOUNT")]
        public decimal Split_Amount
        {
            get { return _Split_Amount; }
            set { _Split_Amount = value; }
        }

        [XmlElement("PYMT_METH")]
        public string Pymt_Meth
        {
            get { return _Pymt_Meth; }
            set { _Pymt_Meth = value; }
        }

        [XmlElement("TAX_CODE")]
        public string Tax_Code
        {
            get { return _Tax_Code; }
            set { _Tax_Code = value; }
        }

        [XmlElement("PMTMTHSUPL")]
        public string Pmtmthsupl
        {
            get { return _Pmtmthsupl; }
            set { _Pmtmthsupl = value; }
        }

        [XmlElement("PMNTTRMS")]
        public string Pmnttrms
        {
            get { return _Pmnttrms; }
            set { _Pmnttrms = value; }
        }
    }
}
