/*
 * Finds the span of document IDs for the document type named on a document attachment job. It
 * queries the smallest and largest ID for that type, lowers the minimum by one, and builds the
 * range through the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    internal sealed class FromDocumentTypeIDLoader : DocumentIDLoaderBase
    {
        private readonly IAttachmentDataAccessRoot _dataAccess;
        private readonly IDocumentAttachmentJob _documentAttachment;

        public FromDocumentTypeIDLoader(IAttachmentDataAccessRoot dataAccess, IDocumentAttachmentJob attachment)
        {
            // This is the null check for the job, since DocumentIDLoaderProvider passes it through
            // unchecked.
            Guard.VerifyArgumentNotNull(attachment, nameof(attachment));
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            
            _documentAttachment = attachment;
            _dataAccess = dataAccess;
        }
        
        public override IDocumentIDRange GetDocumentIDRange()
        {
            // With IDs 500 through 900 for this document type, the range passed on is 499 to 900.
            long minID = _dataAccess.AttachmentJobItemDataAccess.GetMinDocumentIDForDocumentType(_documentAttachment.DocumentTypeID) - 1;
            long maxID = _dataAccess.AttachmentJobItemDataAccess.GetMaxDocumentIDForDocumentType(_documentAttachment.DocumentTypeID);
            return CreateIDRange(minID, maxID);
        }
    }
}
