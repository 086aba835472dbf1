using Meldanix.Common.Core.DICOM;
using Meldanix.Core.DICOM.Data;
using System;
using System.Runtime.CompilerServices;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// VNAInstanceSeriesStudyManager is the place for db connected functionality associated with 
    /// managing studies,series, and instances
    /// </summary>
    public static class VnaInstanceSeriesStudyManager
    {

        /// <summary>
        /// Gets a collection of VNAInstanceSeriesStudy references given a DocumentID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="DocumentID">The DocID</param>
        /// <returns>VNAInstanceSeriesStudyList</returns>
        public static VNAInstanceSeriesStudyList FromDocumentID(Session session, long DocumentID)
        {
            var dataAccess = new VNAInstanceSeriesStudyDataAccess(session.DataSourceName);
            return dataAccess.GetVNAInstanceSeriesStudyListForDocumentID(DocumentID);
        }

        /// <summary>
        /// Gets the StudyUID given a DocumentID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="DocumentID">The DocID</param>
        /// <returns>The StudyUID, or null if no study is found.</returns>
        /// <remarks>This expects there is only one study imported for each Document</remarks>
        public static string StudyUIDFromDocumentID(Session session, long DocumentID)
        {
            var dataAccess = new VNAStudyDataAccess(session.DataSourceName);
            VNAStudy study = dataAccess.GetVNAStudyFromDocumentID(DocumentID);
            return study == null ? null : study.StudyInstanceUID;
        }

        /// <summary>
        /// Determines whether [is study UID exists] [the specified session].
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="StudyUID">The study UID.</param>
        /// <returns>
        ///   <c>true</c> if [is study UID exists] [the specified session]; otherwise, <c>false</c>.
        /// </returns>
        public static bool DoesStudyUIDExist(Session session, string StudyUID)
        {
            var dataAccess = new VNAStudyDataAccess(session.DataSourceName);
            return dataAccess.GetVNAStudyFromStudyUID(StudyUID) != null;
        }

        /// <summary>
        /// Inserts a VNAInstanceSeriesStudyList Collection into the data base.
        /// Make sure there is a transaction established before calling this
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="newInstances">A VNAInstanceSeriesStudyList.</param>
        /// <param name="documentID">The associated document ID.</param>
        /// <param name="viewTemplateID">The view template ID.</param>
        public static void InsertNewInstances(Session session, VNAInstanceSeriesStudyList newInstances, long documentID, long viewTemplateID)
        {
            var dataAccess = new VNAInstanceSeriesStudyDataAccess(session.DataSourceName);
            if (!dataAccess.ImportNewVNAInstanceSeriesStudy(newInstances, documentID, viewTemplateID))
            {
                throw new InvalidOperationException("ImportNewVNAInstanceSeriesStudy failed");
            }
        }
    }
}
