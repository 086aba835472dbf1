namespace Meldanix.Core.DICOM
{
    using System;
    using System.Linq;
    using Data;
    using Meldanix.Common;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// VNA study that is associated with a document in OnBase.
    /// </summary>
    public class VNAStudy : CoreDataObjectContainerDataSourceBased<vnastudy>
    {
        /// <summary>
        /// For serialization
        /// </summary>
        [Obsolete("Do not use", true)]
        public VNAStudy()
        {
        }

        /// <summary>
        /// Constructor that can be constructed by the static query performed in VNAStudyDataAccess
        /// </summary>
        /// <param name="study">DataObject from the vnastudy table</param>
        public VNAStudy(vnastudy study) : base(study)
        {
        }

        /// <summary>
        /// VNA Study internal ID in the database
        /// </summary>
        public long ID
        {
            get { return dataObject.vnastudynum; }
        }

        /// <summary>
        /// Study Instance Unique ID as found in the Dicom metadata
        /// </summary>
        public string StudyInstanceUID
        {
            get { return dataObject.studyinstanceuid; }
        }

        /// <summary>
        /// Document ID associated with the VNA Study in OnBase
        /// </summary>
        public long DocumentID
        {
            get { return dataObject.itemnum; }
        }

        /// <summary>
        /// View template ID associated with the VNA Study
        /// </summary>
        public long ViewTemplateID
        {
            get { return dataObject.viewtemplatenum; }
        }

        /// <summary>
        /// Find the Vendor Neutral Archive base object associated with the given DocumentID.
        /// </summary>
        /// <param name="session">User session to do table lookups</param>
        /// <param name="docID">Document associated with the VNA Study</param>
        /// <returns>Vendor neutral archive object for the given Document ID</returns>
        public static VendorNeutralArchiveBase GetVendorNeutralArchiveBase(Session session, long docID)
        {
            // Each lookup step below returns null instead of throwing, so callers must treat null
            // as "no archive for this document" whether the study, the view template or the
            // archive record is the missing link.
            var dataAccess = new VNAStudyDataAccess(session.DataSourceName);
            VNAStudy study = dataAccess.GetVNAStudyFromDocumentID(docID);

            if (study == null)
            {
                return null;
            }

            // The archive is reached only through the study's view template, whose VendorID
            // selects the archive record.
            ViewTemplate template = ViewTemplate.FromID(session, study.ViewTemplateID);

            if (template == null)
            {
                return null;
            }

            VendorNeutralArchive vna = VendorNeutralArchive.GetVendorNeutralArchiveByID(session.DataSourceName, template.VendorID);

            if (vna == null)
            {
                return null;
            }

            // The trailing null argument is passed through unchanged to the factory for every
            // study.
            return VendorNeutralArchiveFactory.Create(session, vna, study.StudyInstanceUID, null);
        }

        /// <summary>
        /// Returns viewer URL for a given document.
        /// This method should only be called by the web UI, as it would potentially do some
        /// additional work for anonymous users which could add a significant performance hit
        /// if happening in a programmatic context.
        /// </summary>
        /// <param name="session">Authentication session</param>
        /// <param name="page">Document page in OnBase associated with the VNA Study</param>
        /// <returns>VNA Study URL</returns>
        public static string GetVendorNeutralArchiveUrl(Session session, DocumentPage page)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(page, "page");
            // Only the page's DocumentID is used, so every page of a document resolves to the same
            // study URL.
            return GetVendorNeutralArchiveUrl(session, page.DocumentID);
        }

        /// <summary>
        /// Returns viewer URL for a given document.
        /// This method should only be called by the web UI, as it would potentially do some
        /// additional work for anonymous users which could add a significant performance hit
        /// if happening in a programmatic context.
        /// </summary>
        /// <param name="session">Authentication session</param>
        /// <param name="documentID">Document associated with the VNA Study</param>
        /// <returns>VNA Study URL</returns>
        public static string GetVendorNeutralArchiveUrl(Session session, long documentID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // This initial empty value is always replaced, because every failing path below throws
            // instead of returning.
            string url = String.Empty;
            var study = new VNAStudyDataAccess(session.DataSourceName).GetVNAStudyFromDocumentID(documentID);
            if (study == null)
            {
                // Unlike GetVendorNeutralArchiveBase, a missing link here throws, so the web UI
                // receives a specific error message instead of an empty URL.
                throw new VNADICOMException(string.Format("Could not find Study with Document ID {0}", documentID));
            }

            ViewTemplate template = ViewTemplate.FromID(session, study.ViewTemplateID);
            if (template == null)
            {
                throw new VNADICOMException(string.Format("Could not find ViewTemplate with ID {0}", study.ViewTemplateID));
            }

            // A template that exists but is not viewable gets its own exception type, so callers
            // can tell it apart from missing data.
            if (!template.IsViewable)
            {
                throw new VNADICOMViewTemplateIsNotViewableException(string.Format("ViewTemplate {0} is not viewable", study.ViewTemplateID));
            }

            VendorNeutralArchive vna = VendorNeutralArchive.GetVendorNeutralArchiveByID(session.DataSourceName, template.VendorID);
            if (vna == null)
            {
                throw new VNADICOMException(string.Format("Could not find Vendor Neutral Archive with ID {0}", template.VendorID));
            }

            VendorNeutralArchiveBase viewer = VendorNeutralArchiveFactory.Create(session, vna, study.StudyInstanceUID, null);
            url = viewer.GetDicomViewerUrl();

            return url;
        }

        /// <summary>
        /// Data cleanup that purges metadata of a document associated with a study
        /// </summary>
        /// <param name="session">Authentication session</param>
        /// <param name="documentID">Document containing a VNA Study.</param>
        public static void PurgeStudyData(Session session, long documentID)
        {
            // Rejects zero and negative IDs before any database work; the argument name reported
            // in the error is "docID".
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(documentID, "docID");
            var dataAccess = new VNAStudyDataAccess(session.DataSourceName);
            dataAccess.PurgeVNAStudyFromDocumentID(documentID);
        }
    }
}
