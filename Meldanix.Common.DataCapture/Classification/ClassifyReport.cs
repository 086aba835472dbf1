/*
 * Wraps one classifyreports row; the error and read flags are stored as long fields but exposed as
 * bools, where any nonzero value reads as true and writing stores 1 or 0.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A classifier report (a training verification report among them): one row of the
    /// classifyreports table.
    /// </summary>
    public class ClassifyReport : CoreDataObjectContainerDataSourceBased<classifyreports>
    {
        public ClassifyReport() { }

        /// <summary>
        /// A new report for a document of a classifier system, not yet read.
        /// </summary>
        public ClassifyReport(long systemId, long documentId, bool hasError)
        {
            // IsRead is never written here, so the read flag keeps the starting value of the
            // base's dataObject.
            SystemID = systemId;
            DocumentID = documentId;
            HasError = hasError;
        }

        /// <summary>
        /// Writes the flags as raw longs, bypassing the bool setters, so a stored 2 stays 2 while
        /// HasError still reads true; ClassifyReportExtended passes its values through here.
        /// </summary>
        public ClassifyReport(long id, long systemId, long documentId, long hasError, long isRead, System.DateTime dateRead)
        {
            ID = id;
            SystemID = systemId;
            DocumentID = documentId;
            base.dataObject.haserror = hasError;
            base.dataObject.isread = isRead;
            DateRead = dateRead;
        }

        public long ID
        {
            get { return base.dataObject.classifyreportnum; }
            set { base.dataObject.classifyreportnum = value; }
        }

        public long SystemID
        {
            get { return base.dataObject.clsystemnum; }
            set { base.dataObject.clsystemnum = value; }
        }

        public long DocumentID
        {
            get { return base.dataObject.itemnum; }
            set { base.dataObject.itemnum = value; }
        }

        public System.DateTime DateRead
        {
            get { return base.dataObject.dateread; }
            set { base.dataObject.dateread = value; }
        }

        public bool HasError
        {
            // For example, haserror 0 gives false, while 1 or -1 gives true.
            get { return base.dataObject.haserror != 0; }
            set { base.dataObject.haserror = value ? 1 : 0; }
        }

        public bool IsRead
        {
            get { return base.dataObject.isread != 0; }
            set { base.dataObject.isread = value ? 1 : 0; }
        }
    }
}
