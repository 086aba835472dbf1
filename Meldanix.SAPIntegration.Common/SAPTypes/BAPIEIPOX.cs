using System;
using System.Collections;

using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Structure
    /// </summary>
    [Serializable]
    [BAPIInformation(ABAPName = "BAPIEIPOX")]
    public class BAPIEIPOX : ISAPType
    {
        /// <summary>
        /// This mirrors BAPIEIPO field for field, but is a distinct type under the ABAP name
        /// BAPIEIPOX.
        /// </summary>
        private string _Po_Item;
        /// <summary>
        /// Every field is held as a string, and the lengths in the summaries are not enforced.
        /// </summary>
        private string _Business_Transaction_Type;
        private string _Export_Import_Procedure;
        private string _Countryori;
        private string _Countryori_Iso;
        private string _Regionorig;
        private string _Comm_Code;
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
    /// Table type of structure 'BAPIEIPOX' for RFC
    /// </summary>
    [Serializable]
    [BAPIInformation(ABAPName = "BAPIEIPOX")]
    public class BAPIEIPOXTable : CollectionBase, ISAPType
    {
        /// <summary>
        /// This reports BAPIEIPOX as the row type, so generic code can create and read rows of this
        /// table.
        /// </summary>
        public Type GetElementType()
        {
            return typeof(BAPIEIPOX);
        }

        /// <summary>
        /// This returns a new, empty row but does not insert it into the collection.
        /// </summary>
        public object CreateNewRow()
        {
            return new BAPIEIPOX();
        }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException.
        /// </summary>
        public BAPIEIPOX this[int index]
        {
            get
            {
                return ((BAPIEIPOX)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// This returns the zero-based position of the new row. A null value is rejected with
        /// ArgumentNullException.
        /// </summary>
        public int Add(BAPIEIPOX value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Index may equal Count, which appends the row. Anything larger throws.
        /// </summary>
        public void Insert(int index, BAPIEIPOX value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// This returns -1 when the row is not found.
        /// </summary>
        public int IndexOf(BAPIEIPOX value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(BAPIEIPOX value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// This throws ArgumentException if the row is not present.
        /// </summary>
        public void Remove(BAPIEIPOX value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// The target array needs room for Count rows starting at index.
        /// </summary>
        public void CopyTo(BAPIEIPOX[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }
}
