/*
 * Raises the post-sweep script event for a swept document, in one of two forms depending on
 * whether the document is still unindexed in the batch. SetParameters resolves the scan batch and
 * queue and reads the document ID and file list. BeforeExecuteEvent validates them, then fills
 * exactly one of EventArgs or FullIndexEventArgs. ExecuteEvent calls the matching pending-index or
 * full-index handler, and there is no GetResults override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Unity.Scripts.Utilities;
using System.IO;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning
{
  internal class PostSweepEventExecutor : CanvasEventExecutor<IScanQueuePostSweepEventScript>
  {
    public ScanBatch ScanBatch { get; set; }
    public ScanQueue ScanQueue { get; set; }
    public LongID DocumentID { get; set; }
    public IEnumerable<FileInfo> Files { get; set; }

    private ScanQueuePostSweepEventArgs EventArgs { get; set; }
    private ScanQueuePostSweepFullIndexEventArgs FullIndexEventArgs { get; set; }

    /// <summary>
    /// Prefers the unindexed-document arguments and falls back to the full-index ones; both are
    /// null before BeforeExecuteEvent runs.
    /// </summary>
    protected override IStatusMessageEventArgs StatusMessageEventArgs
    {
      get
      {
        if (EventArgs != null)
          return EventArgs;

        return FullIndexEventArgs;
      }
    }

    public override void SetParameters( ISetParametersCollection parameters )
    {
      base.SetParameters( parameters );

      var col = new DefaultSetParametersCollection( parameters );
      LongID scanBatchID = col.GetLongIDParameter( ParameterNames.IScanQueuePostSweepEventScript.ScanBatchID );
      // The as cast leaves ScanBatch null when the batch found is not a ScanBatch, and
      // BeforeExecuteEvent then rejects it like a missing batch.
      ScanBatch = Application.Core.BatchManagement.GetBatchByID( scanBatchID, BatchType.Scan ) as ScanBatch;

      LongID scanQueueID = col.GetLongIDParameter( ParameterNames.IScanQueuePostSweepEventScript.ScanQueueID );
      ScanQueue = Application.Core.BatchManagement.ScanQueues.Find( scanQueueID );

      DocumentID = col.GetLongIDParameter( ParameterNames.IScanQueuePostSweepEventScript.DocumentID );
      Files = col.GetParameter<List<FileInfo>>( ParameterNames.IScanQueuePostSweepEventScript.Files );
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      if( ScanBatch == null )
        throw new InvalidParameterException( ParameterNames.IScanQueuePostSweepEventScript.ScanBatchID );

      if( ScanQueue == null )
        throw new InvalidParameterException( ParameterNames.IScanQueuePostSweepEventScript.ScanQueueID );

      // An empty file list passes; only a null list or a null entry is rejected.
      if( Files == null || Files.Any( fi => fi == null ) )
        throw new InvalidParameterException( ParameterNames.IScanQueuePostSweepEventScript.Files );
      
      Application.DocumentLocks.Clear();

      var doc = UnindexedDocument.FromID(Application, DocumentID, ScanBatch.ID);

      // If the batch holds no unindexed document with this ID, the ID is looked up as a fully
      // indexed document. If that also returns null, the document ID is reported invalid.
      if( doc == null )
      {
        var fullIndexDoc = Application.Core.GetDocumentByID( DocumentID );
        if( fullIndexDoc == null )
        throw new InvalidParameterException( ParameterNames.IScanQueuePostSweepEventScript.DocumentID );

        FullIndexEventArgs = new ScanQueuePostSweepFullIndexEventArgs( ScanQueue, fullIndexDoc, Files );
      }
      else
      {
        EventArgs = new ScanQueuePostSweepEventArgs( ScanQueue, doc, Files );
      }

      // The XOR is true when exactly one of the two is set, so this throws when both or neither
      // hold a value.
      if (!(EventArgs == null ^ FullIndexEventArgs == null))
      {
        throw new InvalidOperationException("Failed to properly initialize EventArgs");
      }
    }

    protected override void ExecuteEvent()
    {
      base.ExecuteEvent();

      if(EventArgs != null)
      {
        TypedEvent.OnPendingIndexExecute( Application, EventArgs );
        return;
      }

      if (FullIndexEventArgs != null)
      {
        TypedEvent.OnFullIndexExecute(Application, FullIndexEventArgs);
        return;
      }

      throw new InvalidOperationException("Failed to properly initialize EventArgs");
    }
  }
}
