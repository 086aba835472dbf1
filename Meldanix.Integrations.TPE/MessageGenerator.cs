/*
 * Turns queued external-event records into batches of outbound messages. PrepareData groups the
 * events by their URL number and builds document queries that cover every distinct item id, up to
 * 50 ids per query. GenerateMessages takes only the PreparedData that PrepareData returns. It runs
 * those queries in subsets via Split, matches each event to its document's revision and rendition,
 * and gathers events that share a rendition into one EventRendition per URL. It then yields
 * message lists that each cover up to 100 URL groups. generateMessageForUrl builds one Message per
 * EventRendition by OR-ing the events' action and subaction flags, then filling in the rendition,
 * alias, document and keyword details.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Core.ERS;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Integrations.TPE.Data;
using Meldanix.Core.ERS.Data;
using Meldanix.Core.ERS.Messaging;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common;
using static Meldanix.Core.EventManager;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Integrations.TPE
{
    public class MessageGenerator : IMessageGenerator
    {
        /// <summary>
        /// Simple container for holding a rendition and its related events.
        /// </summary>
        public class EventRendition
        {
            /// <summary>
            /// Creates a new <see cref="EventRendition"/> object.
            /// </summary>
            public EventRendition(Rendition rendition)
            {
                Rendition = rendition;
            }

            /// <summary>
            /// The document the rendition belongs too.
            /// </summary>
            public Document Document
            {
                get
                {
                    // Document is null whenever there is no rendition; generateMessageForUrl
                    // throws on that for events that carry neither the TEXT nor the RENDITION
                    // flag.
                    if (Rendition == null) return null;
                    return Rendition.Document;
                }
            }

            /// <summary>
            /// The rendition.
            /// </summary>
            public Rendition Rendition { get; private set; }

            /// <summary>
            /// A readonly collection of related events.
            /// </summary>
            public ReadOnlyCollection<AggregateDataObject> Events
            {
                get
                {
                    // Wraps the same list that AddEvent appends to, so later additions show
                    // through this view; GetEvents hands out the mutable list itself.
                    return _events.AsReadOnly();
                }
            }

            /// <summary>
            /// Appends an event to the instance
            /// </summary>
            public void AddEvent(AggregateDataObject ado)
            {
                // Every added object must carry an externalevents record; the flag latches to true
                // on the first event with the MANUALTRANSMISSION bit and is never cleared.
                if (!_hasManualEvent && ado.GetDataObject<externalevents>().actionnum.IsFlagSet((ushort)DocumentEventType.MANUALTRANSMISSION))
                {
                    _hasManualEvent = true;
                }
                _events.Add(ado);
            }

            /// <summary>
            /// Returns the list of events.
            /// </summary>
            public List<AggregateDataObject> GetEvents()
            {
                return _events;
            }

            #region Private Declarations

            private bool _hasManualEvent = false;
            private List<AggregateDataObject> _events = new List<AggregateDataObject>();

            #endregion
        }

        #region Public Methods

        /// <summary>
        /// Lazy iterator: nothing runs until the caller enumerates. Input that is not a
        /// PreparedData yields one empty list and stops.
        /// </summary>
        public IEnumerable<List<IERSMessage>> GenerateMessages(Session session, IERSPreparedData preparedData)
        {
            var prepped = preparedData as PreparedData;
            if (prepped == null)
            {
                TraceLogWriter.Write("No prepared data detected - returning empty list.");
                // The same static list is yielded on every such call, so callers must not add to
                // it.
                yield return EmptyMessageEnumerable;
                yield break;
            }
            Dictionary<long, List<AggregateDataObject>> urlToEventRows = prepped.UrlToEventData;
            var queries = prepped.DocumentQueries;

            // Each subset of queries fills one CombinedDocumentResults; since each query holds up
            // to 50 ids, a subset of 50 queries can cover up to 2500 documents.
            foreach (var querySubset in queries.Split(50))
            {
                if (querySubset == null || querySubset.Count == 0)
                {
                    TraceLogWriter.Write("No more queries to process - skipping generation for this iteration.");
                    continue;
                }
                TraceLogWriter.Write("Split queries into chunks for execution.");

                CombinedDocumentResults results = null;
                List<Document> documents = null;
                // The yields happen inside this using, so the results stay open until the consumer
                // moves past this subset's last batch or disposes the enumerator; the continue
                // below still disposes them.
                using (results = new CombinedDocumentResults(session))
                {
                    TraceLogWriter.Write("Building CombinedDocumentResults");

                    // Attach data from query subset.
                    querySubset.ForEach((dq) =>
                    {
                        results.AddResults(dq.Execute());
                    });

                    // Extract the results into a reusable list.
                    documents = results.ToList<Document>();

                    // If no documents to process then return empty enumerable and exit.
                    if (documents == null || 0 == documents.Count)
                    {
                        TraceLogWriter.Write("No results found for this query - skipping generation for this interation.");
                        continue;
                    }

                    // Setup group enumerator.
                    List<Tuple<long, List<EventRendition>>> mapped = new List<Tuple<long, List<EventRendition>>>();

                    // Every URL group is walked against only this subset's documents, so an event
                    // whose item lies in another subset finds no document here and takes the
                    // not-found path.
                    foreach (var glossary in urlToEventRows)
                    {
                        List<EventRendition> renditions = new List<EventRendition>();
                        try
                        {
                            // Group by rendition.
                            foreach (var ado in glossary.Value)
                            {
                                externalevents ee = ado.GetDataObject<externalevents>();
                                Rendition rendition = null;
                                // Linear search matching the document ID to the event's item
                                // number.
                                Document documentInQuestion = documents.Find((doc) => { return doc.ID == ee.itemnum; });
                                if (documentInQuestion != null)
                                {
                                    Revision revForRendition;
                                    // Workaround for DARS limitation with events on old revisions for OLC documents
                                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.VIEW))
                                    {
                                        // The privilege override covers only this revision lookup
                                        // and is disposed right after it; a null revision leaves
                                        // rendition null.
                                        revForRendition = documentInQuestion.Revisions[ee.revisionnum];
                                    }
                                    if (revForRendition != null)
                                    {
                                        rendition = revForRendition.Renditions[ee.filetypenum];
                                    }
                                }

                                if (rendition == null)
                                {
                                    // Reports the item, revision and file-type numbers, then skips
                                    // only this event; the URL's other events still get grouped.
                                    string s = string.Format(RendNotFoundFormat, ee.itemnum, ee.revisionnum, ee.filetypenum);
                                    ErrorViewerWriter.Write(-1, s);
                                    continue;
                                }

                                // Events on an equal rendition share one EventRendition, giving
                                // one message per URL and rendition. For example, three events for
                                // one URL, two on rendition A and one on B, produce two groups and
                                // so two messages.
                                EventRendition er = renditions.Find((erInUse) => { return erInUse.Rendition.Equals(rendition); });
                                if (er != null)
                                {
                                    er.AddEvent(ado);
                                }
                                else
                                {
                                    er = new EventRendition(rendition);
                                    er.AddEvent(ado);
                                    renditions.Add(er);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.Write(-1, $"A problem was encountered during grouping of rendition events.");
                            ErrorViewerWriter.Write(ex);
                        }
                        mapped.Add(Tuple.Create(glossary.Key, renditions));
                    }
                    TraceLogWriter.Write("Rendition events grouped.");

                    // Each chunk of up to 100 URL tuples yields one list, even when every message
                    // in it came back null and the list is empty.
                    foreach (var chunk in mapped.Split(100))
                    {
                        List<IERSMessage> messages = new List<IERSMessage>();
                        foreach (var url_ers in chunk)
                        {
                            foreach (var erp in url_ers.Item2)
                            {
                                try
                                {
                                    // A null result means the group had no events or its failure
                                    // was already handled inside, so it is dropped.
                                    var m = generateMessageForUrl(session, url_ers.Item1, erp);
                                    if (m != null)
                                    {
                                        messages.Add(m);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Catching here keeps one failing rendition from stopping the
                                    // rest of the batch.
                                    ErrorViewerWriter.Write(-1, $"Message iterator encountered an error.");
                                    ErrorViewerWriter.Write(ex);
                                }
                            }
                        }

                        TraceLogWriter.Write("Returning set of messages for processing.");
                        yield return messages;
                    }
                }
            }
        }

        public IERSMessage GeneratePingMessage()
        {
            // A ping carries no URL, events or document data.
            return new Message() { IsPing = true };
        }

        public IERSPreparedData PrepareData(Session session, Queue<ERSData> ersDatas)
        {
            var preparedList = new Queue<AggregateDataObject>(ersDatas.Convert<ERSData, AggregateDataObject>((ers) => ers.Data as AggregateDataObject));
            // Groups by the URL number on each event's urlxexternalevent record; each group keeps
            // the queue order of its events.
            var queryData = preparedList.GroupBy((ado) => ado.GetDataObject<urlxexternalevent>().exteventurlnum).ToDictionary((g) => g.Key, (g) => g.ToList());

            // The distinct item ids decide which documents are queried; several events on one item
            // share a single id.
            var distinctItemIds = preparedList.Select((ado) => ado.GetDataObject<externalevents>().itemnum).Distinct().ToList();

            // Break the ids up by 50s to avoid running into the legacy Database limit on number of comparisons in an SQL
            // data comparison.
            int pages = (int)Math.Ceiling(distinctItemIds.Count / 50.0);
            // Example: 120 distinct ids give 3 pages; the 50 * page bound puts ids 0–49, 50–99 and
            // 100–119 into three queries. Zero ids give zero pages and no queries, so
            // GenerateMessages then yields nothing.
            int page = 1;
            int distinctCursor = 0;
            List<DocumentQuery> queries = new List<DocumentQuery>();
            for (; page <= pages; page++)
            {
                DocumentQuery query = new DocumentQuery(session);
                while (distinctCursor < (50 * page) && distinctCursor < distinctItemIds.Count)
                {
                    // Each id is added as a single-id range, so one comparison is made per id.
                    query.AddIDRange(distinctItemIds[distinctCursor], distinctItemIds[distinctCursor]);
                    distinctCursor++;
                }

                // Both online and inactive documents are fetched, so events on inactive documents
                // can still be matched.
                query.DocumentStatus = DocumentQuery.DocumentStatusOption.ONLINE | DocumentQuery.DocumentStatusOption.INACTIVE;
                queries.Add(query);
            }

            return new PreparedData()
            {
                UrlToEventData = queryData,
                DocumentQueries = queries
            };
        }

        #endregion
        #region Constructor

        /// <summary>
        /// The config is only stored here.
        /// </summary>
        public MessageGenerator(ERSConfig config)
        {
            _config = config;
        }

        #endregion

        private static readonly List<IERSMessage> EmptyMessageEnumerable = new List<IERSMessage>();

        #region Helper Methods
        private static bool isHtmlOrForm(DisplayType type)
        {
            return type == DisplayType.HTML
                || type == DisplayType.WEBFORM
                || type == DisplayType.ACROBAT_FORM
                || type == DisplayType.XML_FORM;
        }

        /// <summary>
        /// Constructs a message from backing in the database.
        /// </summary>
        private static IERSMessage generateMessageForUrl(Session session, long url, EventRendition ed)
        {
            Message msg = null;
            try
            {
                if (ed.Events.Count == 0)
                {
                    return null;
                }
                // All events in a group share one rendition, so the first event's item number
                // stands for the whole group's document.
                var firstEvent = ed.Events[0].GetDataObject<externalevents>();

                // The Guid in "N" format is 32 hex digits with no hyphens; Events lists every
                // grouped event's externaleventnum.
                msg = new Message
                {
                    Url = url,
                    Guid = Guid.NewGuid().ToString("N"),
                    Events = ed.Events.Convert<AggregateDataObject, long>((ado) => ado.GetDataObject<externalevents>().externaleventnum).ToList()
                };

                msg.Document.ID = firstEvent.itemnum;

                // Since rendition based will not always track a revision ID or resulting Alias we need to get it from the
                // backing normal events.
                foreach (var ado in ed.Events)
                {
                    var e = ado.GetDataObject<externalevents>();
                    msg.ActionNum |= (DocumentEventType)e.actionnum;
                    msg.SubactionNum |= (DocumentEventFlags)e.subactionnum;
                }
                if ((msg.ActionNum.IsFlagSet(DocumentEventType.REVISION) || msg.ActionNum.IsFlagSet(DocumentEventType.RENDITION)))
                {
                    if (ed.Rendition != null)
                    {
                        // Aliases are looked up from the pages of the grouped rendition.
                        msg.ImpactedAliases = new DataAccess(session.DataSourceName).GetAliasesForPages(session, ed.Rendition.Pages);
                    }
                }
                // If the revision number was not given by the event, it will be null.  If so, we need to set the rendition
                // info by default from the backing rendition record.
                if (msg.ActionNum.IsFlagSet(DocumentEventType.RENDITION) && ed.Rendition != null)
                {
                    msg.CurrentRendition = ed.Rendition;
                    msg.Document.RenditionID = ed.Rendition.ID;
                    msg.Document.RevisionID = ed.Rendition.RevisionID;
                }

                if (msg.ActionNum.IsFlagSet(DocumentEventType.TEXT) && ed.Rendition != null)
                {
                    msg.CurrentRendition = ed.Rendition;
                    msg.Document.RenditionID = ed.Rendition.ID;
                    msg.Document.RevisionID = ed.Rendition.RevisionID;
                }

                // IMPORTANT: We must return here for rendition only changes to prevent further processing.  Continuing would
                // cause an error to occur.
                if (msg.ActionNum.IsFlagSet(DocumentEventType.TEXT) || msg.ActionNum.IsFlagSet(DocumentEventType.RENDITION))
                {
                    // TEXT and RENDITION messages stop here, carrying only the ids, the rendition
                    // and any aliases, with no document details or keyword records.
                    return msg;
                }

                // Everything below reads the backing document, which exists only when a rendition
                // was found.
                if (ed.Document == null) throw new Exception("Event lacked a valid backing document object.");

                // Form data is a special case.  As it's a rendition change, we need to alter our ID & Revision to
                // the one backing it.
                if (msg.SubactionNum.IsFlagSet(DocumentEventFlags.NOTE_RELATED)) // NOTE_RELATED is, in fact a hack at the moment to track form data.
                {
                    // Form data takes its extension from the grouped rendition when there is one,
                    // otherwise from the latest revision's default rendition.
                    if (ed.Rendition != null)
                    {
                        msg.DataExtenstion = ed.Rendition.FileExtension;
                    }
                    else
                    {
                        // Needed so that PRIV_DOCTYPES_VIEW_LATEST_REVISION can be overridden.
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>()
                        {
                            DocumentPrivilege.VIEW,
                            DocumentPrivilege.VIEW_LATEST_REVISION,
                        }))
                        {
                            msg.DataExtenstion = ed.Document.DefaultRenditionOfLatestRevision.FileExtension;
                        }
                    }
                }

                // For all other changes the message points at the grouped rendition's ID and
                // revision.
                msg.Document.RenditionID = ed.Rendition.ID;
                msg.Document.RevisionID = ed.Rendition.RevisionID;
                msg.CurrentRendition = ed.Rendition;
                // Document parameters. 
                msg.Document.TypeID = ed.Document.DocumentTypeID;
                msg.Document.TypeName = ed.Document.DocumentType.NameLocalized;

                msg.Document.GroupTypeID = ed.Document.DocumentTypeGroupID;
                // The group name is read through the document type, not through the
                // DocumentTypeGroupID copied above.
                msg.Document.GroupTypeName = ed.Document.DocumentType.GetDocumentTypeGroup(session).NameLocalized;

                msg.Document.Name = ed.Document.NameLocalized;
                msg.Document.Date = ed.Document.DocumentDate;
                msg.Document.DateStored = ed.Document.DateStored;
                msg.Document.Institution = ed.Document.Institution;

                // Keyword records.
                foreach (KeywordRecord kwr in ed.Document.KeywordRecords)
                {
                    KeywordRecordInfo kwrInfo = new KeywordRecordInfo();
                    kwrInfo.ID = kwr.ID;
                    kwrInfo.TypeID = kwr.KeywordRecordTypeID;
                    kwrInfo.TypeName = kwr.KeywordRecordType.NameLocalized;
                    foreach (Keyword kw in kwr.Keywords)
                    {
                        kwrInfo.Keywords.Add(new KeywordInfo()
                        {
                            TypeID = kw.KeywordType.ID,
                            Value = kw.GetNormalizedString(),
                            TypeName = kw.KeywordType.GetLocalizedName()
                        });
                    }
                    msg.KeywordRecords.Add(kwrInfo);
                }
            }
            catch (Exception ex)
            {
                // The error is logged. If the message had been built with events, those event
                // numbers are updated with code 2 for this URL and the failure text is logged.
                // Returning null makes GenerateMessages drop the message.
                ErrorViewerWriter.Write(ex, true);
                DataAccess par = new DataAccess(session.DataSourceName);
                if (msg != null && msg.Events.Count > 0)
                {
                    par.Update(2, msg.Events.ToArray(), msg.Url);
                    string s = $"Failed to deliver message due to error: {ex.Message}";
                    par.LogMessage(msg, 2L, s);
                }
                msg = null;
            }
            return msg;
        }

        /// <summary>
        /// static field for holding the not found error format below.
        /// </summary>
        private const string RendNotFoundFormat = "Unable to get the associated rendition. DocId: {0} RevId: {1} RendId: {2}";
        /// <summary>
        /// Assigned by the constructor and not read anywhere in this class.
        /// </summary>
        private ERSConfig _config;
        #endregion
    }
}
