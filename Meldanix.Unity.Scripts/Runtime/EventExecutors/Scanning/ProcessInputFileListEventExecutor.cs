/*
 * Raises a scan-queue script event that receives the input file list along with keyword panel and
 * scan settings, then reads the file list back from the event arguments. SetParameters reads the
 * values and resolves the scan queue. BeforeExecuteEvent validates them and builds EventArgs
 * around an IndexKeywordPanel and the files. ExecuteEvent raises the script event, and
 * AfterExecuteEvent checks the file list left afterwards. GetResults returns that list with the
 * panel updates and the archival requirements of the resulting document type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning
{
  internal class ProcessInputFileListEventExecutor : CanvasEventExecutor<IScanQueueProcessInputFileListEventScript>
  {
    public ScanQueue ScanQueue { get; set; }
    public KeywordRecordList KeywordRecords { get; set; }
    public LongID DocumentTypeID { get; set; }
    public long DocumentDateEpoch { get; set; }
    public ScanMode ScanMode { get; set; }
    public LongID ScanFormatID { get; set; }
    public IList<FileInfo> Files { get; set; }

    private ScanQueueProcessInputFileListEventArgs EventArgs { get; set; }

    protected override IStatusMessageEventArgs StatusMessageEventArgs
    {
      get { return EventArgs; }
    }

    public override void SetParameters( ISetParametersCollection parameters )
    {
      base.SetParameters( parameters );

      var col = new DefaultSetParametersCollection( parameters );
      DocumentTypeID = col.GetLongIDParameter( ParameterNames.IScanQueueProcessInputFileListEventScript.DocumentTypeID );
      DocumentDateEpoch = col.GetLongParameter( "DocumentDate" );

      var kkrs = col.GetParameter<ElementList>( ParameterNames.IScanQueueProcessInputFileListEventScript.KeywordRecords );
      KeywordRecords = KkrSerializer.CreateKeywordRecordList( Application, kkrs, (long)DocumentTypeID );

      LongID scanQueueID = col.GetLongIDParameter( ParameterNames.IScanQueueProcessInputFileListEventScript.ScanQueueID );
      ScanQueue = Application.Core.BatchManagement.ScanQueues.Find( scanQueueID );

      ScanMode = (ScanMode) col.GetLongParameter( ParameterNames.IScanQueueProcessInputFileListEventScript.ScanMode );
      ScanFormatID = col.GetLongIDParameter( ParameterNames.IScanQueueProcessInputFileListEventScript.ScanFormatID );
      // Read as a List<FileInfo>; an empty list is accepted, but BeforeExecuteEvent rejects a null
      // list or a null entry.
      Files = col.GetParameter<List<FileInfo>>( ParameterNames.IScanQueueProcessInputFileListEventScript.Files );
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      // Unlike in the pre-scan executor, the document type ID and scan format ID are not
      // range-checked here; only the queue, keyword records, files and scan mode are validated.
      if( ScanQueue == null )
        throw new InvalidParameterException( ParameterNames.IScanQueueProcessInputFileListEventScript.ScanQueueID );

      if( KeywordRecords == null )
        throw new InvalidParameterException( ParameterNames.IScanQueueProcessInputFileListEventScript.KeywordRecords );

      if( Files == null || Files.Any( fi => fi == null ) )
        throw new InvalidParameterException( ParameterNames.IScanQueueProcessInputFileListEventScript.Files );

      // There are no mode-dependent rules for the document type or keyword records; any mode other
      // than Unknown is accepted.
      if( ScanMode == ScanMode.Unknown )
        throw new InvalidParameterException( ParameterNames.IScanQueueProcessInputFileListEventScript.ScanMode );

      Application.DocumentLocks.Clear();

      // As in the pre-scan executor, the panel receives the scan mode and format ID along with the
      // keyword values.
      var panel = new IndexKeywordPanel(Application, DocumentTypeID, DocumentDateEpoch.EpochToDateTime(), KeywordRecords, ScanMode, ScanFormatID);
      EventArgs = new ScanQueueProcessInputFileListEventArgs( ScanQueue, panel, Files );
    }

    protected override void ExecuteEvent()
    {
      base.ExecuteEvent();
      TypedEvent.OnItemExecute( Application, EventArgs );
    }

    /// <summary>
    /// Called after script is executed.
    /// </summary>
    protected override void AfterExecuteEvent()
    {
      base.AfterExecuteEvent();

      // FileInfoList is read from EventArgs after the script has run, so it is rechecked with the
      // same rules as the input Files. GetResults calls ToList on it and therefore needs it
      // non-null.
      if( EventArgs != null )
      {
        if( EventArgs.FileInfoList == null )
          throw new Exception( "FileInfoList cannot be null" );

        if( EventArgs.FileInfoList.Any( fi => fi == null ) )
          throw new Exception( "FileInfoList cannot contain a null FileInfo object" );
      }

    }

    /// <summary>
    /// Collect results from the script and store them back in the ResultCollection
    /// </summary>
    /// <param name="results">ResultCollection passed in to contain results from script</param>
    public override void GetResults( IGetResultsCollection results )
    {
      base.GetResults( results );

      // Results are written only once EventArgs exists; unlike the pre-scan executor, they include
      // no scan setting updates or script execution status.
      if( EventArgs != null )
      {
        // ToList copies the file list into a new List before it is stored as a result.
        results.SetResult( ResultNames.IScanQueueProcessInputFileListEventScript.Files, EventArgs.FileInfoList.ToList() );
        results.SetResult( ResultNames.IScanQueueProcessInputFileListEventScript.IsKeywordPanelModified, EventArgs.Results.KeywordPanelUpdates.IsModified );
        results.SetResult( ResultNames.IScanQueueProcessInputFileListEventScript.DocumentTypeID, EventArgs.Results.KeywordPanelUpdates.DocumentType.SafeDocumentTypeID() );
        results.SetResult( ResultNames.IScanQueueProcessInputFileListEventScript.KeywordRecords, new KeywordPanelKeywordRecordSerializer().SerializeList(EventArgs.Results.KeywordPanelUpdates.KeywordRecords));

        // When the panel updates have no document type, both archival lists are reported as empty
        // ElementLists.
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

        results.SetResult( ResultNames.IScanQueueProcessInputFileListEventScript.KeywordTypesRequiredForArchival, requiredKeywordTypes );
        results.SetResult(ResultNames.IScanQueueProcessInputFileListEventScript.KeywordRecordTypes, requiredKeywordRecordTypes);
        results.SetResult( ResultNames.IScanQueueProcessInputFileListEventScript.DocumentDate, EventArgs.Results.KeywordPanelUpdates.DocumentDate.DateTimeToEpoch() );
        results.SetResult( ResultNames.IScanQueueProcessInputFileListEventScript.ReverseKeysetLookupName, EventArgs.Results.KeywordPanelUpdates.ReverseKeysetLookupName );
      }
    }
  }
}
