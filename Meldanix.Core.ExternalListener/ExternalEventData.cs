/*
 * Writes external event rows and their URL links for a document event, and loads the
 * doc-type-to-URL mappings for one server mode. Listeners fetch the mappings through
 * GetDocTypeURLMappings and cache them, then call InsertEventData. Inside one transaction,
 * InsertEventData groups a doc type's URLs by mode and asks GetEventTypeFromServerMode for the
 * event source. It then inserts an externalevents row under a newly generated legacy key and links
 * the qualifying URLs through urlxexternalevent rows. Subclasses change behaviour by overriding
 * ServerMode, the mapping filter, the event type and CanInsertUrlXExternalEvent; the two keyed
 * collections hold the cached mappings by doc type ID and by data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.ERS;
using static Meldanix.Core.EventManager;
using Meldanix.Core.ERS.Data;
using Meldanix.Core.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.ExternalListener
{

    public class ExternalEventData
    {
        protected const string InvalidUrlError = "Invalid URL Type set on external event.";

        /// <summary>
        /// Chooses which cache partition the listeners use; the base class reports PatientContext.
        /// </summary>
        public virtual ERSServerMode ServerMode
        {
            get
            {
                return ERSServerMode.PatientContext;
            }
        }

        protected DatabaseContext DbContext { get; private set; }

        protected IDatabaseUtilities DbUtilities { get; private set; }

        [Obsolete("Use ctor that utilizes the new Meldanix.Data.")]
        internal ExternalEventData(string datasource)
        {
            this.DbContext = new DatabaseContext(datasource);
            this.DbUtilities = new ExternalDatabaseUtilities(this.DbContext.DataSourceName);
        }

        /// <summary>
        /// dbContext must not be null; when dbUtilities is omitted, keys and database time come
        /// from ExternalDatabaseUtilities for the same data source.
        /// </summary>
        internal ExternalEventData(DatabaseContext dbContext, IDatabaseUtilities dbUtilities = null)
        {
            this.DbContext = dbContext ?? throw new ArgumentNullException("dbContext");
            if (Object.ReferenceEquals(dbUtilities, null))
            {
                this.DbUtilities = new ExternalDatabaseUtilities(this.DbContext.DataSourceName);
            }
            else
            {
                this.DbUtilities = dbUtilities;
            }

        }

        /// <summary>
        /// Returns true if the action flag provided is an undeferrable action type.
        ///     An undeferrable action type is an action that must be handled immediately, usually because it deletes the document 
        ///     and therefore cannot be handled later in the way that other type of Eventsactions are.
        /// 
        ///     Currently transform is the only type of action that is deferrable.
        /// </summary>
        /// <param name="action">The action to check if it is a deferrable.</param>
        protected Boolean IsUnDeferrable(Int64 action)
        {
            // Finding any one of these four types as a flag in action makes the action
            // undeferrable, and InsertEventData then writes rows even for URLs that carry only
            // Transform granularity.
            var result = FlagUtility.IsFlagSet<DocumentEventType>(action, DocumentEventType.Delete)
                    || FlagUtility.IsFlagSet<DocumentEventType>(action, DocumentEventType.Shred)  //shredded means deleted and will require special handling.
                    || FlagUtility.IsFlagSet<DocumentEventType>(action, DocumentEventType.Create)
                    || FlagUtility.IsFlagSet<DocumentEventType>(action, DocumentEventType.DocTypeChange);  //create means that this is a new doc and needs immediate handling
            return result;
        }

        protected virtual ERSEventType? GetEventTypeFromServerMode(ERSServerMode serverMode, DocumentEventProperties properties)
        {
            // A null return makes InsertEventData skip the mode's group; any mode other than
            // PatientContext throws here unless a subclass overrides this method.
            switch (serverMode)
            {
                case ERSServerMode.PatientContext:
                    return ERSEventType.NewDocumentType;
                default:
                    throw new InvalidOperationException(InvalidUrlError);
            }
        }

        internal virtual IEnumerable<ERSDocumentType> GetDocTypeURLMappings()
        {
            var docTypes = ExternalEventUtility.GetAllDocTypeURLMappings(this.DbContext);
            foreach (var item in docTypes)
            {
                // Yields only doc types that have at least one PatientContext URL, after trimming
                // their other URLs. For example, URLs [PatientContext, MUMPS] yield with
                // [PatientContext], while [MUMPS] alone is skipped. The method runs lazily, when
                // the caller enumerates it.
                if (!item.Urls.All(url => url.Mode != ERSServerMode.PatientContext))
                {
                    item.Urls.RemoveAll(url => url.Mode != ERSServerMode.PatientContext);
                    yield return item;
                }
            }
        }

		internal IEnumerable<KeyValuePair<Tuple<long, string, ERSServerMode>, List<long>>> LegacyGetUrlXDocTypesMappings()
		{
            return ExternalEventUtility.LegacyGetUrlXDocTypesMappings(this.DbContext);
		}

        /// <summary>
        /// A null ersDocType throws before any transaction starts; its Urls list must also be
        /// non-null, because GroupBy throws on a null source.
        /// </summary>
        internal void InsertEventData(Int64 userid, Int64 docId, Int64 docTypeId, Int64 action, Int64 subaction, ERSDocumentType ersDocType, DocumentEventProperties properties)
        {
            if (ersDocType == null)
                throw new ArgumentNullException(nameof(ersDocType));
            
            using (var trans = this.DbContext.BeginTransaction())
            {
                // Makes one pass for each server mode found among the doc type's URLs.
                var groups = ersDocType.Urls.GroupBy(url => url.Mode);
                if (groups != null)
                {
                    foreach (var g in groups)
                    {
                        // A group is skipped only when all its URLs carry Transform granularity
                        // and IsUnDeferrable rejects the action. For example, two Transform URLs
                        // with a deferrable action write nothing. If one of the URLs lacks
                        // Transform, an event row is written and only that URL is linked below.
                        // With Delete, the event row is written and both URLs are linked.
                        if (!g.All(url => FlagUtility.IsFlagSet<ERSDocumentGranularity>(url.UrlGranularity, ERSDocumentGranularity.Transform)) // This is a deferrable action, so only store the event if there are other event types.
                            || IsUnDeferrable(action))
                        {
                            var eventType = GetEventTypeFromServerMode(g.Key, properties);
                            // A null event type, which the Meditech subclass returns when no
                            // retrieval ID was added, skips the group without writing a row.
                            if (eventType != null)
                            {
                                DateTime databaseTime = DbUtilities.GetDatabaseTime();
                                // Each group reads the time and generates its own key, so one call
                                // can write several event rows, one per mode.
                                var eventId = DbUtilities.GenerateLegacyKey();
                                DbContext.Insert(CreateEvent((int)eventType.Value, userid, docId, eventId, subaction, action, databaseTime), false);
                                foreach (var url in ersDocType.Urls)
                                {
                                    // This loop covers every URL of the doc type, applying the
                                    // same per-URL deferral test plus the subclass hook before
                                    // linking.
                                    if (IsUnDeferrable(action) || !FlagUtility.IsFlagSet<ERSDocumentGranularity>(url.UrlGranularity, ERSDocumentGranularity.Transform))
                                    {
                                        if (this.CanInsertUrlXExternalEvent(url, docId))
                                        {
                                            // Link rows start with processflag New (0), the
                                            // default in CreateEventUrl.
                                            DbContext.Insert(this.CreateEventUrl(url.ID, eventId), false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // All inserts above share this transaction; it is committed only when
                // BeginTransaction returned one.
                if (trans != null)
                    trans.Commit();
            }
        }

        protected externalevents CreateEvent(Int64 eventSource, Int64 userId, Int64 docId, Int64 eventId, Int64 subAction, Int64 action, DateTime eventDate)
        {
            return new externalevents { eventsource = eventSource, usernum = userId, itemnum = docId, eventdate = eventDate, externaleventnum = eventId, subactionnum = subAction, actionnum = action };
        }

        protected urlxexternalevent CreateEventUrl(Int64 urlID, Int64 eventID, Int64 processFlag = (Int64)ProcessFlag.New)
        {
            return new urlxexternalevent { exteventurlnum = urlID, externaleventnum = eventID, processflag = processFlag };
        }

        /// <summary>
        /// Hook that lets subclasses veto a URL link; the base class allows every URL.
        /// </summary>
        protected virtual Boolean CanInsertUrlXExternalEvent(ERSDocumentType.Url url, Int64 docID)
        {
            return true;
        }
    }

    #region DocType Collection

    public sealed class DocTypeUrlsCollection : System.Collections.ObjectModel.KeyedCollection<Int64, ERSDocumentType>
    {
        public DocTypeUrlsCollection() : base() { }
        public string Datasource { get; set; }
        /// <summary>
        /// Keyed by doc type ID, so adding a second mapping with the same ID throws
        /// ArgumentException.
        /// </summary>
        protected override Int64 GetKeyForItem(ERSDocumentType item)
        {
            return item.ID;
        }
    }

    public sealed class DSDocTypeUrlsCollection : System.Collections.ObjectModel.KeyedCollection<String, DocTypeUrlsCollection>
    {
        public DSDocTypeUrlsCollection() : base() { }
        protected override String GetKeyForItem(DocTypeUrlsCollection item)
        {
            // Keyed by Datasource; the listeners set it to the lower-cased name before adding the
            // collection.
            return item.Datasource;
        }
    }

    #endregion
}
