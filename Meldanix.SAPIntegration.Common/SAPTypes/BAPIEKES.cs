/*
 * Holds one row of the ABAP structure named in its BAPIInformation attribute: a set of string
 * fields plus one decimal quantity, each exposed as a plain public property. Each property's
 * XmlElement attribute gives the uppercase element name that XmlSerializer uses. BAPIEKESTable
 * creates and collects these rows. Values are stored exactly as assigned, with no parsing or
 * cross-field checks.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;
    
    
    
    /// <summary>
    /// Serializable covers binary serialization of the private fields. The implicit parameterless
    /// constructor serves XmlSerializer and BAPIEKESTable.CreateNewRow.
    /// </summary>
    [Serializable()]
    [BAPIInformation(ABAPName="BAPIEKES")]
    public class BAPIEKES : ISAPType
    {
        
        /// <summary>
        /// The fields have no initializers, so every string starts as null and _Quantity starts as
        /// 0.
        /// </summary>
        private string _Po_Item;
        
        private string _Conf_Ser;
        
        private string _Conf_Type;
        
        private string _Conf_Name;
        
        /// <summary>
        /// Both date-category fields are stored independently, and neither is filled from the
        /// other.
        /// </summary>
        private string _Del_Datcat;
        
        private string _Del_Datcat_Ext;
        
        private string _Deliv_Date;
        
        private string _Deliv_Time;
        
        /// <summary>
        /// _Quantity is the only numeric field in the row. Every other field is text.
        /// </summary>
        private decimal _Quantity;
        
        private string _Delete_Ind;
        
        private string _Dispo_Rel;
        
        private string _Receipt_Rel;
        
        private string _Ext_Doc;

        private string _Deliv_Numb;

        private string _Deliv_Item;
        
        /// <summary>
        /// Each property simply reads or writes its field, and any string, including null or empty,
        /// is accepted. Form Unqualified writes the element without a namespace prefix.
        /// </summary>
        [XmlElement("PO_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Item {
            get {
                return this._Po_Item;
            }
            set {
                this._Po_Item = value;
            }
        }
        
        [XmlElement("CONF_SER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Conf_Ser {
            get {
                return this._Conf_Ser;
            }
            set {
                this._Conf_Ser = value;
            }
        }
        
        [XmlElement("CONF_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Conf_Type {
            get {
                return this._Conf_Type;
            }
            set {
                this._Conf_Type = value;
            }
        }
        
        [XmlElement("CONF_NAME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Conf_Name {
            get {
                return this._Conf_Name;
            }
            set {
                this._Conf_Name = value;
            }
        }
        
        [XmlElement("DEL_DATCAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Del_Datcat {
            get {
                return this._Del_Datcat;
            }
            set {
                this._Del_Datcat = value;
            }
        }
        
        [XmlElement("DEL_DATCAT_EXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Del_Datcat_Ext {
            get {
                return this._Del_Datcat_Ext;
            }
            set {
                this._Del_Datcat_Ext = value;
            }
        }
        
        /// <summary>
        /// The delivery date and time are kept as two unparsed strings, so an invalid date or time
        /// is stored as it arrives and never combined into a DateTime.
        /// </summary>
        [XmlElement("DELIV_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deliv_Date {
            get {
                return this._Deliv_Date;
            }
            set {
                this._Deliv_Date = value;
            }
        }
        
        [XmlElement("DELIV_TIME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deliv_Time {
            get {
                return this._Deliv_Time;
            }
            set {
                this._Deliv_Time = value;
            }
        }
        
        /// <summary>
        /// QUANTITY must be XML Schema decimal text when read, or XmlSerializer throws
        /// InvalidOperationException. It is always written, as 0 when unset.
        /// </summary>
        [XmlElement("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Quantity {
            get {
                return this._Quantity;
            }
            set {
                this._Quantity = value;
            }
        }
        
        /// <summary>
        /// The indicator is a string, so any value the sender uses, including empty, is stored
        /// unchanged.
        /// </summary>
        [XmlElement("DELETE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Delete_Ind {
            get {
                return this._Delete_Ind;
            }
            set {
                this._Delete_Ind = value;
            }
        }
        
        [XmlElement("DISPO_REL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Dispo_Rel {
            get {
                return this._Dispo_Rel;
            }
            set {
                this._Dispo_Rel = value;
            }
        }
        
        [XmlElement("RECEIPT_REL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Receipt_Rel {
            get {
                return this._Receipt_Rel;
            }
            set {
                this._Receipt_Rel = value;
            }
        }
        
        [XmlElement("EXT_DOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ext_Doc {
            get {
                return this._Ext_Doc;
            }
            set {
                this._Ext_Doc = value;
            }
        }

        /// <summary>
        /// Deliv_Numb and Deliv_Item are separate strings with no check that they belong together.
        /// </summary>
        [XmlElement("DELIV_NUMB", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deliv_Numb {
            get {
                return this._Deliv_Numb;
            }
            set {
                this._Deliv_Numb = value;
            }
        }

        [XmlElement("DELIV_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deliv_Item {
            get {
                return this._Deliv_Item;
            }
            set {
                this._Deliv_Item = value;
            }
        }
    }
}
