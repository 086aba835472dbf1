using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Meldanix.Common;
using Meldanix.Common.Core.DICOM;
using Meldanix.Core.DICOM.Data;
using Meldanix.Core.License;
using Meldanix.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Encapsulates a Vendor Neutral Archive.
    /// </summary>
    public class VendorNeutralArchive
    {
        #region fields
        private readonly vendornarchive _vendornarchiveDataObject;
        private readonly string _datasourceName;
        #endregion fields

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VendorNeutralArchive"/> class.
        /// </summary>
        /// <param name="vendornarchive">The vendornarchive data object</param>
        /// <param name="datasourceName">The datasource name.</param>
        public VendorNeutralArchive(vendornarchive vendornarchive, string datasourceName)
        {
            Guard.VerifyArgumentNotNull(vendornarchive, "vendornarchive");
            Guard.StringIsNotNullOrEmpty(datasourceName, "datasourceName");
            _vendornarchiveDataObject = vendornarchive;
            _datasourceName = datasourceName;
        }
        #endregion constructor

        #region properties

        /// <summary>
        /// The ID of the VendorNeutralArchive
        /// </summary>
        public long ID
        {
            get
            {
                return _vendornarchiveDataObject.vendornarchivenum;
            }
        }

        /// <summary>
        /// Gets the Vendor Type for the VendorNeutralArchive
        /// </summary>
        public VendorNeutralArchiveType Type
        {
            get
            {
                return (VendorNeutralArchiveType)_vendornarchiveDataObject.vendortype;
            }
        }

        /// <summary>
        /// The name of the VendorNeutralArchive
        /// </summary>
        public string Name
        {
            get
            {
                return _vendornarchiveDataObject.archivename;
            }
        }

        /// <summary>
        /// The flags of the VendorNeutralArchive
        /// </summary>
        public long Flags
        {
            get
            {
                return _vendornarchiveDataObject.flags;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Gets a VendorNeutralArchive by the DICOM Placeholder Document ID.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="docID">The DocumentID of the DICOM Placeholder Document.</param>
        /// <returns>VendorNeutralArchive.</returns>
        public static VendorNeutralArchiveBase GetVendorNeutralArchiveBase(Session session, long docID)
        {
            Document Doc = Document.FromID(session, docID);
            PlatterManagement.IRetrieval pageRetrieval = PlatterManagement.Factory.GetRetrieval(session);

            System.IO.Stream streamFoundPage = pageRetrieval.GetDocStream(Doc.DefaultRenditionOfLatestRevision.Pages[0]);

            return VendorNeutralArchive.GetVendorNeutralArchiveBase(session, streamFoundPage);
        }

        /// <summary>
        /// Gets a VendorNeutralArchive by DICOM Placeholder Document Xml
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="xmlStream">The stream containing the DICOM Placeholder Document</param>
        /// <returns>VendorNeutralArchive.</returns>
        public static VendorNeutralArchiveBase GetVendorNeutralArchiveBase(Session session, Stream xmlStream)
        {
            XmlDocument xml = new XmlDocument();
            SecureXmlDocument.SecureLoad(xml, xmlStream);

            XmlElement root = xml.DocumentElement;
            XmlNode vendorNode = root.SelectSingleNode("Vendor");
            XmlNode vendorTypeNode = root.SelectSingleNode("VendorType");
            XmlNode studyUidNode = root.SelectSingleNode("Study/UID");
            XmlNode dicomRepositoryNode = root.SelectSingleNode("Study/DicomRepository");
            Guard.VerifyArgumentNotNull(vendorNode, "VendorNode", "xmlStream is not a DICOM Placeholder Document");
            Guard.VerifyArgumentNotNull(vendorTypeNode, "VendorTypeNode", "DICOM Placeholder did not contain a node for VendorType");
            Guard.VerifyArgumentNotNull(studyUidNode, "StudyUID", "DICOM Placeholder did not contain a node for Study/UID");

            if (!String.Equals(vendorNode.InnerText, "VendorArchive", StringComparison.InvariantCultureIgnoreCase))
                throw new FileFormatException("xmlStream is not a DICOM Placeholder Document");

            string dicomRepository = string.Empty;
            if (dicomRepositoryNode != null)
            {
                dicomRepository = dicomRepositoryNode.InnerText;
            }

            string studyUID = studyUidNode.InnerText;
            long vendorID = Convert.ToInt64(vendorTypeNode.InnerText);
            VendorNeutralArchive archive = GetVendorNeutralArchiveByID(session.DataSourceName, vendorID);
            return VendorNeutralArchiveFactory.Create(session, archive, studyUID, dicomRepository);
        }

        /// <summary>
        /// Gets the Vendor Neutral Archive's home page from the passed-in DICOM Placeholder Xml
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="xmlStream">The stream containing the DICOM Placeholder Document Xml</param>
        /// <returns>string</returns>
        public static string GetVendorNeutralArchiveUrl(Session session, Stream xmlStream)
        {
            string retVal = string.Empty;
            XmlDocument xml = new XmlDocument();
            SecureXmlDocument.SecureLoad(xml, xmlStream);
            XmlNode vendorNode = xml.DocumentElement.SelectSingleNode("Vendor");
            if (vendorNode != null && String.Equals(vendorNode.InnerText, "VendorArchive", StringComparison.InvariantCultureIgnoreCase))
            {
                xmlStream.Seek(0, SeekOrigin.Begin);
                retVal = VendorNeutralArchive.GetVendorNeutralArchiveBase(session, xmlStream).GetDicomViewerUrl();
            }
            return retVal;
        }

        /// <summary>
        /// Gets a list of vendor Neutral Archives for the given Session.
        /// </summary>
        /// <param name="dataSourceName">The current datasource name.</param>
        /// <returns>Collection of VendorNeutralArchives</returns>
        public static System.Collections.Generic.IEnumerable<VendorNeutralArchive> GetVendorNeutralArchives(string dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection(dataSourceName, _vendorNeutralArchivesLoader, CacheKey.MRMVendorNeutralArchiveList);
        }

        private static IEnumerable<VendorNeutralArchive> VendorNeutralArchivesLoader(string dataSourceName)
        {
            var dataAccess = new VendorNeutralArchiveDataAccess(new DatabaseContext(dataSourceName));
            return dataAccess.GetVendorNeutralArchiveList().ToReadOnlyCollection();
        }

        private static readonly DatasourceLoader<IEnumerable<VendorNeutralArchive>> _vendorNeutralArchivesLoader = VendorNeutralArchivesLoader;

        /// <summary>
        /// Get a VendorNeutralArchive by its ID for the given Session.
        /// </summary>
        /// <param name="dataSourceName">The current datasource name.</param>
        /// <param name="vnaID">The ID for the archive</param>
        /// <returns>VendorNeutralArchive.</returns>
        public static VendorNeutralArchive GetVendorNeutralArchiveByID(string dataSourceName, long vnaID)
        {
            return GetVendorNeutralArchives(dataSourceName).FirstOrDefault(listItems => listItems.ID == vnaID);
        }

        /// <summary>
        /// Gets whether the Vendor Neutral Archive product is licensed.
        /// </summary>
        /// <returns>bool. True if licensed, false otherwise</returns>
        public bool IsLicensed()
        {
            switch (this.Type)
            {
                case VendorNeutralArchiveType.Merge:
                    return this.isMergeLicensed();
                case VendorNeutralArchiveType.Agfa:
                    return this.isAgfaLicensed();
                case VendorNeutralArchiveType.CalgaryScientific:
                    return this.isCalgaryScientificLicensed();
                case VendorNeutralArchiveType.TeraRecon:
                    return this.isTeraReconLicensed();
                case VendorNeutralArchiveType.VitalImages:
                    return this.isVitalLicensed();
                case VendorNeutralArchiveType.NilReadMobile:
                    return this.isNilReadLicensed();
                default:
                    return false;
            }
        }

        private bool isCalgaryScientificLicensed()
        {
            return LicenseManager.GetLicenseManager(this._datasourceName).IsProductLicensed(ProductType.VDRCALG);
        }

        private bool isAgfaLicensed()
        {
            return LicenseManager.GetLicenseManager(this._datasourceName).IsProductLicensed(ProductType.MRMAGFA);
        }

        private bool isMergeLicensed()
        {
            return LicenseManager.GetLicenseManager(this._datasourceName).IsProductLicensed(ProductType.MRMICR);
        }

        private bool isTeraReconLicensed()
        {
            return LicenseManager.GetLicenseManager(this._datasourceName).IsProductLicensed(ProductType.RCDIR);
        }

        private bool isVitalLicensed()
        {
            return LicenseManager.GetLicenseManager(this._datasourceName).IsProductLicensed(ProductType.MRMVI);
        }

        private bool isNilReadLicensed()
        {
            return LicenseManager.GetLicenseManager(this._datasourceName).IsProductLicensed(ProductType.NilReadMobile);
        }

        #endregion methods
    }
}
