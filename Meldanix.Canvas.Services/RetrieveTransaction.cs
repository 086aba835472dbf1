/*
 * Answers the GetTransactionItems service request by collecting, for each requested document id,
 * every document in the same transaction. When a document carries a non-empty transaction number,
 * a keyword query finds the matches, narrowed further by the deposit ticket number when that is
 * present. Otherwise RetrieveTransactionProcess does a brute-force search. Each result is
 * serialized to an element tagged with its transaction number, kept once per document ID across
 * all requested ids, and counted against a cancel threshold. The display columns from every pass
 * are merged into one list, and the thresholds are read lazily from the application settings and
 * cached in static fields.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Common.Canvas;
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using DocumentDisplayColumns = Meldanix.Common.Canvas.DocumentDisplayColumns;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Canvas.Services
{
    [ServiceClass(typeof(CanvasProvider), @"Core\RetrieveTransaction")]
    public class RetrieveTransaction : ServiceClassBase
    {
        /// <summary>
        /// Serializes a document with the default display columns; used for query results that have
        /// no display items and for every brute-force result.
        /// </summary>
        private static readonly ElementSerializer<IDocument> _documentQuerySerializer =
            DocumentDisplayColumns.Default.Serializer;

        /// <summary>
        /// Zero means not yet read from configuration, so a configured value of 0 is read again on
        /// each access.
        /// </summary>
        private static long _documentQueryWarningThreshold;
        private static long _documentQueryCancelThreshold;
        /// <summary>
        /// Upper bound on the cancel threshold: a configured DocumentQueryLimit of 250000 yields
        /// 100000, while 1500 stays 1500.
        /// </summary>
        private const long _documentQueryHardLimit = 100000;

        /// <summary>
        /// Retrieves the documents of the transactions that the documents with the given ids belong to.
        /// The number of returned documents is limited by the document query cancel threshold.
        /// </summary>
        [ServiceMethod("GetTransactionItems")]
        [ServiceParameter("docIds", true, ServiceParameterDirection.In)]
        [ServiceParameter("creditsFirst", true, ServiceParameterDirection.In)]
        [ServiceParameter("uniqueDepositSlip", true, ServiceParameterDirection.In)]
        [ServiceParameter("disableDateChecking", true, ServiceParameterDirection.In)]
        [ServiceParameter("documents", false, ServiceParameterDirection.Out)]
        [ServiceParameter("displayColumns", false, ServiceParameterDirection.Out)]
        [RequiredClientPrivilege(ClientPrivilege.DocumentTypeExecute)]
        private void GetTransactionItems()
        {
            // Checks the session before anything else, since the permission check and every
            // keyword-type lookup below use it.
            Guard.VerifyArgumentNotNull(Session, "Session");

            if (!User.AccessPermissions(Session, ClientPrivilege.DocumentTypeExecute))
            {
                throw new ApplicationException("User does not have permission to retrieve documents.");
            }

            // Each flag defaults to false when the request omits it, and the three are passed only
            // to the brute-force process.
            var creditsFirst = GetRequestProperty("creditsFirst", false);
            var uniqueDepositSlip = GetRequestProperty("uniqueDepositSlip", false);
            var disableDateChecking = GetRequestProperty("disableDateChecking", false);
            // IDs of documents already added, so a document reached through several requested ids
            // appears once in the output.
            var rows = new HashSet<long>();

            var documents = new ElementList();
            var displayColumns = new ElementList();
            // Read once so every pass below compares against the same cap.
            long cancelThreshold = DocumentQueryCancelThreshold;
            long totalDocCount = 0;

            // The transaction number type is added first, and the column header at the end reads
            // it back by index 0.
            var transactionList = new KeywordTypeList();
            transactionList.Add(KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.TransactionNumber));
            transactionList.Add(KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.DepositTicketNumber));

            foreach (Element docid in DocumentIDs)
            {
                Keyword transactionKewyord = null, depositKeyword = null;
                Document doc = null;
                try
                {
                    // A DocID that cannot be converted, or a failed document load, is caught below
                    // and that id is skipped without error.
                    var id = Convert.ToInt64(docid["DocID"]);
                    doc = DocumentHelper.GetDocument(Session, id, false);

                    if (doc == null)
                    {
                        continue;
                    }

                    // If a document has several keywords of one type, the last one seen wins.
                    foreach (Keyword keyword in doc.GetKeywordsOfType(transactionList))
                    {
                        if (keyword.KeywordType.ID == (long)SystemKeywordTypes.TransactionNumber)
                        {
                            transactionKewyord = keyword;
                        }
                        else if (keyword.KeywordType.ID == (long)SystemKeywordTypes.DepositTicketNumber)
                        {
                            depositKeyword = keyword;
                        }
                    }
                }
                catch (Exception)
                {
                    continue;
                }

                // A missing or empty transaction number falls through to the brute-force search
                // after this block.
                if (transactionKewyord != null && transactionKewyord.GetNormalizedString().IsNotNullOrEmpty())
                {
                    // Both keywords go into one query, so with a deposit ticket present only
                    // documents that share both values are returned.
                    var qry = new DocumentQuery(Session);
                    qry.AddKeyword(transactionKewyord);
                    if (depositKeyword != null &&
                        depositKeyword.GetNormalizedString().IsNotNullOrEmpty())
                    {
                        qry.AddKeyword(depositKeyword);
                    }

                    using (var results = qry.Execute())
                    {
                        // The cancel threshold is passed to MoveNext, and its return is enumerated
                        // as the documents to show.
                        var docsToShow = results.MoveNext(DocumentQueryCancelThreshold);
                        var serializer = DocumentDisplayColumnsHelper.FromResults(results);
                        DisplayItemIndexer indexer = null;
                        var transactionDocs = new ElementList();

                        if (results.DisplayItems != null)
                        {
                            // The indexer exists only when the results carry display items, which
                            // is the same condition that selects the indexer-based serializer
                            // below.
                            indexer = new DisplayItemIndexer(results.DisplayItems);
                        }
                        foreach (Document d in docsToShow)
                        {
                            Element el;
                            if (results.DisplayItems != null)
                            {
                                el = serializer.Serializer.CreateElement(d, indexer.GetEnumerator());
                            }
                            else
                            {
                                el = _documentQuerySerializer.CreateElement(d);
                            }
                            var depositNumber = string.Empty;
                            Keyword depositTicket;
                            // The value comes from the first keyword of the TransactionNumber
                            // type; documents without one get an empty string.
                            if (d.TryGetFirstKeyword(
                                KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.TransactionNumber),
                                out depositTicket))
                            {
                                depositNumber = depositTicket.LocalizedString;
                            }
                            el["transactionnumber"] = depositNumber;
                            transactionDocs.Add(el);
                        }
                        foreach (Element doctoadd in transactionDocs)
                        {
                            // Duplicates by ID are skipped before counting, so only newly added
                            // documents move totalDocCount toward the threshold.
                            if (!rows.Contains((long)doctoadd["ID"]))
                            {
                                rows.Add((long)doctoadd["ID"]);
                                documents.Add(doctoadd);
                                totalDocCount++;
                                // With a threshold of 2000, the 2000th new document is added and
                                // then this loop stops.
                                if (totalDocCount >= cancelThreshold)
                                {
                                    TraceLogWriter.Write("Retrieve transaction has reached the maximum number of documents that can be returned.");
                                    break;
                                }
                            }
                        }
                        // Columns from each query's serializer are merged without duplicates, so
                        // different document types can add their own columns.
                        foreach (Element colmn in serializer.DisplayColumns)
                        {
                          if(!displayColumns.Contains(colmn))
                          {
                              displayColumns.Add(colmn);
                          }
                        }
                        // Skips the brute-force path once the keyword query has handled this id.
                        continue;
                    }
                }
                // No transaction number keyword, so use the brute force method.
                var process = new RetrieveTransactionProcess(Session, doc, creditsFirst, uniqueDepositSlip, disableDateChecking);
                // The document passed here is never null, because null or failing loads were
                // skipped above.
                var resultDocs = process.DoBruteForceMethod(doc);
                var docsToAdd = new ElementList();

                foreach (Document d in resultDocs)
                {
                    var el = _documentQuerySerializer.CreateElement(d);
                    var transactionNumber = string.Empty;
                    Keyword keyword;
                    if (d.TryGetFirstKeyword(
                        KeywordType.GetSystemKeywordType(Session.DataSourceName,
                            SystemKeywordTypes.TransactionNumber), out keyword))
                    {
                        transactionNumber = keyword.LocalizedString;
                    }

                    el["transactionnumber"] = transactionNumber;
                    docsToAdd.Add(el);
                }

                // Uses the same deduplication and threshold counting as the keyword-query path,
                // sharing rows and totalDocCount with it.
                foreach (Element doctoadd in docsToAdd)
                {
                    if (!rows.Contains((long)doctoadd["ID"]))
                    {
                        rows.Add((long)doctoadd["ID"]);
                        documents.Add(doctoadd);
                        totalDocCount++;
                        if (totalDocCount >= cancelThreshold)
                        {
                            TraceLogWriter.Write("Retrieve transaction has reached the maximum number of documents that can be returned.");
                            break;
                        }
                    }
                }
                // Brute-force results are serialized with the default columns, so only those
                // columns are merged here.
                foreach (Element colmn in DocumentDisplayColumns.Default.DisplayColumns)
                {
                    if (!displayColumns.Contains(colmn))
                    {
                        displayColumns.Add(colmn);
                    }
                }
            }

            // Index 0 is the TransactionNumber keyword type, and its localized name becomes the
            // header of the 150-wide column that holds each element's transactionnumber value.
            var document = transactionList[0];
            // Appended after all merging, so this column always comes last and is added exactly
            // once.
            displayColumns.Add(new DisplayColumn("transactionnumber", document.NameLocalized, 150));

            SoaResponse.AddParameter("documents", documents);
            SoaResponse.AddParameter("displaycolumns", displayColumns);
        }

        /// <summary>
        /// Builds a fixed four-column layout whose headers come from localized resource strings;
        /// the icon column is 40 wide and passes three extra flags.
        /// </summary>
        private DisplayColumnList getDisplayColumns()
        {
            return new DisplayColumnList
                       {
                           new DisplayColumn("icon", Strings.GetString("STR_RC_ICON"), 40, false, false, true), 
                           new DisplayColumn("name", Strings.GetString("STR_RC_NAME"), 480), 
                           new DisplayColumn("doctype", Strings.GetString("STR_RC_TYPE"), 130), 
                           new DisplayColumn("docdate", Strings.GetString("STR_RC_DATE"), 130)
                       };
        }

        #region Request Properties

        private ElementList DocumentIDs
        {
            // Yields null when the request carries no docIds.
            get { ElementList docIDList = null; return GetRequestProperty("docIds", docIDList); }
        }

        private bool CreditsFirst { 
            get { return GetRequestProperty("creditsFirst", false); }
        }

        private bool UniqueDepositSlip { 
            get { return GetRequestProperty("uniqueDepositSlip", false); }
        }

        private bool DisableDateChecking { 
            get { return GetRequestProperty("disableDateChecking", false); }
        }

        #endregion

        public static long DocumentQueryWarningThreshold
        {
            get
            {
                // The configured value is read on first access and cached for the life of the
                // process.
                if (_documentQueryWarningThreshold == 0)
                {
                    _documentQueryWarningThreshold = getDocumentQueryWarningThreshold();
                }
                return _documentQueryWarningThreshold;
            }
        }

        public static long DocumentQueryCancelThreshold
        {
            get
            {
                // Read lazily like the warning threshold, and the result is already capped at the
                // hard limit.
                if (_documentQueryCancelThreshold == 0)
                {
                    _documentQueryCancelThreshold = getDocumentQueryCancelThreshold();
                }
                return _documentQueryCancelThreshold;
            }
        }

        private static long getDocumentQueryWarningThreshold()
        {
            var warnLimitSetting = ConfigurationManager.AppSettings["DocumentQueryWarningThreshold"];
            // Defaults to 500 when the setting is absent or empty; a non-numeric value makes
            // Convert.ToInt64 throw FormatException.
            return string.IsNullOrEmpty(warnLimitSetting) ? 500 : Convert.ToInt64(warnLimitSetting);
        }

        private static long getDocumentQueryCancelThreshold()
        {
            // Read from the DocumentQueryLimit key, defaulting to 2000 when that setting is absent
            // or empty.
            var cancelLimitSetting = ConfigurationManager.AppSettings["DocumentQueryLimit"];
            if (string.IsNullOrEmpty(cancelLimitSetting))
            {
                return 2000L;
            }

            var cfgValue = Convert.ToInt64(cancelLimitSetting);

            // Make sure we never use a value greater than the hard query limit.
            return cfgValue > _documentQueryHardLimit ? _documentQueryHardLimit : cfgValue;
        }
    }
}
