using System;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A classifier report with the name and dates of the document it is about.
    /// </summary>
    public class ClassifyReportExtended : ClassifyReport
    {
        public ClassifyReportExtended() { }

        public ClassifyReportExtended(long id, long systemId, long documentId, long hasError, long isRead, DateTime dateRead,
            string documentName, DateTime dateStored, DateTime documentDate)
            : base(id, systemId, documentId, hasError, isRead, dateRead)
        {
            DocumentName = documentName;
            DateStored = dateStored;
            DocumentDate = documentDate;
        }

        public string DocumentName { get; set; }

        public DateTime DateStored { get; set; }

        public DateTime DocumentDate { get; set; }
    }
}
