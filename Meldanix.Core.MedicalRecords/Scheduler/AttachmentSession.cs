/*
 * Wraps a core session and hands out new sessions looked up from it. Each new session comes from a
 * session service bound to the wrapped session's data source and is fetched by the wrapped
 * session's ID.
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
using Microsoft.Extensions.DependencyInjection;
using DocumentAttachmentCode = Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment;
using CoreSession = Meldanix.Core.Session;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler
{
    /// <summary>
    /// An implementation of <see cref="IAttachmentSession"/>.
    /// </summary>
    internal sealed class AttachmentSession : IAttachmentSession
    {
        public AttachmentSession(CoreSession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            CurrentSession = session;
        }

        /// <summary>
        /// Gets a new trusted session using the current session.
        /// </summary>
        public CoreSession GetNewTrustedSession()
        {
            // Each call builds a separate session object, and the caller owns it: the bulk
            // attachment root disposes each one with a using block.
            return CreateThreadSafeSession();
        }

        private CoreSession CreateThreadSafeSession()
        {
            // The service is bound to the wrapped session's data source, so the lookup stays on
            // that same source.
            var sessionService = new SessionService(CurrentSession.DataSourceName);
            var newSession = sessionService.GetSession(CurrentSession.ID);

            // Returns null when the session service yields something other than a core session.
            return newSession is CoreSession trustedSession 
                ? trustedSession 
                : null;
        }

        /// <summary>
        /// Set only in the constructor, after the null check, so later reads always see a non-null
        /// session.
        /// </summary>
        private CoreSession CurrentSession { get; }
    }
}
