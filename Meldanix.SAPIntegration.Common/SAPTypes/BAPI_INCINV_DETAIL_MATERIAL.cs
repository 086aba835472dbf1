/*
 * Carries one record of invoice item, material, valuation, amount, quantity, unit of measure and
 * tax fields for XML transfer. Each private field backs one public property, and the XmlElement
 * attribute on that property sets the element name XmlSerializer reads and writes, so renaming a
 * property leaves the XML unchanged while editing an attribute string changes it.
 * BAPIInformationAttribute ties the class to the ABAP structure name it gives.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// [Serializable] lets runtime serialization capture the private fields, while XmlSerializer
    /// goes only through the public properties below.
    /// </summary>
    [Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPI_INCINV_DETAIL_MATERIAL")]
    public class BAPI_INCINV_DETAIL_MATERIAL : ISAPType
    {
        /// <summary>
        /// String fields start as null, and XmlSerializer leaves out an element whose string is
        /// null, so an unset text field is absent from the XML rather than empty.
        /// </summary>
        private string _Invoice_Doc_Item;
        private string _Material;
        private string _Val_Area;
        private string _Valuation_Type;
        private string _Db_Cr_Ind;
        /// <summary>
        /// Decimal fields start at 0 and are written even when never set, so an unset amount or
        /// quantity goes out as 0.
        /// </summary>
        private decimal _Item_Amount;
	    private decimal _Quantity;
        private string _Base_Uom;
        private string _Base_Uom_Iso;
        private string _Tax_Code;
        private string _Taxjurcode;
        private string _Material_External;
        private string _Material_Guid;
        private string _Material_Version;

        /// <summary>
        /// The string is passed through unchanged, so an item number such as "00010" keeps its
        /// leading zeros; no length or format is checked here.
        /// </summary>
        [XmlElement("INVOICE_DOC_ITEM")]
        public string Invoice_Doc_Item
        {
            get { return _Invoice_Doc_Item; }
            set { _Invoice_Doc_Item = value; }
        }

        [XmlElement("MATERIAL")]
        public string Material
        {
            get { return _Material; }
            set { _Material = value; }
        }

        [XmlElement("VAL_AREA")]
        public string Val_Area
        {
            get { return _Val_Area; }
            set { _Val_Area = value; }
        }

        [XmlElement("VALUATION_TYPE")]
        public string Valuation_Type
        {
            get { return _Valuation_Type; }
            set { _Valuation_Type = value; }
        }

        [XmlElement("DB_CR_IND")]
        public string Db_Cr_Ind
        {
            get { return _Db_Cr_Ind; }
            set { _Db_Cr_Ind = value; }
        }

        [XmlElement("ITEM_AMOUNT")]
        public decimal Item_Amount
        {
            get { return _Item_Amount; }
            set { _Item_Amount = value; }
        }

        /// <summary>
        /// XmlSerializer writes decimals in culture-invariant form, so 12.5 is written as 12.5
        /// whatever the thread's culture.
        /// </summary>
        [XmlElement("QUANTITY")]
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }

        [XmlElement("BASE_UOM")]
        public string Base_Uom
        {
            get { return _Base_Uom; }
            set { _Base_Uom = value; }
        }

        [XmlElement("BASE_UOM_ISO")]
        public string Base_Uom_Iso
        {
            get { return _Base_Uom_Iso; }
            set { _Base_Uom_Iso = value; }
        }

        [XmlElement("TAX_CODE")]
        public string Tax_Code
        {
            get { return _Tax_Code; }
            set { _Tax_Code = value; }
        }

        [XmlElement("TAXJURCODE")]
        public string Taxjurcode
        {
            get { return _Taxjurcode; }
            set { _Taxjurcode = value; }
        }

        [XmlElement("MATERIAL_EXTERNAL")]
        public string Material_External
        {
            get { return _Material_External; }
            set { _Material_External = value; }
        }

        [XmlElement("MATERIAL_GUID")]
        public string Material_Guid
        {
            get { return _Material_Guid; }
            set { _Material_Guid = value; }
        }

        [XmlElement("MATERIAL_VERSION")]
        public string Material_Version
        {
            get { return _Material_Version; }
            set { _Material_Version = value; }
        }
    }
}
