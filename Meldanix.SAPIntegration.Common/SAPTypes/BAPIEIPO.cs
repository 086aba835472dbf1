using System;
using System.Collections;

using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Structure
    /// </summary>
    [Serializable]
    [BAPIInformation(ABAPName = "BAPIEIPO")]
    public class BAPIEIPO : ISAPType
    {
        /// <summary>
        /// Po_Item is a string even though the summary says numeric 5, so padding such as "00010"
        /// is preserved.
        /// </summary>
        private string _Po_Item;
        /// <summary>
        /// The string lengths in the summaries (8, 9, 15, 3, 2) are not enforced here.
        /// </summary>
        private string _Business_Transaction_Type;
        private string _Export_Import_Procedure;
        private string _Countryori;
        private string _Countryori_Iso;
        private string _Regionorig;
        private string _Comm_Code;
        /// <summary>
        /// The shipping country has both a key field and an ISO field, and nothing here keeps the
        /// two consistent.
        /// </summary>
        private string _Shipping_Country;
        private string _Shipping_Country_Iso;

        /// <summary>
        /// Item Number of Purchasing Document Po_Item (numeric 5)
        /// </summary>
        [XmlElement("PO_ITEM")]
        public string Po_Item
        {
            get
            {
                return _Po_Item;
            }
            set
            {
                _Po_Item = value;
            }
        }

        /// <summary>
        /// Purchasing Document Category: Export Import Business Transaction Type Business_Transaction_Type (character 8)
        /// </summary>
        [XmlElement("BUSINESS_TRANSACTION_TYPE")]
        public string Business_Transaction_Type
        {
            get
            {
                return _Business_Transaction_Type;
            }
            set
            {
                _Business_Transaction_Type = value;
            }
        }

        /// <summary>
        /// Export/import description for the import product proof (IPP) Export_Import_Procedure (character 9)
        /// </summary>
        [XmlElement("EXPORT_IMPORT_PROCEDURE")]
        public string Export_Import_Procedure
        {
            get
            {
                return _Export_Import_Procedure;
            }
            set
            {
                _Export_Import_Procedure = value;
            }
        }

        /// <summary>
        /// Country of origin of a component of the import product Countryori (character 3)
        /// </summary>
        [XmlElement("COUNTRYORI")]
        public string Countryori
        {
            get
            {
                return _Countryori;
            }
            set
            {
                _Countryori = value;
            }
        }

        /// <summary>
        /// Country of origin of a component of the import product ISO code Countryori_Iso (character 2)
        /// </summary>
        [XmlElement("COUNTRYORI_ISO")]
        public string Countryori_Iso
        {
            get
            {
                return _Countryori_Iso;
            }
            set
            {
                _Countryori_Iso = value;
            }
        }

        /// <summary>
        /// Region of origin of an import product or a component Regionorig (character 3)
        /// </summary>
        [XmlElement("REGIONORIG")]
        public string Regionorig
        {
            get
            {
                return _Regionorig;
            }
            set
            {
                _Regionorig = value;
            }
        }

        /// <summary>
        /// Commodity code Comm_Code (character 15)
        /// </summary>
        [XmlElement("COMM_CODE")]
        public string Comm_Code
        {
            get
            {
                return _Comm_Code;
            }
            set
            {
                _Comm_Code = value;
            }
        }

        /// <summary>
        /// Country of consignment Shipping_Country (character 3)
        /// </summary>
        [XmlElement("SHIPPING_COUNTRY")]
        public string Shipping_Country
        {
            get
            {
                return _Shipping_Country;
            }
            set
            {
                _Shipping_Country = value;
            }
        }

        /// <summary>
        /// Country of consignment ISO code Shipping_Country_Iso (character 2)
        /// </summary>
        [XmlElement("SHIPPING_COUNTRY_ISO")]
        public string Shipping_Country_Iso
        {
            get
            {
                return _Shipping_Country_Iso;
            }
            set
            {
                _Shipping_Country_Iso = value;
            }
        }
    }

    /// <summary>
    /// Table type of structure 'BAPIEIPO' for RFC
    /// </summary>
    [Serializable]
    [BAPIInformation(ABAPName = "BAPIEIPO")]
    public class BAPIEIPOTable : CollectionBase, ISAPType
    {
        /// <summary>
        /// This reports the row type the collection holds, so generic code can handle rows without
        /// a typed reference.
        /// </summary>
        public Type GetElementType()
        {
            return typeof(BAPIEIPO);
        }

        /// <summary>
        /// This returns a new, empty row but does not add it. The caller still has to call Add.
        /// </summary>
        public object CreateNewRow()
        {
            return new BAPIEIPO();
        }

        /// <summary>
        /// An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the underlying
        /// list.
        /// </summary>
        public BAPIEIPO this[int index]
        {
            get
            {
                return ((BAPIEIPO)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// This returns the zero-based position of the new row. CollectionBase rejects null with
        /// ArgumentNullException.
        /// </summary>
        public int Add(BAPIEIPO value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Index may equal Count, which appends the row at the end. Anything larger throws.
        /// </summary>
        public void Insert(int index, BAPIEIPO value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// This returns -1 when the row is absent.
        /// </summary>
        public int IndexOf(BAPIEIPO value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(BAPIEIPO value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// CollectionBase throws ArgumentException when the row is not in the list, so this is not
        /// a silent no-op.
        /// </summary>
        public void Remove(BAPIEIPO value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// The array must have room from index onward for Count rows, or an exception is thrown.
        /// </summary>
        public void CopyTo(BAPIEIPO[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }
}
