/*
 * Runs the ad-hoc indexing script event for a document whose keywords changed after indexing.
 * SetParameters resolves the document type, the date, the new keyword records, the stored
 * document's existing keywords and the scan queue. BeforeExecuteEvent validates these, builds an
 * IndexKeywordPanel and wraps it in EventArgs with the queue and the existing keywords.
 * ExecuteEvent raises the script event with EventArgs, and GetResults returns the panel changes
 * plus the script's execution status.
 */
using System.Linq;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
  internal class IndexAdHocEventExecutor : CanvasEventExecutor<IScanQueueIndexAdHocEventScript>
  {
    /// <summary>
    /// The internal setters let code in the same assembly fill these without SetParameters; the
    /// date has a private setter and is set only from parameters.
    /// </summary>
    public LongID DocumentTypeID { get; internal set; }
    public long DocumentDateEpoch { get; private set; }
    public KeywordRecordList KeywordRecords { get; internal set; }
    public KeywordRecordList ExistingKeywordRecords { get; internal set; }
    public ScanQueue ScanQueue { get; internal set; }

    private ScanQueueIndexAdHocEventArgs EventArgs { get; set; }

    protected override IStatusMessageEventArgs StatusMessageEventArgs
    {
      get { return EventArgs; }
    }

    public override void SetParameters( ISetParametersCollection parameters )
    {
      base.SetParameters( parameters );

      var col = new DefaultSetParametersCollection( parameters );

      DocumentTypeID = col.GetLongIDParameter( ParameterNames.IScanQueueIndexAdHocEventScript.DocumentTypeID );
      DocumentDateEpoch = col.GetLongParameter( "DocumentDate" );

      var kkrs = col.GetParameter<ElementList>( ParameterNames.IScanQueueIndexAdHocEventScript.KeywordRecords );
      KeywordRecords = KkrSerializer.CreateKeywordRecordList( Application, kkrs, (long)DocumentTypeID );

      LongID documentID = col.GetLongIDParameter( ParameterNames.IScanQueueIndexAdHocEventScript.DocumentID );
      // The lookup runs for any document ID, including zero or negative ones, whereas the
      // document-type-change executor substitutes an empty list for those.
      ExistingKeywordRecords = ExecutorUtilities.GetExistingKeywordRecords(Application, documentID);

      LongID scanQueueID = col.GetLongIDParameter( ParameterNames.IScanQueueIndexAdHocEventScript.ScanQueueID );
      ScanQueue = Application.Core.BatchManagement.ScanQueues.Find( scanQueueID );
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      // A negative ID is rejected, but zero is accepted; with zero the keyword records may be null
      // or empty. So ID 0 with no records passes, while ID 5 with an empty list throws.
      if( DocumentTypeID < 0 )
        throw new InvalidParameterException( ParameterNames.IScanQueueIndexAdHocEventScript.DocumentTypeID );

      if( DocumentTypeID != 0 )
      {
        if( KeywordRecords == null || !KeywordRecords.Any() )
          throw new InvalidParameterException( ParameterNames.IScanQueueIndexAdHocEventScript.KeywordRecords );
      }

      // Fires when the existing-keyword lookup returned null.
      if( ExistingKeywordRecords == null )
        throw new InvalidParameterException( ParameterNames.IScanQueueIndexAdHocEventScript.DocumentID );

      if( ScanQueue == null )
        throw new InvalidParameterException( ParameterNames.IScanQueueIndexAdHocEventScript.ScanQueueID );

      Application.DocumentLocks.Clear();

      var panel = new IndexKeywordPanel(Application, DocumentTypeID, DocumentDateEpoch.EpochToDateTime(), KeywordRecords);

      EventArgs = new ScanQueueIndexAdHocEventArgs( ScanQueue, ExistingKeywordRecords, panel );
    }

    protected override void ExecuteEvent()
    {
      base.ExecuteEvent();
      TypedEvent.OnItemExecute( Application, EventArgs );
    }

    public override void GetResults( IGetResultsCollection results )
    {
      base.GetResults( results );

      if( EventArgs != null )
      {
        results.SetResult( ResultNames.IScanQueueIndexAdHocEventScript.IsModified, EventArgs.Results.KeywordPanelUpdates.IsModified );
        results.SetResult( ResultNames.IScanQueueIndexAdHocEventScript.DocumentTypeID, EventArgs.Results.KeywordPanelUpdates.DocumentType.SafeDocumentTypeID() );
        results.SetResult( ResultNames.IScanQueueIndexAdHocEventScript.KeywordRecords, new KeywordPanelKeywordRecordSerializer().SerializeList(EventArgs.Results.KeywordPanelUpdates.KeywordRecords));
        results.SetResult( ResultNames.IScanQueueIndexAdHocEventScript.DocumentDate, EventArgs.Results.KeywordPanelUpdates.DocumentDate.DateTimeToEpoch() );
        results.SetResult( ResultNames.IScanQueueIndexAdHocEventScript.ReverseKeysetLookupName, EventArgs.Results.KeywordPanelUpdates.ReverseKeysetLookupName );
        // Of the two indexing executors, only this one reports the script's execution status; the
        // document-type-change executor does not.
        results.SetResult( ResultNames.IScanQueueIndexAdHocEventScript.ScriptResult, EventArgs.ScriptResult.ExecutionStatus );
      }
    }
  }
}
