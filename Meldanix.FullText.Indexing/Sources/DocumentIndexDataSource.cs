using System;
using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

using dtSearch.Engine;

using Meldanix.Common;
using static Meldanix.FileTypes;

using Meldanix.FullText.Models;

namespace Meldanix.FullText.Indexing.Sources;

/// <summary>
/// Serves documents to dtSearch for parsing/indexing
/// </summary>
[ExcludeFromCodeCoverage]
internal sealed class DocumentIndexDataSource : DataSource
{
    private ConcurrentQueue<WorkItem> _workItems;
    private WorkItem _previousWorkItem;
    private FullTextIndexJob _indexJob;
    private DataTable _newItemTable;
    private DataTable _completedItemTable;

    private string _dataSourceName = string.Empty;

    /// <summary>
    /// Constructor for the DocumentIndexDataSource
    /// </summary>
    /// <exception cref="ArgumentNullException">Thrown if any argument is null</exception>
    internal DocumentIndexDataSource(string dataSourceName, FullTextIndexJob indexJob)
    {
        Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
        Guard.VerifyArgumentNotNull(indexJob, nameof(indexJob));

        _workItems = indexJob.PendingItems;
        _indexJob = indexJob;
        _dataSourceName = dataSourceName;
        _newItemTable = DataTableFactory.NewItemTable.Create();
        _completedItemTable = DataTableFactory.CompletedItemTable.Create();
    }

    private string generatedFieldData(WorkItem workItem, long flags)
    {
        // this is going to be some size greater than the size it needs, its pre-optimized so we aren't resizing
        StringBuilder sb = new StringBuilder(32);
        // Produces "*ID\t<id>\t**Flags\t<flags>\t", for example "*ID\t42\t**Flags\t3\t" when
        // ObjectID is 42 and the flags are 3.
        sb.AppendFormat("*{0}\t{1}\t", "ID", workItem.ObjectID);
        sb.AppendFormat("**{0}\t{1}\t", "Flags", flags);
        return sb.ToString();
    }

    /// <summary>
    /// A data table of all new items processed as part of this index job
    /// </summary>
    internal DataTable NewDocumentsTable => _newItemTable;

    /// <summary>
    /// A data table of all completed items processed as part of this index job
    /// </summary>
    internal DataTable ProcessedDocumentsTable => _completedItemTable;

    /// <summary>
    /// Invoked by dtSearch to get a (synchronized) reference to each row of data
    /// </summary>
    /// <returns>Returns true until all documents have been processed</returns>
    /// <exception cref="Exception">Throws exception if dtSearch raises an error indexing any document</exception>
    public override bool GetNextDoc()
    {
        // if GetNextDoc has been called before, we need to reset our current doc prior to moving to the next,
        // or the dtSearch engine will be unsure of our state
        if (_previousWorkItem != null)
        {
            // Results for the previous document are recorded only now, because the engine reports
            // WasDocError and DocId for it only once it asks for the next one.
            if (WasDocError)
            {
                _indexJob.FailedItems.Add(_previousWorkItem);
                Log.WriteError($"Full-Text Engine encountered an error indexing document {_previousWorkItem.Identifier} {DocError}");
            }
            else
            {
                FtIndexDocument catalog = _previousWorkItem.CatalogItem;

                if (_previousWorkItem.IsDelete == false)
                {
                    // Deletes are still recorded as completed, but they get no new-item row
                    // because no new content was added.
                    DataTableFactory.NewItemTable.AddRow(_newItemTable, catalog.ID, catalog.RevisionID, catalog.RenditionID, DocId);
                }

                long documentID = DocId;
                // A DocId already present in this table makes Rows.Add throw, which aborts the
                // indexing run.
                DataTableFactory.CompletedItemTable.AddRow(_completedItemTable, documentID);
            }
        }

        // The previous stream and item are released on both the error and success paths, and only
        // after their results are recorded.
        if (_previousWorkItem != null)
        {
            if (DocStream != null)
            {
                DocStream.Close();
                DocStream = null;
            }

            DocText = null;
            _previousWorkItem.Dispose();
            _previousWorkItem = null;
        }

        // if there are no more documents, tell the engine we are done
        if (_workItems.TryDequeue(out var currentWorkItem) == false)
        {
            // LastCommit is stamped once, when the queue is empty; a failure earlier in the run
            // leaves it unchanged.
            _indexJob.Index.LastCommit = DateTime.UtcNow;
            return false;
        }

        // The item is kept so that the next call can record its result and dispose of it.
        _previousWorkItem = currentWorkItem;

        DocName = currentWorkItem.Identifier.ToFriendlyName();
        DocStream = currentWorkItem.ContentFile;
        // The identifier type is passed as flags; cast to int, then widened to long.
        DocFields = generatedFieldData(currentWorkItem, (int)currentWorkItem.Identifier.IdentifierType);
        DocCreatedDate = currentWorkItem.DateStored;
        DocModifiedDate = currentWorkItem.DateModified;
        return true;
    }

    /// <summary>
    /// Rewind method, implementation is required but this engine
    /// only indexes each document once and we do not have the
    /// cleanup tasks to reset state back to zero-state
    /// </summary>
    public override bool Rewind()
    {
        // Returning true without resetting state means a second pass yields nothing, because items
        // already dequeued are gone.
        return true;
    }
}
