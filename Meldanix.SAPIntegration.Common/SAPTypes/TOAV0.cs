/*
 * Defines two XML-mapped records. TOAV0 holds object, archive and document identifiers together
 * with archive and deletion dates, all as strings, and TOAV0Exception pairs a document id with a
 * message. Both depend on their XmlElement names for the form they take in XML.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    [BAPIInformationAttribute(ABAPName = "TOAV0")]
    public class TOAV0 : ISAPType
    {
        private string _Sap_Object;
        private string _Object_Id;
        private string _Archiv_Id;
        private string _Arc_Doc_Id;
        private string _Ar_Object;
        /// <summary>
        /// Dates are kept as plain strings with no parsing or format check, so whatever text a
        /// caller sets is written out unchanged.
        /// </summary>
        private string _Ar_Date;
        private string _Del_Date;
        private string _Reserve;

        [XmlElement("SAP_OBJECT")]      
        public string Sap_Object
        {
            get { return _Sap_Object; }
            set { _Sap_Object = value; }
        }

        [XmlElement("OBJECT_ID")]
        public string Object_Id
        {
            get { return _Object_Id; }
            set { _Object_Id = value; }
        }

        [XmlElement("ARCHIV_ID")]
        public string Archiv_Id
        {
            get { return _Archiv_Id; }
            set { _Archiv_Id = value; }
        }

        [XmlElement("ARC_DOC_ID")]
        public string Arc_Doc_Id
        {
            get { return _Arc_Doc_Id; }
            set { _Arc_Doc_Id = value; }
        }

        [XmlElement("AR_OBJECT")]
        public string Ar_Object
        {
            get { return _Ar_Object; }
            set { _Ar_Object = value; }
        }

        [XmlElement("AR_DATE")]
        public string Ar_Date
        {
            get { return _Ar_Date; }
            set { _Ar_Date = value; }
        }

        [XmlElement("DEL_DATE")]
        public string Del_Date
        {
            get { return _Del_Date; }
            set { _Del_Date = value; }
        }
        
        [XmlElement("RESERVE")]
        public string Reserve
        {
            get { return _Reserve; }
            set { _Reserve = value; }
        }
    } 

    /// <summary>
    /// This is a value type: assigning or passing it copies both strings, so changing Message on a
    /// copy leaves the original untouched, and its default value has both properties null.
    /// </summary>
    [Serializable()]
    public struct TOAV0Exception
    {
        [XmlElement("ARC_DOC_ID")]
        public string Arc_Doc_Id { get; set; }

        /// <summary>
        /// XML element names are case-sensitive, so this element must appear exactly as Message,
        /// not in the upper case used for ARC_DOC_ID.
        /// </summary>
        [XmlElement("Message")]
        public string Message { get; set; }
    }
}
