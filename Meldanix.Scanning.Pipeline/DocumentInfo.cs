/*
 * Holds per-document data assigned to pages during separation, with an identifier drawn from a
 * shared counter.
 */
using System;
using System.Threading;

namespace Meldanix.Scanning.Pipeline
{
    public class DocumentInfo
    {
        /// <summary>
        /// Shared by all instances and decremented atomically, so documents created concurrently
        /// get distinct IDs; the first is -23, the next -24.
        /// </summary>
        private static long _previousID = -22;

        public DocumentInfo()
            : this(Interlocked.Decrement(ref _previousID))
        {
        }

        private DocumentInfo(long documentID)
        {
            DocumentID = documentID;
        }

        /// <summary>
        /// Get a unique id for identifying documents as they are separated.
        /// </summary>
        public long DocumentID {get;}

        public long DocumentTypeID {get; set;}
        public DateTime? DocumentDate {get; set;}

        public bool FailedMinimumBarCodeOccurrence {get; set;}

        /// <summary>
        /// Copies type and date from the page that opens the document; the new ID comes from the
        /// parameterless constructor.
        /// </summary>
        public static DocumentInfo CreateNew(IPageInfo firstPage)
        {
            if (firstPage == null)
            {
                throw new ArgumentNullException(nameof(firstPage));
            }

            return new DocumentInfo
                   {
                           DocumentTypeID = firstPage.DocumentTypeID,
                           DocumentDate = firstPage.DocumentDate
                   };
        }
    }
}
