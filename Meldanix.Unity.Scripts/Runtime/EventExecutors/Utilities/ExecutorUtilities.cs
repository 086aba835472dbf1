using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities
{
    /// <summary>
    /// Helpers shared by the executors for document types, keyword records and scan batches.
    /// </summary>
    internal static class ExecutorUtilities
    {
        #region Fields

        /// <summary>
        /// Filled on the first call and then reused for the life of the process, with no locking
        /// around the fill.
        /// </summary>
        private static HashSet<InternalBatchStatus> _unindexedStatuses;

        #endregion

		#region Public Static Methods

	    /// <summary>
	    /// The date of an epoch value, as Meldanix.Public.Utility reads it.
	    /// </summary>
	    public static DateTime EpochToDateTime(this long epoch)
	    {
		    return Meldanix.Public.Utility.EpochToDateTime(epoch);
	    }

	    /// <summary>
	    /// The epoch value of a date, as Meldanix.Public.Utility writes it.
	    /// </summary>
	    public static long DateTimeToEpoch(this DateTime dateTime)
	    {
		    return Meldanix.Public.Utility.DateTimeToEpoch(dateTime);
	    }

	    /// <summary>
	    /// Gets the Id of the Document Type. 
	    /// </summary>
	    /// <param name="docType">The Document Type to check for ID.</param>
	    /// <returns>The Id of the Document Type. If the Document Type is null, -1 is returned to avoid side affects.</returns>
	    public static long SafeDocumentTypeID(this DocumentType docType)
	    {
		    return docType?.ID ?? -1;
	    }

	    /// <summary>
	    /// A regular document is checked first, then an unindexed one; an unindexed document with
	    /// no records gives an empty list.
	    /// </summary>
	    public static KeywordRecordList GetExistingKeywordRecords(Application app, LongID docID)
	    {
			if (app == null)
			{
				throw new ArgumentNullException(nameof(app), "Value must not be null.");
			}

		    var workflowDoc = app.Core.GetDocumentByID((long)docID);
		    if (workflowDoc != null)
		    {
			    return workflowDoc.KeywordRecords;
		    }

		    // Check if this is an UnindexedDoc and use it's keyword list if so.
		    var unindexDoc = UnindexedDocument.FromID(app, (long)docID);
		    if (unindexDoc != null)
		    {
			    return unindexDoc.KeywordRecords ?? new KeywordRecordList();
		    }

		    // This will catch a doc that doesn't exist for whatever reason.
		    throw new Exception($"Could not get keywords for document {docID}");
	    }

	    /// <summary>
	    /// Adds a comma-separated "KeywordTypeIDs" property to each serialized record type, for
	    /// example types 3 and 7 give "3,7", and no types give an empty string.
	    /// </summary>
	    public static ElementList GetScriptKeywordRecordTypes(this KeywordRecordTypeList keyRecTypes)
	    {
		    var krtListElm = new KeywordRecordTypeSerializer().SerializeList(keyRecTypes);

		    foreach (Element krtElm in krtListElm)
		    {
			    // Every serialized ID is expected to be in keyRecTypes, because the list was
			    // serialized from that same collection.
			    var krt = keyRecTypes.Find(Convert.ToInt64(krtElm["ID"]));

			    var kwtIDs = new StringBuilder();
			    foreach (var kwt in krt.KeywordTypes)
			    {
				    kwtIDs.Append(kwt.ID);
				    kwtIDs.Append(',');
			    }

			    krtElm["KeywordTypeIDs"] = kwtIDs.ToString().TrimEnd(',');
		    }

		    return krtListElm;
	    }

	    /// <summary>
	    /// Returns true if the batch is unindexed.
	    /// </summary>
	    public static bool IsBatchUnindexed(Application app, ScanBatch batch)
	    {
		    // The statuses come from the first app that calls this, and later calls use that
		    // cached set even if a different app is passed.
		    if (_unindexedStatuses == null)
		    {
			    _unindexedStatuses = app.CoreContext.IndexingServiceAccess.GetUnindexedBatchStatuses();
		    }
			return _unindexedStatuses.Contains((InternalBatchStatus)batch.InternalStatus);
	    }

	    #endregion
    }
}
