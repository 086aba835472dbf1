/*
 * Serves document, form and workflow history over service calls. Each service method reads its
 * inputs from SoaRequest, looks up a document or work item through the session, fetches log
 * entries and writes the result to SoaResponse. The element lists are built by static
 * ElementSerializer fields, which are created once and tagged with the service method and output
 * parameter they serve. The two workflow listing methods also return display column definitions
 * whose keys match the element names their serializers write. When the data source is not licensed
 * for workflow, those two methods return empty output, while the minimal variant calls a verify
 * method instead.
 */
using System;
using System.Linq;
using System.Threading;

using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Compatibility;
using Meldanix.Localization;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.History;
using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.Services;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The service methods below are private and carry ServiceMethod and ServiceParameter
    /// attributes rather than being called from within this class.
    /// </summary>
    [ServiceClass( typeof( CanvasProvider ), "Core\\History" )]
    class DocumentHistory : ServiceClassBase
    {
        #region Service Methods

        [ServiceMethod( "GetDocumentHistory" )]
        [ServiceParameter( "DocumentId", true )]
        [ServiceParameter( "history", true, ServiceParameterDirection.Out )]
        private void GetDocumentHistory()
        {
            // DocumentId is declared required and is converted with Convert.ToInt64, so a value of
            // "42" becomes 42.
            long lDocumentId = Convert.ToInt64( this.SoaRequest[ "DocumentId" ] );
            Document pDoc = Document.FromID( this.Session, lDocumentId );
            // A document that cannot be found ends in a NotSupportedException rather than an empty
            // history.
            if( pDoc != null )
            {
                TransactionLogHistorySearchDetail pSearchInfo = new TransactionLogHistorySearchDetail( pDoc );
                TransactionLogHistorySearch pSearch = new TransactionLogHistorySearch( this.Session );
                // The element list is built inside the using block, so the results are serialized
                // before they are disposed.
                using( TransactionLogHistoryResults pResults = pSearch.Execute( pSearchInfo ) )
                {
                    var pSerializedHistory = _hisEntrySerializer.CreateElementList( pResults );
                    this.SoaResponse.AddParameter( "history", pSerializedHistory );
                }
            }
            else
            {
                throw new NotSupportedException( "Unable to retrieve document info" );
            }
        }

        [ServiceMethod( "GetWorkflowHistory" )]
        [ServiceParameter( "DocumentId", false )]
        [ServiceParameter( "Id", false )]
        [ServiceParameter( "ContentType", false )]
        [ServiceParameter( "ClassId", false )]
        [ServiceParameter( "displaycolumns", true, ServiceParameterDirection.Out )]
        [ServiceParameter( "history", true, ServiceParameterDirection.Out )]
        private void GetWorkflowHistory()
        {
            // The session is checked before any service lookup or request parsing.
            EnsureValidSession();
            var workflowPermissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            // If the data source is unlicensed, both declared out parameters are still returned,
            // as an empty "WorkflowHistory" list and an empty column list, so callers always
            // receive both.
            if( !workflowPermissionService.IsDatabaseLicensedForWorkflow( Session.DataSourceName ) )
            {
                SoaResponse.AddParameter( "history", new ElementList( "WorkflowHistory" ) );
                SoaResponse.AddParameter( "displaycolumns", new DisplayColumnList() );
                return;
            }

            // ContentType is optional and defaults to Document when the request omits it.
            var contentType = WorkItemType.Document;
            if( SoaRequest.Parameters.Values.ContainsKey( "ContentType" ) )
            {
                contentType = GetRequestEnum<WorkItemType>( "ContentType" );
            }
            // DocumentId takes precedence, and Id is read only when DocumentId is missing or 0.
            // For example, with DocumentId absent and Id=15, itemId becomes 15. A missing ClassId
            // stays 0.
            var itemId = GetRequestProperty( "DocumentId", 0L );
            var classId = GetRequestProperty( "ClassId", 0L );
            if( itemId == 0 )
            {
                itemId = GetRequestProperty( "Id", 0L );
            }

            // Each column key must match an element name written by _logItemSerializer, such as
            // "entrydate", for the client to pair columns with values.
            var colLifeCycle = new DisplayColumn( "lifecycle", Strings.GetString( "STR_RC_LIFECYCLE" ), 200 );
            var colQueue = new DisplayColumn( "queue", Strings.GetString( "STR_RC_QUEUE" ), 200 );
            var colEntryUserName = new DisplayColumn( "entryusername", Strings.GetString( "STR_RC_ENTRYUSER" ), 100 );
            var colEntryDate = new DisplayColumn( "entrydate", Strings.GetString( "STR_RC_ENTRYDATE" ), 125 ) { IsDateTime = true };
            var colExitUserName = new DisplayColumn( "exitusername", Strings.GetString( "STR_RC_EXITUSER" ), 100 );
            var colExitDate = new DisplayColumn( "exitdate", Strings.GetString( "STR_RC_EXITDATE" ), 125 ) { IsDateTime = true };

            // The columns are listed in the order they are added here.
            var displayColumns = new DisplayColumnList
            {
                colLifeCycle,
                colQueue,
                colEntryUserName,
                colEntryDate,
                colExitUserName,
                colExitDate
            };

            // The columns are added before the work item lookup, so they appear in the response
            // even when no work item is found.
            SoaResponse.AddParameter( "displaycolumns", displayColumns );

            var workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
            // When no work item matches the type, id and class, workItem is null, which leads to
            // the empty-list branch below.
            var workItem = workItemMetaService.FindWorkItem( Session, contentType, itemId, classId );

            var workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();
            // The filter is constructed with defaults, and no criteria are set on it here.
            LogFilter filter = new LogFilter();

            ElementList pHistory = null;

            if( workItem != null )
            {
                // Cast<LogItem> is lazy and throws InvalidCastException during serialization if
                // any returned item is not a LogItem.
                var logs = workflowService.GetLogItemsForDocument( Session, workItem, filter ).Cast<LogItem>();

                pHistory = _logItemSerializer.CreateElementList( logs );
            }
            else
            {
                // The empty list uses the same "WorkflowHistory" name as the unlicensed case.
                pHistory = new ElementList( "WorkflowHistory" );
            }

            SoaResponse.AddParameter( "history", pHistory );
        }

        [ServiceMethod( "GetWorkflowTransactionHistory" )]
        [ServiceParameter( "DocumentId", false )]
        [ServiceParameter( "Id", false )]
        [ServiceParameter( "ContentType", false )]
        [ServiceParameter( "ClassId", false )]
        [ServiceParameter( "displaycolumns", true, ServiceParameterDirection.Out )]
        [ServiceParameter( "history", true, ServiceParameterDirection.Out )]
        private void GetWorkflowTransactionHistory()
        {
            // This method follows the same validation, licensing and id precedence as
            // GetWorkflowHistory, but it reads transaction log items and returns a different set
            // of columns.
            EnsureValidSession();

            var workflowPermissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            if( !workflowPermissionService.IsDatabaseLicensedForWorkflow( Session.DataSourceName ) )
            {
                // The empty list here is named "WorkflowTransactionHistory", matching the
                // not-found branch below.
                SoaResponse.AddParameter( "history", new ElementList( "WorkflowTransactionHistory" ) );
                SoaResponse.AddParameter( "displaycolumns", new DisplayColumnList() );
                return;
            }

            var contentType = WorkItemType.Document;
            if( SoaRequest.Parameters.Values.ContainsKey( "ContentType" ) )
            {
                contentType = GetRequestEnum<WorkItemType>( "ContentType" );
            }
            var itemId = GetRequestProperty( "DocumentId", 0L );
            var classId = GetRequestProperty( "ClassId", 0L );
            if( itemId == 0 )
            {
                itemId = GetRequestProperty( "Id", 0L );
            }

            // Both logdate and logtime come from the same LogDate value in
            // _transactionLogItemSerializer. Only the IsDate and IsTime flags tell the client
            // which part to show.
            var colLogDate = new DisplayColumn( "logdate", Strings.GetString( "STR_RC_LOGDATE" ), 80 ) { IsDate = true };
            var colLogTime = new DisplayColumn( "logtime", Strings.GetString( "STR_RC_LOGTIME" ), 80 ) { IsTime = true };
            var colLifeCycle = new DisplayColumn( "lifecycle", Strings.GetString( "STR_RC_LIFECYCLE" ), 200 );
            var colQueue = new DisplayColumn( "queue", Strings.GetString( "STR_RC_QUEUE" ), 200 );
            var colUserName = new DisplayColumn( "username", Strings.GetString( "STR_RC_USERNAMETBL" ), 100 );
            var colLogType = new DisplayColumn( "type", Strings.GetString( "STR_RC_TYPE" ), 60 );
            var colLogName = new DisplayColumn( "name", Strings.GetString( "STR_RC_NAME" ), 100 );
            var colLogMsg = new DisplayColumn( "message", Strings.GetString( "STR_RC_MESSAGE" ), 300 );

            var displayCols = new DisplayColumnList
            {
                colLogDate,
                colLogTime,
                colLifeCycle,
                colQueue,
                colUserName,
                colLogType,
                colLogName,
                colLogMsg
            };

            SoaResponse.AddParameter( "displaycolumns", displayCols );

            var workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
            var workItem = workItemMetaService.FindWorkItem( Session, contentType, itemId, classId );

            var workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();
            var filter = new LogFilter();
            ElementList pHistory = null;

            if( workItem != null )
            {
                // These are transaction log items, unlike the LogItem entries returned by
                // GetWorkflowHistory.
                var logs = workflowService.GetTransactionLogItemsForDocument( Session, workItem, filter );
                pHistory = _transactionLogItemSerializer.CreateElementList( logs.Cast<TransactionLogItem>() );
            }
            else
            {
                pHistory = new ElementList( "WorkflowTransactionHistory" );
            }

            SoaResponse.AddParameter( "history", pHistory );
        }

        [ServiceMethod( "GetMinimalWorkflowHistory" )]
        [ServiceParameter( "contentTypeID", true )]
        [ServiceParameter( "contentID", true )]
        [ServiceParameter( "contentClassID", true )]
        [ServiceParameter( "logs", true, ServiceParameterDirection.Out )]
        private void GetMinimalWorkflowHistory()
        {
            // This method returns a short form of the transaction log, written as "logs" and
            // without display columns.
            EnsureValidSession();
            var workflowPermissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            // A verify call is used here, unlike the other workflow methods, which check the
            // license and return empty lists.
            workflowPermissionService.VerifyDatabaseIsLicensedForWorkflow( Session.DataSourceName );

            // A missing contentID or contentClassID defaults to -1 here, whereas the other
            // workflow methods use 0.
            var itemId = GetRequestProperty( "contentID", -1L );

            var contentType = WorkItemType.Document;

            // contentTypeID is declared required but is still checked for presence, and Document
            // is kept when it is absent.
            if( SoaRequest.Parameters.Values.ContainsKey( "contentTypeID" ) )
            {
                contentType = GetRequestEnum<WorkItemType>( "contentTypeID" );
            }

            var classId = GetRequestProperty( "contentClassID", -1L );

            var workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
            var workItem = workItemMetaService.FindWorkItem( Session, contentType, itemId, classId );

            var workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();
            var filter = new LogFilter();

            var logs = workflowService.GetTransactionLogItemsForDocument( Session, workItem, filter );
            // Each item becomes only User, Time and Event elements, as defined by
            // _minimalTransactionLogItemSerializer.
            var pHistory = _minimalTransactionLogItemSerializer.CreateElementList( logs.Cast<TransactionLogItem>() );

            SoaResponse.AddParameter( "logs", pHistory );
        }

        [ServiceMethod( "GetDocumentFormHistory" )]
        [ServiceParameter( "DocumentId", true )]
        [ServiceParameter( "history", true, ServiceParameterDirection.Out )]
        private void GetDocumentFormHistory()
        {
            // This uses the same DocumentId parsing and missing-document exception as
            // GetDocumentHistory.
            long lDocumentId = Convert.ToInt64( this.SoaRequest[ "DocumentId" ] );
            Document pDoc = Document.FromID( this.Session, lDocumentId );
            if( pDoc != null )
            {
                // The document is only checked for existence. Form history is then queried by data
                // source name and the raw id, and it is returned without an ElementSerializer from
                // this class.
                var formHistory = Meldanix.Core.Forms.Data.FormFieldLogEntry.GetFormHistory( this.Session.DataSourceName, lDocumentId );
                this.SoaResponse.AddParameter( "history", formHistory );
            }
            else
            {
                throw new NotSupportedException( "Unable to retrieve document info" );
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns str1 unless it is null or empty, in which case it returns str2. For example,
        /// ("", "Approve") gives "Approve", and ("Done", "x") gives "Done".
        /// </summary>
        private static string coalesce( string str1, string str2 )
        {
            if( String.IsNullOrEmpty( str1 ) )
                return str2;
            else
                return str1;
        }

        /// <summary>
        /// LogDate is written twice, as "logdate" and "logtime". The "action" text is looked up
        /// from ActionStringConstant in the current thread's culture at the time of serialization,
        /// not when this field is built.
        /// </summary>
        [ServiceParameterSerializer( "GetDocumentHistory", "history" )]
        private static readonly ElementSerializer<TransactionLogHistoryEntry> _hisEntrySerializer =
            ElementSerializerFactory.BuildSerializer<TransactionLogHistoryEntry>()
                .AddProperty( nameof( TransactionLogHistoryEntry.LogDate ) ).RenameTo( "logdate" )
                .AddProperty( nameof( TransactionLogHistoryEntry.LogDate ) ).RenameTo( "logtime" )
                .AddProperty( nameof( TransactionLogHistoryEntry.DisplayName ) ).RenameTo( "username" )
                .AddProperty( nameof( TransactionLogHistoryEntry.Message ) ).RenameTo( "message" )
                .AddValue( "action", ( TransactionLogHistoryEntry t ) => Strings.GetString( t.ActionStringConstant, Thread.CurrentThread.CurrentCulture ) )
                .CreateSerializer();

        /// <summary>
        /// Entry and exit times are passed through BelviZaEmptyTime.ToEpochTime instead of being
        /// written as raw properties. The element names match the display columns set up in
        /// GetWorkflowHistory.
        /// </summary>
        [ServiceParameterSerializer( "GetWorkflowHistory", "history" )]
        private static readonly ElementSerializer<LogItem> _logItemSerializer =
            ElementSerializerFactory.BuildSerializer<LogItem>()
                .AddProperty( nameof( LogItem.LifeCycleName ) ).RenameTo( "lifecycle" )
                .AddProperty( nameof( LogItem.QueueName ) ).RenameTo( "queue" )
                .AddProperty( nameof( LogItem.EntryUserDisplayName ) ).RenameTo( "entryusername" )
                .AddValue( "entrydate", ( LogItem li ) => BelviZaEmptyTime.ToEpochTime( li.EntryTime ) )
                .AddProperty( nameof( LogItem.ExitUserDisplayName ) ).RenameTo( "exitusername" )
                .AddValue( "exitdate", ( LogItem li ) => BelviZaEmptyTime.ToEpochTime( li.ExitTime ) )
                .CreateSerializer();

        /// <summary>
        /// The logdate and logtime values are both produced from LogDate. The remaining names match
        /// the columns built in GetWorkflowTransactionHistory, including "type" and "name".
        /// </summary>
        [ServiceParameterSerializer( "GetWorkflowTransactionHistory", "history" )]
        private static readonly ElementSerializer<TransactionLogItem> _transactionLogItemSerializer =
            ElementSerializerFactory.BuildSerializer<TransactionLogItem>()
                .AddValue( "logdate", ( TransactionLogItem tl ) => BelviZaEmptyTime.ToEpochTime( tl.LogDate ) )
                .AddValue( "logtime", ( TransactionLogItem tl ) => BelviZaEmptyTime.ToEpochTime( tl.LogDate ) )
                .AddProperty( nameof( TransactionLogItem.LifeCycleName ) ).RenameTo( "lifecycle" )
                .AddProperty( nameof( TransactionLogItem.QueueName ) ).RenameTo( "queue" )
                .AddProperty( nameof( TransactionLogItem.DisplayName ) ).RenameTo( "username" )
                .AddProperty( nameof( TransactionLogItem.ObjectTypeName ) ).RenameTo( "type" )
                .AddProperty( nameof( TransactionLogItem.ObjectName ) ).RenameTo( "name" )
                .AddProperty( nameof( TransactionLogItem.Message ) ).RenameTo( "message" )
                .CreateSerializer();

        /// <summary>
        /// Event falls back through coalesce. An item with an empty Message and an ObjectName of
        /// "Approve" yields Event "Approve".
        /// </summary>
        [ServiceParameterSerializer( "GetMinimalWorkflowHistory", "logs" )]
        private static readonly ElementSerializer<TransactionLogItem> _minimalTransactionLogItemSerializer =
            ElementSerializerFactory.BuildSerializer<TransactionLogItem>()
                .AddProperty( nameof( TransactionLogItem.DisplayName ) ).RenameTo( "User" )
                .AddValue( "Time", ( TransactionLogItem tl ) => BelviZaEmptyTime.ToEpochTime( tl.LogDate ) )
                .AddValue( "Event", ( TransactionLogItem tl ) => coalesce( tl.Message, tl.ObjectName ) )
                .CreateSerializer();

        #endregion
    }
}
