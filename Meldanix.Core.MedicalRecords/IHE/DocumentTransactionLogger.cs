/*
 * Writes audit log entries for the documents named by IHE transaction records. Each public method
 * first runs the shared loader, which keeps only retrieve-type records, fetches each document
 * through the retrieval provider and collects the resulting log items. The method then asks each
 * item's core document to write one entry of its kind: registration, XDR source with the recipient
 * endpoint's display name, or XDR receive. Load failures are logged and skipped, so the three
 * methods never fail because of a single document.
 */
using System;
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
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE
{
    internal static class DocumentTransactionLogger
    {
        /// <summary>
        /// A failure to load one document goes to the IHE error log and the loop moves on, so one
        /// bad record never stops the others from being logged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore logging errors as this is an auditing mechanism")]
        private static ICollection<LogItem> GetCoreDocumentsFromTransactionRecords(
            IDataAccessRoot root,
            IRetrievalProvider provider,
            IEnumerable<ITransactionRecord> transactionRecords)
        {
            IHEWriter.WriteDebug($"Attempting to load documents from transaction records...");
            // Only retrieve-type records are logged; other record types are dropped.
            var retrieveTransactions = transactionRecords.Where(record => record.RecordType == IHERecordType.RetrieveTransaction);
            var result = new Collection<LogItem>();
            foreach (var transactionRecord in retrieveTransactions)
            {
                try
                {
                    // Any exception from this line lands in the catch below, including one raised
                    // while reading ResultItem.
                    var item = provider.RetrieveDocumentForLogging(transactionRecord.ID).ResultItem;
                    // Documents that cannot be retrieved for logging are skipped rather than failing
                    // the audit.
                    if (item != null)
                    {
                        result.Add(item);
                    }
                }
                catch (System.Exception ex)
                {
                    IHEWriter.WriteError($"Could not load document for logging from transaction record {transactionRecord.ID}: {ex.Message}");
                }
            }

            // Empty when there are no retrieve records or every load failed. The callers then log
            // nothing.
            return result;
        }

        public static void LogRegistrationTransactionItems(
            IDataAccessRoot root,
            IRetrievalProvider provider,
            ICommunity community,
            IEnumerable<ITransactionRecord> transactionRecords)
        {
            var documents = GetCoreDocumentsFromTransactionRecords(root, provider, transactionRecords);

            foreach (var logItem in documents)
            {
                // Each item pairs the core document with the registry entry it was retrieved with,
                // and both go to the logging call.
                logItem.CoreDocument.LogRegistrationTransactionItem(root, community, logItem.DocumentEntry);
            }
        }

        public static void LogSourceXDRTransactionItems(
            IDataAccessRoot root,
            IRetrievalProvider provider,
            ICommunity community,
            IEnumerable<ITransactionRecord> transactionRecords)
        {
            var documents = GetCoreDocumentsFromTransactionRecords(root, provider, transactionRecords);

            foreach (var logItem in documents)
            {
                // The lookup is the same for every item but is repeated inside the loop.
                var endpoint = IHEEndPoint.GetEndpointByCommunityAndType(root, community.ID, IHEEndPointType.Recipient);
                // Starts empty so the log call below always gets a string, never null.
                var displayName = string.Empty;
                if (endpoint != null)
                {
                    displayName = endpoint.IHEDisplayName;
                }
                else
                {
                    // A missing endpoint still logs the item, with an empty display name.
                    IHEWriter.WriteError($"Could not find document recipient endpoint in community: {community.ID} ");
                }

                // Apart from the shared inputs, the recipient display name is the only value this
                // source entry carries that the registration and receive entries do not.
                logItem.CoreDocument.LogDocumentSourceXDRTransactionItem_ITI41(root, community, logItem.DocumentEntry, displayName);
            }
        }

        public static void LogReceiveXDRTransactionItems(
            IDataAccessRoot root,
            IRetrievalProvider provider,
            ICommunity community,
            IEnumerable<ITransactionRecord> transactionRecords)
        {
            var documents = GetCoreDocumentsFromTransactionRecords(root, provider, transactionRecords);

            foreach (var logItem in documents)
            {
                // Unlike the source variant, no endpoint lookup is made, so a community without a
                // recipient endpoint logs no error here.
                logItem.CoreDocument.LogDocumentReceiveXDRTransactionItem_ITI41(root, community, logItem.DocumentEntry);
            }
        }
    }
}
