/*
 * Holds one barcode record as five strings. Each property has an XmlElement attribute that maps it
 * to an upper-case element name with no namespace prefix. The BAPIInformation attribute ties the
 * class to the ABAP structure BAPIBARC.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Barcode record for BAPI
    /// </summary>
    [Serializable]
    [BAPIInformation(ABAPName = "BAPIBARC")]
    public class BAPIBARC : ISAPType
    {
        /// <summary>
        /// Backing fields start as null, so XmlSerializer omits any property that was never set
        /// instead of writing an empty element.
        /// </summary>
        private string _Barcode;
        private string _Contrep;
        private string _Docid;
        /// <summary>
        /// The archiving date stays plain text; nothing here parses or checks its format.
        /// </summary>
        private string _Ardate;
        private string _Doctype;

        /// <summary>
        /// Barcode
        /// </summary>
        [XmlElement("BARCODE", Form = XmlSchemaForm.Unqualified)]
        public string Barcode
        {
            get
            {
                return _Barcode;
            }
            set
            {
                // Values are stored exactly as given, including null, empty or over-long strings,
                // since no setter checks length or content.
                _Barcode = value;
            }
        }

        /// <summary>
        /// Content repository
        /// </summary>
        [XmlElement("CONTREP", Form = XmlSchemaForm.Unqualified)]
        public string Contrep
        {
            get
            {
                return _Contrep;
            }
            set
            {
                _Contrep = value;
            }
        }

        /// <summary>
        /// Document ID
        /// </summary>
        [XmlElement("DOCID", Form = XmlSchemaForm.Unqualified)]
        public string Docid
        {
            get
            {
                return _Docid;
            }
            set
            {
                _Docid = value;
            }
        }

        /// <summary>
        /// Archiving date
        /// </summary>
        [XmlElement("ARDATE", Form = XmlSchemaForm.Unqualified)]
        public string Ardate
        {
            get
            {
                return _Ardate;
            }
            set
            {
                _Ardate = value;
            }
        }

        /// <summary>
        /// Type of archived document
        /// </summary>
        [XmlElement("DOCTYPE", Form = XmlSchemaForm.Unqualified)]
        public string Doctype
        {
            get
            {
                return _Doctype;
            }
            set
            {
                _Doctype = value;
            }
        }
    }
}
