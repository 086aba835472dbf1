/*
 * Carries a tax code with three decimal amounts as a flat record mapped to XML; the XmlElement
 * name on each property decides the element that is read or written, not the C# name.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPI_INCINV_DETAIL_TAX")]
    public class BAPI_INCINV_DETAIL_TAX : ISAPType
    {
        private string _Tax_Code;
        /// <summary>
        /// Tax_Amount, Vend_Error and Tax_Error default to 0 and are serialized even when never
        /// set, so a 0 in the XML can mean either.
        /// </summary>
        private decimal _Tax_Amount;
        private decimal _Vend_Error;
        private decimal _Tax_Error;

        [XmlElement("TAX_CODE")]      
        public string Tax_Code
        {
            get { return _Tax_Code; }
            set { _Tax_Code = value; }
        }

        [XmlElement("TAX_AMOUNT")]
        public decimal Tax_Amount
        {
            get { return _Tax_Amount; }
            set { _Tax_Amount = value; }
        }

        [XmlElement("VEND_ERROR")]
        public decimal Vend_Error
        {
            get { return _Vend_Error; }
            set { _Vend_Error = value; }
        }

        [XmlElement("TAX_ERROR")]
        public decimal Tax_Error
        {
            get { return _Tax_Error; }
            set { _Tax_Error = value; }
        }
    }
}
