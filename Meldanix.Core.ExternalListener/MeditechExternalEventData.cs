using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.ERS;
using static Meldanix.Core.EventManager;
using Meldanix.Core.ERS.Data;
using FenteLor;
using Meldanix.Data;
using Meldanix.Core.Meditech;
using Meldanix.Logging;

namespace Meldanix.Core.ExternalListener
{
    /// <summary>
    /// Variant for MUMPS endpoints; events are written only when a Meditech system has been
    /// resolved for the document.
    /// </summary>
    internal class MeditechExternalEventData : ExternalEventData
    {
        /// <summary>
        /// HS356340: This is a internal class. It's only meant to be used by Document Event Listenener.
        /// Newly defined Meditech system record. Do not save it in database. Caller needs to initialize it before passing it in and use it because it avoids a round trip to database.
        /// </summary>
        internal ExternalSystem MeditechSystem { get; set; }

        public override ERSServerMode ServerMode
        {
            get
            {
                return ERSServerMode.MUMPS;
            }
        }

        public MeditechExternalEventData(DatabaseContext dbContext, IDatabaseUtilities dbUtilities = null) : base(dbContext, dbUtilities) { }

        internal override IEnumerable<ERSDocumentType> GetDocTypeURLMappings()
        {
            var docTypes = ExternalEventUtility.GetAllDocTypeURLMappings(this.DbContext);
            foreach (var item in docTypes)
            {
                if (!item.Urls.All(url => url.Mode != ERSServerMode.MUMPS))
                {
                    item.Urls.RemoveAll(url => url.Mode != ERSServerMode.MUMPS);
                    yield return item;
                }
            }
        }

        protected override ERSEventType? GetEventTypeFromServerMode(ERSServerMode serverMode, DocumentEventProperties properties)
        {
            switch (serverMode)
            {
                case ERSServerMode.MUMPS:
                    // A null properties counts as no retrieval ID added, which suppresses the
                    // event entirely.
                    if (!(properties?.MeditechRetrievalIDAdded ?? false))
                        return null;
                    return ERSEventType.NewDocumentTypeMUMPS;
                default:
                    throw new System.InvalidOperationException(InvalidUrlError);
            }
        }

        /// <summary>
        /// Also filters out non-MUMPS URLs, because the base loop offers every URL of the doc type.
        /// </summary>
        protected override bool CanInsertUrlXExternalEvent(ERSDocumentType.Url url, long docID)
        {
            if (url.Mode != ERSServerMode.MUMPS)
            {
                return false;
            }

            // HS356991 and HS356340: In HSWeb10, MeditechSystem should be always preset by calling class
            if (MeditechSystem == null)
            {
                return false;
            }

            // HS349449: URL config might not be set to point to specific Meditech system. In that case, Word/Release to Meditech system.
            if (url.ExtSystemNum > 0)
            {
                if (MeditechSystem.ID != url.ExtSystemNum)
                {
                    return false;
                }
            }
            else
            {
                ErrorViewerWriter.WriteMessage(string.Format("External events will not be generated for document with document # {0} as Event Relay URL Config by # {1} is not pointing to any Meditech System.", docID, url.ID));
                return false;
            }
            return true;
        }
    }
}
