/*
 * Raises the pre-scan script event so a script can adjust keyword panel values and scan settings.
 * SetParameters reads the document type, date, keyword records, scan queue, scan mode and scan
 * format. BeforeExecuteEvent applies checks that depend on the scan mode and stores in EventArgs
 * an IndexKeywordPanel carrying the mode and format. ExecuteEvent raises the script event.
 * GetResults reports the panel and scan setting updates, the archival requirements of the
 * resulting document type, and the script status.
 */
using System;
using System.Linq;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning
{
  internal class PreScanEventExecutor : CanvasEventExecutor<IScanQueuePreScanEventScript>
  {
    /// <summary>
    /// This is a plain long rather than a LongID, so it goes to the keyword record factory without
    /// a cast.
    /// </summary>
    public long DocumentTypeID { get; set; }
    public long DocumentDateEpoch { get; set; }
    public KeywordRecordList KeywordRecords { get; set; }
    public ScanQueue ScanQueue { get; set; }
    public ScanMode ScanMode { get; set; }
    public LongID ScanFormatID { get; set; }

    private ScanQueuePreScanEventArgs EventArgs { get; set; }

    protected override IStatusMessageEventArgs StatusMessageEventArgs
    {
      get { return EventArgs; }
    }

    public override void SetParameters( ISetParametersCollection parameters )
    {
      base.SetParameters( parameters );

      var col = new DefaultSetParametersCollection( parameters );

      DocumentTypeID = col.GetLongParameter( ParameterNames.IScanQueuePreScanEventScript.DocumentTypeID );
      DocumentDateEpoch = col.GetLongParameter( "DocumentDate" );

      var kkrs = col.GetParameter<ElementList>( ParameterNames.IScanQueuePreScanEventScript.KeywordRecords );
      KeywordRecords = KkrSerializer.CreateKeywordRecordList( Application, kkrs, DocumentTypeID );

      LongID scanQueueID = col.GetLongIDParameter( ParameterNames.IScanQueuePreScanEventScript.ScanQueueID );
      ScanQueue = Application.Core.BatchManagement.ScanQueues.Find( scanQueueID );

      // Cast directly from the numeric parameter; the Unknown value is rejected in
      // BeforeExecuteEvent.
      ScanMode = (ScanMode)col.GetLongParameter( ParameterNames.IScanQueuePreScanEventScript.ScanMode );
      ScanFormatID = col.GetLongIDParameter( "ScanFormat" );
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      // Only a null list is rejected here; whether the list may be empty is decided by the scan
      // mode below.
      if( KeywordRecords == null )
        throw new InvalidParameterException( ParameterNames.IScanQueuePreScanEventScript.KeywordRecords );

      if( ScanQueue == null )
        throw new InvalidParameterException( ParameterNames.IScanQueuePreScanEventScript.ScanQueueID );

      // A format ID of zero is allowed; only negatives are rejected.
      if( ScanFormatID < 0 )
        throw new InvalidParameterException( "ScanFormat" );

      if( ScanMode == ScanMode.Unknown )
        throw new InvalidParameterException( ParameterNames.IScanQueuePreScanEventScript.ScanMode );

      // KeywordPanel mode requires no document type and no keywords, while every other mode
      // requires both. For example, KeywordPanel with ID 0 and an empty list passes, and
      // KeywordPanel with ID 7 throws. Any other mode with ID 7 but no records throws on
      // KeywordRecords.
      if( ScanMode == ScanMode.KeywordPanel )
      {
        if( DocumentTypeID > 0 )
          throw new InvalidParameterException( ParameterNames.IScanQueuePreScanEventScript.DocumentTypeID );

        if( KeywordRecords.Any() )
          throw new InvalidParameterException( ParameterNames.IScanQueuePreScanEventScript.KeywordRecords );
      }
      else
      {
        if( DocumentTypeID <= 0 )
          throw new InvalidParameterException( ParameterNames.IScanQueuePreScanEventScript.DocumentTypeID );

        if( !KeywordRecords.Any() )
          throw new InvalidParameterException( ParameterNames.IScanQueuePreScanEventScript.KeywordRecords );
      }

      Application.DocumentLocks.Clear();

      var panel = new IndexKeywordPanel(Application, DocumentTypeID, DocumentDateEpoch.EpochToDateTime(), KeywordRecords, ScanMode, ScanFormatID);
      // The third argument is a fresh, empty keyword record list, not records loaded from a stored
      // document.
      EventArgs = new ScanQueuePreScanEventArgs( ScanQueue, panel, new KeywordRecordList() );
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
        results.SetResult( ResultNames.IScanQueuePreScanEventScript.IsKeywordPanelModified, EventArgs.Results.KeywordPanelUpdates.IsModified );
        results.SetResult( ResultNames.IScanQueuePreScanEventScript.DocumentTypeID, EventArgs.Results.KeywordPanelUpdates.DocumentType.SafeDocumentTypeID() );

        // When the updated panel has no document type, both archival lists are sent as empty
        // ElementLists instead of being left out.
        ElementList requiredKeywordTypes, requiredKeywordRecordTypes;
        if( EventArgs.Results.KeywordPanelUpdates.DocumentType != null )
        {
          requiredKeywordTypes = new KeywordTypeSerializer().SerializeList(EventArgs.Results.KeywordPanelUpdates.DocumentType.KeywordTypesRequiredForArchival);
          requiredKeywordRecordTypes = EventArgs.Results.KeywordPanelUpdates.DocumentType.KeywordRecordTypes.GetScriptKeywordRecordTypes();
        }
        else
        {
          requiredKeywordTypes = new ElementList();
          requiredKeywordRecordTypes = new ElementList();
        }

        results.SetResult( ResultNames.IScanQueuePreScanEventScript.KeywordTypesRequiredForArchival, requiredKeywordTypes );
        results.SetResult(ResultNames.IScanQueuePreScanEventScript.KeywordRecordTypes, requiredKeywordRecordTypes);
        results.SetResult( ResultNames.IScanQueuePreScanEventScript.KeywordRecords, new KeywordPanelKeywordRecordSerializer().SerializeList(EventArgs.Results.KeywordPanelUpdates.KeywordRecords));
        results.SetResult( ResultNames.IScanQueuePreScanEventScript.DocumentDate, EventArgs.Results.KeywordPanelUpdates.DocumentDate.DateTimeToEpoch() );
        // Scan setting updates carry their own modified flag, separate from the keyword panel's.
        results.SetResult( ResultNames.IScanQueuePreScanEventScript.IsScanSettingsModified, EventArgs.Results.ScanSettingUpdates.IsModified );
        results.SetResult( ResultNames.IScanQueuePreScanEventScript.ScanMode, (long)EventArgs.Results.ScanSettingUpdates.ScanMode );
        
        // If the script left no scan format object, the format ID received as input is reported
        // back unchanged.
        if (EventArgs.Results.ScanSettingUpdates.ScanFormat != null)
        {
          results.SetResult( ResultNames.IScanQueuePreScanEventScript.ScanFormat, EventArgs.Results.ScanSettingUpdates.ScanFormat.ID );
        }
        else
        {
          results.SetResult( ResultNames.IScanQueuePreScanEventScript.ScanFormat, ScanFormatID );
        }

        results.SetResult( ResultNames.IScanQueuePreScanEventScript.ReverseKeysetLookupName, EventArgs.Results.KeywordPanelUpdates.ReverseKeysetLookupName );
        results.SetResult( ResultNames.IScanQueuePreScanEventScript.ScriptResult, EventArgs.ScriptResult.ExecutionStatus );
      }
    }
  }
}
