using Meldanix.Core;
using Meldanix.Core.CIC;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Meldanix.Core.HostedSigning.Data
{
    /// <summary>
    /// Signature configuration access for hosted signing, scoped to the session given at
    /// construction.
    /// </summary>
    public class DocuSignConfigSData : CoreDataObjectContainerDataSourceBased<cicsigconfig>
    {
        private Session _session;

        /// <summary>
        /// The package version of hosted signing: the version whose package history and
        /// credential rows the hosted signing queries read.
        /// </summary>
        public const long HOSTED_SIGNING_VERSIONID = 2;

        /// <summary>
        /// The values mirror the SIGNATURE_METHOD constants and are stored as numbers in
        /// signaturemethod. Renumbering them breaks existing rows.
        /// </summary>
        public enum eCICSignatureTypes
        {
            CIC_CLICK2SIGN      = 0, // equivalent to SIGNATURE_METHOD_CIC_CLICK2SIGN
            CIC_LIVE            = 1, // equivalent to SIGNATURE_METHOD_CIC_LIVE
            CIC_FINGERPRINT     = 2, // equivalent to SIGNATURE_METHOD_CIC_FINGERPRINT
            CIC_VOICE           = 3, // equivalent to SIGNATURE_METHOD_CIC_VOICE
            DS_SIGNHERE         = 4, // equivalent to SIGNATURE_METHOD_DS_SIGNHERE
            DS_SIGNHEREOPTIONAL = 5, // equivalent to SIGNATURE_METHOD_DS_SIGNHEREOPTIONAL
            DS_APPROVE          = 6, // equivalent to SIGNATURE_METHOD_DS_APPROVE
            DS_DECLINE          = 7, // equivalent to SIGNATURE_METHOD_DS_DECLINE
            DS_EMAILADDRESS     = 8, // equivalent to SIGNATURE_METHOD_DS_EMAILADDRESS
            DS_DATESIGNED       = 9, // equivalent to SIGNATURE_METHOD_DS_DATESIGNED
            DS_FULLNAME         = 10, // equivalent to SIGNATURE_METHOD_DS_FULLNAME
            DS_INITIALHERE          = 11, // equivalent to SIGNATURE_METHOD_DS_INITIALHERE
            DS_INITIALHEREOPTIONAL  = 12, // equivalent to SIGNATURE_METHOD_DS_INITIALHEREOPTIONAL
            CIC_LIVETABLET      = 13, // equivalent to SIGNATURE_METHOD_CIC_LIVETABLET
            CIC_SCRIPTNAME      = 14, // equivalent to SIGNATURE_METHOD_CIC_SCRIPTNAME
            CIC_SCRIPTINITIALS  = 15, // equivalent to SIGNATURE_METHOD_CIC_SCRIPTINITIALS
        }

        /// <summary>
        /// Values are persisted in cicpackagestatus. DOCUSIGN_PURGED sits apart at 999, so new
        /// states must not reuse that number.
        /// </summary>
        public enum eCICPackageStatus
        {
            CIC_NEW               = 0,
            CIC_COMPLETED         = 1,
            DOCUSIGN_NEW          = 2,
            DOCUSIGN_COMPLETED    = 3,
            DOCUSIGN_DECLINED     = 4,
            DOCUSIGN_CREATED      = 5,
            DOCUSIGN_DELETED      = 6,
            DOCUSIGN_VOIDED       = 7,
            DOCUSIGN_PURGED       = 999
        }

        /// <summary>
        /// Numeric values are persisted, with zero meaning no hosted signing.
        /// </summary>
        public enum eSigningServiceType
        {
            NOT_HOSTED = 0,
            CIC_SIGNATURE = 1,
            DOCUSIGN_SIGNATURE = 2
        }

        public DocuSignConfigSData(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns every signature placement configured for one document type, fetched through the
        /// registered CIC data access service.
        /// </summary>
        public CICSigConfigList GetSignatures(long _itemtypenum)
        {
            CICSigConfigList list = Meldanix.Core.Data.CICDataAccessRegistry.Instance.GetService().Create(_session).GetSigConfigData(_itemtypenum);

            return list;
        }
    }
}
