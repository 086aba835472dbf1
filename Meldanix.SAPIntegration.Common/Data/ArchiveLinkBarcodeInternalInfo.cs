using System;
using System.Xml.XPath;
using Meldanix.Data;
using FenteLor;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Summary description for ArchiveLinkBarcodeInternalInfo
    /// </summary>
    public class ArchiveLinkBarcodeInternalInfo
    {
        /// <summary>
        /// Every property reads and writes this row directly.
        /// </summary>
        private readonly sapbarcodeint dataObject;

        public ArchiveLinkBarcodeInternalInfo()
        {
            dataObject = new sapbarcodeint();
        }
        /// <summary>
        /// This Constructor allows the calling code to create a new ArchiveLinkBarcodeInternalInfo object
        /// from a DataObject that is created from a call to the Task Processing Framework. This
        /// constructor makes it possible to add more helper functionality to a dataObject, furthermore, changes to
        /// the dataobject shema would be localized into this class.
        /// </summary>
        /// <param name="dataObject">The object from which to derive the properties of the ArchiveLinkBarcodeInternalInfo</param>
        public ArchiveLinkBarcodeInternalInfo(DataObject dataObject)
        {
            // Throws InvalidCastException unless the object is a sapbarcodeint.
            this.dataObject = (sapbarcodeint)dataObject;
        }

        
        /// <summary>
        /// The SAP document type
        /// </summary>
        public string SAPDocumentType
        {
            get { return dataObject.sapdocument_type;}
            set {dataObject.sapdocument_type = value;}
        }

        /// <summary>
        /// The SAP object key
        /// </summary>
        public string ObjectKey
        {
            get { return dataObject.object_key; }
            set { dataObject.object_key = value; }
        }

        /// <summary>
        /// SAP Object Type
        /// </summary>
        public string SAPObjectType
        {
            get { return dataObject.sapobject_type;}
            set { dataObject.sapobject_type = value; }
        }

        /// <summary>
        /// Barcode
        /// </summary>
        public string Barcode
        {
            get { return dataObject.barcode; }
            set { dataObject.barcode = value; }
        }

        /// <summary>
        /// Process Options
        /// </summary>
        public long ProcessOptions
        {
            get { return dataObject.processoptions; }
            set { dataObject.processoptions = value; }
        }

        /// <summary>
        /// Document Type Number
        /// </summary>
        public long DocumentTypeNum
        {
            // Maps to the itemtypenum column despite the property name.
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Error - Error if any exists
        /// </summary>
        public string Error
        {
            // Unlike ErrorDesc on the request info, no length limit is applied here.
            get { return dataObject.errordesc; }
            set { dataObject.errordesc = value; }
        }

        /// <summary>
        /// The ObJect data
        /// </summary>
        public sapbarcodeint DataObject
        {
            get
            {
                return dataObject;
            }
        }
    }
}
