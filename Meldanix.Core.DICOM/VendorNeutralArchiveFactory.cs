using System;
using Meldanix.Common;
using Meldanix.Common.Core.DICOM;
using System.Collections.Generic;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Factory class for creating VendorNeutralArchives
    /// </summary>
    public static class VendorNeutralArchiveFactory
    {
        #region methods

        /// <summary>
        /// Creates a VendorNeutralArchive of the specified type.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="vnaID">The ID for the Vendor Neutral Archive.</param>
        /// <param name="studyUID">The DICOM StudyInstanceUID for the study.</param>
        /// <param name="dicomRepository"></param>
        /// <returns>The initialized VendorNeutralArchive.</returns>
        public static VendorNeutralArchiveBase Create(Session session, long vnaID, string studyUID, string dicomRepository)
        {
            VendorNeutralArchive archive = VendorNeutralArchive.GetVendorNeutralArchiveByID(session.DataSourceName, vnaID);
            return VendorNeutralArchiveFactory.Create(session, archive, studyUID, dicomRepository);
        }

        /// <summary>
        /// Creates a <see cref="VendorNeutralArchiveBase"/> of the specified type.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="vendorNeutralArchive">The vendor Neutral Archive.</param>
        /// <param name="studyUID">The study UID for the document.</param>
        /// <param name="dicomRepository">The URL encoded dicom repository for the study data. Only applicable to CSImaging</param>
        /// <returns>The initialized <see cref="VendorNeutralArchiveBase"/>.</returns>
        /// <exception cref="DICOMParameterException">Thrown if parameters not found for VendorID: {vendorID}</exception>
        /// <exception cref="DICOMVendorNotSupportedException">Thrown if VendorType {vendorType} not suppoerted.</exception>
        public static VendorNeutralArchiveBase Create(Session session, VendorNeutralArchive vendorNeutralArchive, string studyUID, string dicomRepository)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(vendorNeutralArchive, "vendorNeutralArchive");


            VendorNeutralArchiveType vendorType = vendorNeutralArchive.Type;
            long vendorID = vendorNeutralArchive.ID;
            IEnumerable<VendorNeutralArchiveParameter> parameters = VendorNeutralArchiveParameter.GetVendorNeutralArchiveParameters(session.DataSourceName, vendorID);

            if (parameters == null)
            {
                throw new DICOMParameterException(FormattableString.Invariant($"Parameters not found for VendorID {vendorID}"));
            }

            switch (vendorType)
            {
                case VendorNeutralArchiveType.Merge:
                    return new MergeVendorNeutralArchive(session, studyUID, parameters);
                case VendorNeutralArchiveType.Agfa:
                    return new AgfaVendorNeutralArchive(session, studyUID, parameters);
                case VendorNeutralArchiveType.CalgaryScientific:
                    return new CalgaryScientificVendorNeutralArchive(session, studyUID, dicomRepository, parameters);
                case VendorNeutralArchiveType.TeraRecon:
                    return new TeraReconVendorNeutralArchive(session, studyUID, parameters);
                case VendorNeutralArchiveType.VitalImages:
                    return new VitalVendorNeutralArchive(session, studyUID, parameters);
                case VendorNeutralArchiveType.NilReadMobile:
                    IDICOMURLProvider urlProvider = new NilReadURLProvider(parameters);
                    return new NilReadVendorNeutralArchive(session, studyUID, urlProvider);
                default:
                    throw new DICOMVendorNotSupportedException(FormattableString.Invariant($"VendorType {vendorType} not supported"));
            }
        }

        #endregion methods
    }
}
