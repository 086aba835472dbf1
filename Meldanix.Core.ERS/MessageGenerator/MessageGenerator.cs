/*
 * Turns queued external-event records into XML notification messages, one message per document and
 * URL. PrepareData groups the events by URL number and builds document queries of up to 50 IDs
 * each. GenerateMessages takes that result, runs the queries in batches and joins the loaded
 * documents to their events by item number, wrapping each pair in a DocumentAdapter.
 * generateMessagesForUrl then writes each adapter through the XML helpers, where writeValueOrCData
 * chooses CDATA or escaped text from the configuration given to the constructor.
 * GeneratePingMessage builds a separate bare notification of type ping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Meldanix.Common;
using Meldanix.Core.ERS;
using Meldanix.Core.ERS.DefaultImpl;
using Meldanix.Core.ERS.Messaging;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.ERS.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections;

namespace Meldanix.Core.ERS.MessageGenerator
{
    /// <summary>
    /// This class will generate messages in the default format as documented in the System Administration guide.
    /// This class implements the IMessageGenerator interface.
    /// </summary>
    public class MessageGenerator : IMessageGenerator
    {
        /// <summary>
        /// Read by writeValueOrCData on every value write; the helpers are static, so it must be
        /// assigned by constructing a generator before any message is built.
        /// </summary>
        private static ERSConfig _config;

        public MessageGenerator(ERSConfig config)
        {
            _config = config;
        }

        #region Adapter Class
        /// <summary>
        /// DocAdapter.
        /// This class adapts a Document so that it can be used in a batch of 
        /// Documents regardless if the document exists. It requires a complete batch of documents to generate a message.
        /// The adapter provides Document information and the event information for
        /// clients to structure this information as they wish.
        /// </summary>
        internal class DocumentAdapter
        {
            /// <summary>
            /// Construct the Document Adapter class
            /// </summary>
            /// <param name="events"></param>
            /// <param name="d"></param>
            /// <param name="id"></param>
            internal DocumentAdapter(List<AggregateDataObject> events, Document d, long id)
            {
                // The document may be null; every property below then falls back to a default,
                // which is how a document whose newest event is a delete is still reported with
                // its ID and events.
                _doc = d;
                _id = id;
                _events = events;
            }

            /// <summary>
            /// ID of the document.  This can be used to reference an external
            /// system with the document
            /// </summary>
            internal long ID
            {
                get
                {
                    return _id;
                }
            }

            /// <summary>
            /// Name of the document
            /// </summary>
            internal string Name
            {
                get
                {
                    return _doc != null ? _doc.Name : string.Empty;
                }
            }

            /// <summary>
            /// Status of the document
            /// </summary>
            internal int Status
            {
                get
                {
                    // Without a document the status is reported as the integer value of
                    // DocumentStatus.Disposed.
                    return _doc != null ? (int)_doc.Status : (int)DocumentStatus.Disposed;
                }
            }

            /// <summary>
            /// Document Type Number
            /// </summary>
            internal long DocumentTypeID
            {
                get
                {
                    return _doc != null ? _doc.DocumentTypeID : 0;
                }
            }

            /// <summary>
            /// Document Type Name
            /// </summary>
            internal string DocumentTypeName
            {
                get
                {
                    // DocumentType is only dereferenced when a document is present.
                    return _doc != null ? _doc.DocumentType.Name : string.Empty;
                }
            }

            /// <summary>
            /// Date document was stored
            /// </summary>
            internal string DateStored
            {
                get
                {
                    // The "G" format depends on the current culture; the missing-document value is
                    // formatted the same way, so both cases share one format.
                    return _doc != null ? _doc.DateStored.ToString("G") : _emptyTime;
                }
            }

            /// <summary>
            /// Date that document was considered having been created
            /// </summary>
            internal string DocumentDate
            {
                get
                {
                    return _doc != null ? _doc.DocumentDate.ToString("G") : _emptyTime;
                }
            }

            /// <summary>
            /// Security Institution
            /// </summary>
            internal long Institution
            {
                get
                {
                    return _doc != null ? _doc.Institution : 0;
                }
            }

            /// <summary>
            /// Keyword Record collection
            /// </summary>
            internal Meldanix.Common.Core.Keywords.KeywordRecordList KeywordRecords
            {
                get
                {
                    // Without a document this returns the shared static empty list, so it must
                    // never be added to, since every such adapter hands out the same instance.
                    return _doc != null ? _doc.KeywordRecords : _records;
                }
            }

            /// <summary>
            /// EventData collection
            /// </summary>
            internal List<AggregateDataObject> EventData
            {
                get
                {
                    // Events come in the order the caller supplied; from GenerateMessages that is
                    // descending externaleventnum, so index 0 is the newest event.
                    return _events;
                }
            }

            private Document _doc;
            private long _id;
            private List<AggregateDataObject> _events;
            private static readonly string _emptyTime;
            private static readonly KeywordRecordList _records;

            #region Static Constructor
            /// <summary>
            /// Runs once before the first adapter is used; both defaults are shared by all
            /// adapters.
            /// </summary>
            static DocumentAdapter()
            {
                // Default Values
                _emptyTime = Meldanix.BelviZaEmptyTime.Value.ToString("G");
                _records = new Meldanix.Common.Core.Keywords.KeywordRecordList();
            }
            #endregion
        }

        /// <summary>
        /// Events of one document for one url
        /// </summary>
        private class GroupedItems
        {
            public long ItemNum;
            public long Url;
            public List<AggregateDataObject> DocumentEvents;
        }
        #endregion

        #region Message Generation

        #region Generate Messages
        /// <summary>
        /// Generate the message for an url
        /// </summary>
        /// <param name="url"></param>
        /// <param name="docAdapters"></param>
        /// <returns></returns>
        private static ERSDefaultMessage generateMessageForUrl(long url, List<DocumentAdapter> docAdapters)
        {
            ERSDefaultMessage ersMessage = new ERSDefaultMessage();

            StringBuilder sb = new StringBuilder(128);
            using (EncodedStringWriter writer = new EncodedStringWriter(sb, Encoding.UTF8))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                using (XmlWriter xmlw = XmlWriter.Create(writer, settings))
                {
                    ersMessage.Guid = startMessageMetaInfo(xmlw);
                    List<long> externalEventNums = new List<long>();
                    foreach (DocumentAdapter doc in docAdapters)
                    {
                        DocumentAdapter d = doc;

                        // SymphonyTFS ID 4815
                        // Delete event data is to be removed for ERS.
                        if (d.EventData.Count > 0)
                        {
                            if (FlagUtility.IsFlagSet(d.EventData[0].GetDataObject<FenteLor.externalevents>().subactionnum, ERSSubActions.Delete))
                            {
                                d = new DocumentAdapter(d.EventData, null, d.ID);
                            }

                            startDocElement(d, xmlw);
                            generateKeywordXML(d, xmlw);
                            externalEventNums.AddRange(generateEventXML(d.EventData, ersMessage, xmlw));

                            endElement(xmlw);
                        }
                    }
                    endElement(xmlw);
                    ersMessage.Events = externalEventNums.ToArray();
                }
            }

            ersMessage.Url = url;
            ersMessage.Text = sb.ToString();

            return ersMessage;
        }

        /// <summary>
        /// Lazy iterator that yields one message per adapter that has events, each with its own
        /// notification root and GUID wrapping a single document element; the same url is stamped
        /// on every message, and adapters without events yield nothing.
        /// </summary>
        private static IEnumerable<IERSMessage> generateMessagesForUrl(long url, List<DocumentAdapter> docAdapters)
        {
            foreach (DocumentAdapter doc in docAdapters)
            {
                DocumentAdapter d = doc;

                // SymphonyTFS ID 4815
                // Delete event data is to be removed for ERS.
                if (d.EventData.Count > 0)
                {
                    // Only the first event's subaction is checked; with the ordering from
                    // GenerateMessages that is the newest event, so a document whose latest event
                    // is a delete is sent with default fields and no keyword records, while its
                    // event list is kept.
                    if (FlagUtility.IsFlagSet(d.EventData[0].GetDataObject<FenteLor.externalevents>().subactionnum, ERSSubActions.Delete))
                    {
                        d = new DocumentAdapter(d.EventData, null, d.ID);
                    }

                    // A fresh message and builder per document make each Text a complete
                    // standalone XML document.
                    ERSDefaultMessage ersMessage = new ERSDefaultMessage();

                    StringBuilder sb = new StringBuilder(128);
                    using (EncodedStringWriter writer = new EncodedStringWriter(sb, Encoding.UTF8))
                    {
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Encoding = Encoding.UTF8;
                        using (XmlWriter xmlw = XmlWriter.Create(writer, settings))
                        {
                            // Opens the notification element and leaves it open; the GUID written
                            // as its id is also stored on the message.
                            ersMessage.Guid = startMessageMetaInfo(xmlw);

                            // Opens the document element and leaves it open, so the keyword
                            // records and events below nest inside it.
                            startDocElement(d, xmlw);
                            generateKeywordXML(d, xmlw);
                            // The returned external event numbers are in the same order as the
                            // event elements; the call also ORs the action and subaction flags
                            // into ersMessage.
                            ersMessage.Events = generateEventXML(d.EventData, ersMessage, xmlw);

                            // The first call closes the document element and the second closes the
                            // notification, matching the two elements opened above.
                            endElement(xmlw);
                            endElement(xmlw);
                        }
                    }

                    // Url and Text are set after both writers are disposed, and disposing the
                    // XmlWriter flushes its pending output into sb.
                    ersMessage.Url = url;
                    ersMessage.Text = sb.ToString();

                    yield return ersMessage;
                }
            }
        }
        #endregion

        /// <summary>
        /// Generate the event XML for an Document Adapter
        /// </summary>
        /// <param name="sublist"></param>
        /// <param name="m"></param>
        /// <param name="writer"></param>
        /// <returns></returns>
        private static long[] generateEventXML(List<AggregateDataObject> sublist, ERSDefaultMessage m, XmlWriter writer)
        {
            // Writes one event element per record, each with action, subaction and datetime, and
            // collects the external event numbers that are returned to the caller.
            List<long> externalEvents = new List<long>();
            writer.WriteStartElement("events");
            foreach (AggregateDataObject ado in sublist)
            {
                externalevents eData = ado.GetDataObject<FenteLor.externalevents>();
                externalEvents.Add(eData.externaleventnum);
                writer.WriteStartElement("event");

                writer.WriteStartElement("action");
                writeValueOrCData(writer, eData.actionnum.ToString());
                writer.WriteEndElement();
                // Flags accumulate across all events of the message; for example actions 1 and 4
                // give ActionNum 5.
                m.ActionNum |= eData.actionnum;

                writer.WriteStartElement("subaction");
                writeValueOrCData(writer, eData.subactionnum.ToString());
                writer.WriteEndElement();
                m.SubactionNum |= eData.subactionnum;

                writer.WriteStartElement("datetime");
                // Event dates use the culture-dependent "G" format, like the document dates.
                writeValueOrCData(writer, eData.eventdate.ToString("G"));
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            return externalEvents.ToArray();
        }

        /// <summary>
        /// Start the Messages meta information for the-received XML
        /// </summary>
        /// <param name="writer">The XML writer</param>
        /// <returns>A guid representing the message.  This can be used to reference message status.</returns>
        private static string startMessageMetaInfo(XmlWriter writer)
        {
            // Writes the root element with its type, time and id attributes and leaves it open for
            // the caller to fill and close.
            writer.WriteStartElement("notification");

            writer.WriteStartAttribute("type");
            writer.WriteValue("eventdata");
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("time");
            // The time is local time in the current culture's general format, not UTC.
            writer.WriteValue(DateTime.Now.ToString("G"));
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("id");
            // A new GUID per message; it is returned so the caller can store it on the message for
            // tracking its status.
            string id = Guid.NewGuid().ToString();
            writer.WriteValue(id);
            writer.WriteEndAttribute();
            return id;
        }

        /// <summary>
        /// Generate the doc xml in the required order query providers must do this but in a specific order
        /// </summary>
        /// <param name="d"></param>
        /// <param name="writer"></param>
        private static void generateKeywordXML(DocumentAdapter d, XmlWriter writer)
        {
            // Writes one keywordrecord per record with its type ID and name, then one keyword per
            // value with type ID, type name, data type and value; a missing document yields an
            // empty keywordrecords element.
            writer.WriteStartElement("keywordrecords");
            foreach (KeywordRecord rec in d.KeywordRecords)
            {
                writer.WriteStartElement("keywordrecord");

                writer.WriteStartElement("keywordrecordtypeid");
                writeValueOrCData(writer, rec.KeywordRecordTypeID.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("keywordrecordtypename");
                writeValueOrCData(writer, rec.KeywordRecordType.Name);
                writer.WriteEndElement();

                writer.WriteStartElement("keywords");
                foreach (Keyword key in rec.Keywords)
                {
                    writer.WriteStartElement("keyword");

                    writer.WriteStartElement("typeid");
                    writeValueOrCData(writer, key.KeywordType.ID.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("typename");
                    writeValueOrCData(writer, key.KeywordType.Name);
                    writer.WriteEndElement();

                    writer.WriteStartElement("datatype");
                    // The data type enum is cast to int, so consumers receive its number rather
                    // than its name.
                    writeValueOrCData(writer, ((int)key.DataType).ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("value");
                    writeValueOrCData(writer, key.GetNormalizedString());
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Start the Document Element
        /// </summary>
        /// <param name="d"></param>
        /// <param name="writer"></param>
        private static void startDocElement(DocumentAdapter d, XmlWriter writer)
        {
            // Writes the document's eight identifying fields as child elements and leaves the
            // document element open for the caller to close.
            writer.WriteStartElement("document");

            writer.WriteStartElement("id");
            writeValueOrCData(writer, d.ID.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("name");
            writeValueOrCData(writer, d.Name);
            writer.WriteEndElement();

            writer.WriteStartElement("typeid");
            writeValueOrCData(writer, d.DocumentTypeID.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("typename");
            writeValueOrCData(writer, d.DocumentTypeName);
            writer.WriteEndElement();

            writer.WriteStartElement("datestored");
            writeValueOrCData(writer, d.DateStored);
            writer.WriteEndElement();

            writer.WriteStartElement("documentdate");
            writeValueOrCData(writer, d.DocumentDate);
            writer.WriteEndElement();

            writer.WriteStartElement("institution");
            writeValueOrCData(writer, d.Institution.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("status");
            writeValueOrCData(writer, d.Status.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// End the current element
        /// </summary>
        /// <param name="writer"></param>
        private static void endElement(XmlWriter writer)
        {
            // Closes whichever element is innermost, so callers must pair calls with their opens
            // in order.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Palette where we center all write operations so that we can test both cdata and non-cdata writes
        /// </summary>
        private static void writeValueOrCData(XmlWriter writer, string toWrite)
        {
#pragma warning disable CA1062 // Validate arguments of public methods
            // With CDATA blocks the text is written verbatim inside a CDATA section; otherwise
            // WriteValue escapes characters such as < and &.
            if (_config.UseCDataBlocks)
            {
                writer.WriteCData(toWrite);
            }
            else
            {
                writer.WriteValue(toWrite);
            }
#pragma warning restore CA1062 // Validate arguments of public methods
        }
        #endregion

        #region IMessageGenerator Members

        public IEnumerable<List<IERSMessage>> GenerateMessages(Session session, IERSPreparedData preparedData)
        {
            // The prepared data must be the object returned by PrepareData; any other
            // implementation fails this cast with an InvalidCastException.
            ERSDefaultPreparedData gatheredData = (ERSDefaultPreparedData)preparedData;
            Dictionary<long, List<AggregateDataObject>> urlToEventData = gatheredData.UrlToEventData;
            List<DocumentQuery> docQueries = gatheredData.DocumentQueries;

            // Each batch's queries only run when the caller advances this iterator, and one list
            // of messages is yielded per batch.
            foreach (List<DocumentQuery> batch in ERSUtil.Split(docQueries, 50))
            {
                List<IERSMessage> messages = new List<IERSMessage>();

                // For each URL, events are grouped by item number and ordered newest first, then
                // inner-joined to the documents this batch loaded, then regrouped by URL. Events
                // whose document is not in this batch are dropped here, but every batch scans all
                // URLs, so they are matched in the batch that loaded their document. Item 7 with
                // events under URLs 3 and 9 gives two adapters sharing one Document.
                using (CombinedDocumentResults results = new CombinedDocumentResults(session))
                {
                    // Query for the documents as much as we can
                    batch.ForEach(dq => results.AddResults(dq.Execute()));

                    // Gather the data up into a single collection of generic data
                    var docAdapters =
                        urlToEventData
                            .SelectMany(kvp => kvp.Value.GroupBy(ado => ado.GetDataObject<FenteLor.externalevents>().itemnum)
                                                        .Select(g => new {
                                                            ID = g.Key,
                                                            DocumentEvents = g.OrderByDescending(ado => ado.GetDataObject<FenteLor.externalevents>().externaleventnum).ToList(),
                                                            Url = kvp.Key
                                                        }))
                            .Join(results.Cast<Document>(), a => a.ID, d => d.ID, (a, d) => new { DocumentAdapter = new DocumentAdapter(a.DocumentEvents, d, a.ID), Url = a.Url })
                            .GroupBy(a => a.Url)
                            .Select(g => new
                            {
                                Url = g.Key,
                                DocumentAdapters = g.Select(a => a.DocumentAdapter).ToList()
                            });

                    // docAdapters is a lazy query and is enumerated here, inside the using block,
                    // while the combined results are still open.
                    foreach (var data in docAdapters)
                    {
                        // AddRange enumerates the lazy generator at once, so all XML is built
                        // before the results are disposed.
                        messages.AddRange(generateMessagesForUrl(data.Url, data.DocumentAdapters));
                    }
                }
                // Yielded after disposal; the list is empty when no loaded document matched any
                // event.
                yield return messages;
            }
        }

        /// <summary>
        /// Generate a "ping" message.
        /// </summary>
        /// <returns></returns>
        public IERSMessage GeneratePingMessage()
        {
            // Builds a notification of type ping on its own, with no document, event, Url or GUID.
            StringBuilder sb = new StringBuilder(64);
            using (EncodedStringWriter writer = new EncodedStringWriter(sb, Encoding.UTF8))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.Indent = false;
                using (XmlWriter xmlw = XmlWriter.Create(writer, settings))
                {
                    xmlw.WriteStartElement("notification");

                    xmlw.WriteStartAttribute("type");
                    xmlw.WriteValue("ping");
                    xmlw.WriteEndAttribute();

                    xmlw.WriteStartAttribute("time");
                    xmlw.WriteValue(DateTime.Now.ToString("G"));
                    xmlw.WriteEndAttribute();

                    xmlw.WriteStartAttribute("id");
                    // Pings carry the fixed id "0" instead of a new GUID.
                    xmlw.WriteValue("0");
                    xmlw.WriteEndAttribute();

                    xmlw.WriteEndElement();
                }
            }

            return new ERSDefaultMessage() { Text = sb.ToString(), IsPing = true };
        }

        public IERSPreparedData PrepareData(Session session, Queue<ERSData> ersDatas)
        {
            // Each ERSData's Data is taken as an AggregateDataObject, keeping the queue's order.
            Queue<AggregateDataObject> ersAdos = ersDatas
                                                    .Convert(ers => ers.Data as AggregateDataObject)
                                                    .ToQueue();

            // Keyed by URL number; each event lands in exactly one list, and a document's events
            // may be spread over several URLs.
            Dictionary<long, List<AggregateDataObject>> urlToEventData =
                ersAdos
                    .GroupBy(ado => ado.GetDataObject<urlxexternalevent>().exteventurlnum)
                    .ToDictionary(g => g.Key, g => g.ToList());

            // Distinct item numbers, so a document with several events or URLs is queried only
            // once.
            List<long> docIDs =
                ersAdos
                    .Select(ado => ado.GetDataObject<externalevents>().itemnum)
                    .Distinct()
                    .ToList();

            // The count is rounded up, for example 120 IDs give Math.Ceiling(2.4) = 3 queries;
            // zero IDs give no queries and so no messages.
            int numOfQueriesNeeded = (int)Math.Ceiling(docIDs.Count / (double)50);
            List<DocumentQuery> docQueries = new List<DocumentQuery>();

            // Now that we have the appropriate documents, create document queries. We can only
            // select 50 documents at a time so we split the result in to 50 size blocks. For this
            // reason we have the multiple generator which will split the document array in to
            // multiple messages.
            for (int i = 1, docCounter = 0; i <= numOfQueriesNeeded; i++)
            {
                // docCounter persists across outer iterations, so each query picks up where the
                // previous one stopped.
                DocumentQuery dq = new DocumentQuery(session);

                // Query i takes indexes from 50*(i-1) up to below 50*i or the end of the list;
                // with 120 IDs that is 0–49, 50–99 and 100–119.
                for (; docCounter < (50 * i) && docCounter < docIDs.Count; docCounter++)
                {
                    // Each ID is added as a range of width one.
                    dq.AddIDRange(docIDs[docCounter], docIDs[docCounter]);
                }

                // Status filtering is turned off, so documents are found whatever their status.
                dq.DocumentStatus = DocumentQuery.DocumentStatusOption.NoFilter;
                docQueries.Add(dq);
            }

            // Both parts go to GenerateMessages, which relies on the URL map to pair the queried
            // documents with their events.
            return new ERSDefaultPreparedData()
            {
                UrlToEventData = urlToEventData,
                DocumentQueries = docQueries
            };
        }
        #endregion
    }
}
