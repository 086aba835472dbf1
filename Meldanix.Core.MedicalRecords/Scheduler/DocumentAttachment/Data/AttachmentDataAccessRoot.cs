/*
 * Gives the document attachment scheduler its three data-access objects, all built from the
 * session's data source name. Each object is created lazily on the first read of its property and
 * is then reused for the life of this root. The job item and job access objects each get only the
 * data source name. The parsed queue access object and its date-range helper share one
 * DatabaseContext.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Data;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    internal sealed class AttachmentDataAccessRoot : IAttachmentDataAccessRoot
    {
        private Lazy<IBulkAttachmentJobItemDataAccess> _attachmentJobItemAccess;
        private Lazy<IBulkAttachmentJobDataAccess> _attachmentJobAccess;
        private Lazy<IParsedQueueDataAccess> _parsedQueueAccess;
        
        public AttachmentDataAccessRoot(Session session)
        {
            // The session is checked before the lambdas below capture it, because they read
            // Session.DataSourceName only when a property is first read.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Session = session;

            _attachmentJobItemAccess = new Lazy<IBulkAttachmentJobItemDataAccess>(() => new BulkAttachmentJobItemDataAccess(Session.DataSourceName));
            _attachmentJobAccess = new Lazy<IBulkAttachmentJobDataAccess>(() => new BulkAttachmentJobDataAccess(Session.DataSourceName));
            
            // This context is created now, even if ParsedQueueDataAccess is never read; only the
            // objects wrapping it wait until first use.
            var context = new DatabaseContext(Session.DataSourceName);
            // ParsedQueueDataAccess and DocumentAttachmentDateRangeDataAccess receive the same
            // context instance rather than one each.
            _parsedQueueAccess = new Lazy<IParsedQueueDataAccess>(() => new ParsedQueueDataAccess(context, new DocumentAttachmentDateRangeDataAccess(context)));
        }

        public Session Session { get; }

        public IBulkAttachmentJobItemDataAccess AttachmentJobItemDataAccess => _attachmentJobItemAccess.Value;
        
        public IBulkAttachmentJobDataAccess AttachmentJobDataAccess => _attachmentJobAccess.Value;

        public IParsedQueueDataAccess ParsedQueueDataAccess => _parsedQueueAccess.Value;
    }
}
