/*
 * Handles the scan-queue indexing event raised when a document type is chosen. SetParameters
 * resolves the incoming IDs, date and keyword records into queue, document type and keyword
 * objects. BeforeExecuteEvent validates them and builds EventArgs around an IndexKeywordPanel.
 * ExecuteEvent hands EventArgs to the typed script event, and GetResults copies the panel updates
 * back out. EventArgs is the state these steps share, so BeforeExecuteEvent must run before the
 * other two.
 */
using System.Linq;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
  internal class DocumentTypeChangedEventExecutor : CanvasEventExecutor<IScanQueueIndexDocumentTypeChangeEventScript>
  {
    public LongID DocumentTypeID { get; set; }
    /// <summary>
    /// Looked up from the previous document type ID in SetParameters and passed into the event
    /// arguments with no null check, unlike the other inputs.
    /// </summary>
    public DocumentType PreviousDocumentType { get; set; }
    /// <summary>
    /// The date is held as an epoch number; BeforeExecuteEvent converts it to a DateTime for the
    /// panel, and GetResults converts the updated date back.
    /// </summary>
    public long DocumentDateEpoch { get; set; }
    public KeywordRecordList KeywordRecords { get; set; }
    public KeywordRecordList ExistingKeywordRecords { get; set; }
    public ScanQueue ScanQueue { get; set; }

    private ScanQueueIndexDocumentTypeChangeEventArgs EventArgs { get; set; }

    protected override IStatusMessageEventArgs StatusMessageEventArgs
    {
      get { return EventArgs; }
    }

    public override void SetParameters( ISetParametersCollection parameters )
    {
      base.SetParameters( parameters );

      var col = new DefaultSetParametersCollection( parameters );

      DocumentTypeID = col.GetLongIDParameter( ParameterNames.IScanQueueIndexDocumentTypeChangeEventScript.DocumentTypeID );
      LongID prevDocTypeID = col.GetLongIDParameter( ParameterNames.IScanQueueIndexDocumentTypeChangeEventScript.PreviousDocumentTypeID );
      PreviousDocumentType = Application.Core.DocumentTypes.Find( prevDocTypeID );

      DocumentDateEpoch = col.GetLongParameter( "DocumentDate" );

      var kkrs = col.GetParameter<ElementList>( ParameterNames.IScanQueueIndexDocumentTypeChangeEventScript.KeywordRecords );
      KeywordRecords = KkrSerializer.CreateKeywordRecordList( Application, kkrs, (long)DocumentTypeID );

      LongID documentID = col.GetLongIDParameter( ParameterNames.IScanQueueIndexDocumentTypeChangeEventScript.DocumentID );
      // Only a positive document ID has stored keywords loaded; zero or less yields an empty list,
      // so a document not yet stored still passes the null check in BeforeExecuteEvent.
      if( documentID > 0 )
      {
        ExistingKeywordRecords = ExecutorUtilities.GetExistingKeywordRecords(Application, documentID);
      }
      else
      {
        ExistingKeywordRecords = new KeywordRecordList();
      }

      LongID scanQueueID = col.GetLongIDParameter( ParameterNames.IScanQueueIndexDocumentTypeChangeEventScript.ScanQueueID );
      ScanQueue = Application.Core.BatchManagement.ScanQueues.Find( scanQueueID );
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      // Zero is invalid as well as negatives, so the panel is always built for a positive document
      // type ID with at least one keyword record.
      if( DocumentTypeID <= 0 )
        throw new InvalidParameterException( ParameterNames.IScanQueueIndexDocumentTypeChangeEventScript.DocumentTypeID );

      if( KeywordRecords == null || !KeywordRecords.Any() )
        throw new InvalidParameterException( ParameterNames.IScanQueueIndexDocumentTypeChangeEventScript.KeywordRecords );

      if( ExistingKeywordRecords == null )
        throw new InvalidParameterException( ParameterNames.IScanQueueIndexDocumentTypeChangeEventScript.DocumentID );

      if( ScanQueue == null )
        throw new InvalidParameterException( ParameterNames.IScanQueueIndexDocumentTypeChangeEventScript.ScanQueueID );

      Application.DocumentLocks.Clear();
      
      var panel = new IndexKeywordPanel(Application, DocumentTypeID, DocumentDateEpoch.EpochToDateTime(), KeywordRecords);

      EventArgs = new ScanQueueIndexDocumentTypeChangeEventArgs( ScanQueue, ExistingKeywordRecords, panel, PreviousDocumentType );
    }

    protected override void ExecuteEvent()
    {
      base.ExecuteEvent();
      TypedEvent.OnItemExecute( Application, EventArgs );
    }

    public override void GetResults( IGetResultsCollection results )
    {
      base.GetResults( results );

      // EventArgs stays null when BeforeExecuteEvent threw before assigning it, and then only the
      // base results are written.
      if( EventArgs != null )
      {
        results.SetResult( ResultNames.IScanQueueIndexDocumentTypeChangeEventScript.DocumentDate, EventArgs.Results.KeywordPanelUpdates.DocumentDate.DateTimeToEpoch() );
        results.SetResult( ResultNames.IScanQueueIndexDocumentTypeChangeEventScript.DocumentTypeID, EventArgs.Results.KeywordPanelUpdates.DocumentType.SafeDocumentTypeID() );
        results.SetResult( ResultNames.IScanQueueIndexDocumentTypeChangeEventScript.IsModified, EventArgs.Results.KeywordPanelUpdates.IsModified );
        results.SetResult( ResultNames.IScanQueueIndexDocumentTypeChangeEventScript.KeywordRecords, new KeywordPanelKeywordRecordSerializer().SerializeList(EventArgs.Results.KeywordPanelUpdates.KeywordRecords) );
        results.SetResult( ResultNames.IScanQueueIndexDocumentTypeChangeEventScript.ReverseKeysetLookupName, EventArgs.Results.KeywordPanelUpdates.ReverseKeysetLookupName );
      }
    }
  }
}
