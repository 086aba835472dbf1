/*
 * Sends queue requests along the Workflow\\Queue service paths through the shared ServiceClient
 * and turns the replies into Unity lists. Each query builds a Request, adds its parameters and
 * calls Execute. It then reads the 'list' or 'results' element list from the reply and passes it
 * to a deserializer. The document, folder and object queries share CreateGetWorkitemsRequest, so
 * they hit the same service path and differ only in the retrieval flags they add and the
 * deserializer they use. Filters are not deserialized: their IDs are looked up in
 * Application.Core.CustomQueries.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.WorkView;
using Meldanix.Unity.Services;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Public.Generic;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices
{
	/// <summary>
	/// The interface is implemented explicitly, so these methods can only be called through an
	/// IQueueServiceAccess reference.
	/// </summary>
	internal class QueueServiceAccess : ServiceAccessBase, IQueueServiceAccess
	{
		internal QueueServiceAccess( Application Application, UnityServiceClient serviceClient )
			: base( Application, serviceClient )
		{
		}

		/// <summary>
		/// Asks for the ad hoc user tasks of one queue and converts the 'list' reply with
		/// TaskListDeserializer. The as cast yields null if that entry is not an ElementList.
		/// </summary>
		TaskListList IQueueServiceAccess.GetAdHocUserTasks( long queueID )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\Queue\\GetAdHocUserTasks" );
			request.AddParameter( "queueID", queueID );

			var taskList = ServiceClient.Execute( request ).Parameters.AccessList( "list" ) as ElementList;
			TaskListDeserializer formatter = new TaskListDeserializer( this.Application );
			return formatter.DeserializeList( taskList );
		}

		/// <summary>
		/// Starts from the shared work item request, then adds three booleans taken from
		/// retrievalOptions. For example, LoadKeywords | LoadNotes sends retrieveKeywords=true,
		/// retrieveRevisions=false and retrieveNotes=true.
		/// </summary>
		DocumentList IQueueServiceAccess.GetDocumentList( long queueID, QueueQueryOptions queueQueryOptions, long maxDocuments, DocumentRetrievalOptions retrievalOptions )
		{
			var request = CreateGetWorkitemsRequest( queueID, queueQueryOptions, maxDocuments );
			request.AddParameter( "retrieveKeywords", Utility.IsFlagSet( retrievalOptions, DocumentRetrievalOptions.LoadKeywords ) );
			request.AddParameter( "retrieveRevisions", Utility.IsFlagSet( retrievalOptions, DocumentRetrievalOptions.LoadRevisionsAndVersions ) );
			request.AddParameter( "retrieveNotes", Utility.IsFlagSet( retrievalOptions, DocumentRetrievalOptions.LoadNotes ) );

			var documentList = ServiceClient.Execute( request ).Parameters.AccessList( "results" ) as ElementList;
			// The fully qualified name fixes which DocumentDeserializer is used, because the
			// WorkView formatter namespace is imported too.
			Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer formatter = new Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer( this.Application );
			return formatter.DeserializeList( documentList );
		}

		/// <summary>
		/// Only the ID of each filter entry in the reply is used. Each ID is resolved through
		/// Application.Core.CustomQueries.Find, and the CustomQuery objects found there are
		/// returned.
		/// </summary>
		CustomQueryList IQueueServiceAccess.GetFilters( long queueID )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\Queue\\GetFilters" );
			request.AddParameter( "queueID", queueID );

			var filterList = ServiceClient.Execute( request ).Parameters.AccessList( "list" ) as ElementList;
            var customQueries = new CustomQueryList();
            CustomQuery filter = null;

            foreach (var element in filterList)
            {
                long id;

                // Entries are skipped without error when the ID does not parse as a long or Find
                // returns null, so the result can be shorter than the reply. For example, the IDs
                // "12", "abc" and an unknown 40 give a list holding at most query 12.
                if (long.TryParse(element["ID"].ToString(), out id))
                {
                    filter = Application.Core.CustomQueries.Find(id);

                    if (filter != null)
                        customQueries.Add(filter);
                }
            }

            return customQueries;
		}

		/// <summary>
		/// Uses the same request as GetDocumentList but sends only the keywords flag.
		/// FolderDeserializer reads the 'results' list as folders.
		/// </summary>
		FolderList IQueueServiceAccess.GetFolderList( long queueID, QueueQueryOptions queueQueryOptions, long maxFolders, FolderRetrievalOptions retrievalOptions )
		{
			var request = CreateGetWorkitemsRequest( queueID, queueQueryOptions, maxFolders );

			request.AddParameter( "retrieveKeywords", Utility.IsFlagSet( retrievalOptions, FolderRetrievalOptions.LoadKeywords ) );
			var documentList = ServiceClient.Execute( request ).Parameters.AccessList( "results" ) as ElementList;
			FolderDeserializer formatter = new FolderDeserializer( this.Application );
			return formatter.DeserializeList( documentList );
		}

		/// <summary>
		/// Object queries add no retrieval flags to the shared request. The 'results' list is
		/// converted by ObjectDeserializer.
		/// </summary>
		ObjectList IQueueServiceAccess.GetObjectList( long queueID, QueueQueryOptions queueQueryOptions, long maxObjects, WorkViewObjectRetrievalOptions retrievalOptions )
		{
			var request = CreateGetWorkitemsRequest( queueID, queueQueryOptions, maxObjects );

			var objectInQueueList = ServiceClient.Execute( request ).Parameters.AccessList( "results" ) as ElementList;
            var formatter = new ObjectDeserializer( this.Application );
			return formatter.DeserializeList( objectInQueueList );
		}

		/// <summary>
		/// Fetches the portfolio relations of one queue and converts the 'list' reply with
		/// PortfolioRelationDeserializer.
		/// </summary>
		PortfolioRelationList IQueueServiceAccess.GetPortfolioRelations( long queueID )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\Queue\\GetPortfolioRelations" );
			request.AddParameter( "queueID", queueID );

			var relationList = ServiceClient.Execute( request ).Parameters.AccessList( "list" ) as ElementList;
			PortfolioRelationDeserializer formatter = new PortfolioRelationDeserializer( this.Application );
			return formatter.DeserializeList( relationList );
		}

		/// <summary>
		/// Counts items through Workflow\\Queue\\GetDocumentCount. It uses the same list type and
		/// filter parameters as the work item request, but without maxDocuments or ignoreAutoFeed.
		/// Convert.ToInt64 accepts the 'count' value as any IConvertible, such as a number or a
		/// numeric string.
		/// </summary>
		Int64 IQueueServiceAccess.GetQueueCount( long queueID, QueueQueryOptions queueQueryOptions )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\Queue\\GetDocumentCount" );
			request.AddParameter( "queueID", queueID );
			AddQueueQueryOptionsParametersToRequest( request, queueQueryOptions );

			// Mirrors the filter step of CreateGetWorkitemsRequest, so a count and a list built
			// from the same options send the same documentQuery.
			if ( queueQueryOptions.Filter != null )
			{
				var element = new DocumentQuerySerializer().Serialize( queueQueryOptions.Filter );
				request.AddParameter( "documentQuery", element );
			}

			return Convert.ToInt64( ServiceClient.Execute( request ).Parameters.Values[ "count" ] );
		}

		/// <summary>
		/// Returns documents related to one document in a queue. Unlike the work item queries, it
		/// sends the cap as maxDocs instead of maxDocuments and sends no list type or filter.
		/// </summary>
		DocumentList IQueueServiceAccess.GetRelatedDocumentList( long queueID, long documentID, long maxDocuments, DocumentRetrievalOptions options )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\Queue\\GetRelatedDocumentList" );
			request.AddParameter( "queueID", queueID );
			request.AddParameter( "documentID", documentID );
			request.AddParameter( "retrieveKeywords", Utility.IsFlagSet( options, DocumentRetrievalOptions.LoadKeywords ) );
			request.AddParameter( "retrieveRevisions", Utility.IsFlagSet( options, DocumentRetrievalOptions.LoadRevisionsAndVersions ) );
			request.AddParameter( "retrieveNotes", Utility.IsFlagSet( options, DocumentRetrievalOptions.LoadNotes ) );
			request.AddParameter( "maxDocs", maxDocuments );

			var documentList = ServiceClient.Execute( request ).Parameters.AccessList( "results" ) as ElementList;
			Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer formatter = new Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer( this.Application );
			return formatter.DeserializeList( documentList );
		}

		/// <summary>
		/// Document overload: it adds the three document retrieval flags to the shared related work
		/// items request and converts 'results' with DocumentDeserializer. The object overload
		/// below sends the request without these flags.
		/// </summary>
		DocumentList IQueueServiceAccess.GetRelatedWorkItems( long queueID,
			long prID,
			WFContentType contentType,
			long workitemID,
			long classID,
			long maxItems,
			DocumentRetrievalOptions retrievalOptions )
		{
			var request = CreateGetRelatedWorkItemsRequest( queueID, prID, contentType, workitemID, classID, maxItems );

			request.AddParameter( "retrieveKeywords", Utility.IsFlagSet( retrievalOptions, DocumentRetrievalOptions.LoadKeywords ) );
			request.AddParameter( "retrieveRevisions", Utility.IsFlagSet( retrievalOptions, DocumentRetrievalOptions.LoadRevisionsAndVersions ) );
			request.AddParameter( "retrieveNotes", Utility.IsFlagSet( retrievalOptions, DocumentRetrievalOptions.LoadNotes ) );

			var documentList = ServiceClient.Execute( request ).Parameters.AccessList( "results" ) as ElementList;
			Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer formatter = new Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer( this.Application );
			return formatter.DeserializeList( documentList );
		}

		ObjectList IQueueServiceAccess.GetRelatedWorkItems( long queueID,
			long prID,
			WFContentType contentType,
			long workitemID,
			long classID,
			long maxItems )
		{
			Request request = CreateGetRelatedWorkItemsRequest( queueID, prID, contentType, workitemID, classID, maxItems );

			var objectList = ServiceClient.Execute( request ).Parameters.AccessList( "results" ) as ElementList;
            var formatter = new ObjectDeserializer( this.Application );
			return formatter.DeserializeList( objectList );
		}

		/// <summary>
		/// Moves one item from queueID to destinationQueueID through
		/// Workflow\\Queue\\TransitionDocument, and the reply is ignored. Here contentType and
		/// classID are sent even for plain documents, and contentID is sent as documentID.
		/// </summary>
		void IQueueServiceAccess.TransitionInternal( long queueID, long destinationQueueID, WFContentType contentType, long contentID, long classID )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\Queue\\TransitionDocument" );
			request.AddParameter( "queueID", queueID );
			request.AddParameter( "destinationQueueID", destinationQueueID );
			request.AddParameter( "contentType", ( long )contentType );
			request.AddParameter( "documentID", contentID );
			request.AddParameter( "classID", classID );
			ServiceClient.Execute( request );
		}

		#region Private Helper Methods
		/// <summary>
		/// Maps each document and work item pair of list types onto one service flag. For example,
		/// UnassignedWorkItems sends unassignedDocuments=true. The user list types also send
		/// User.ID, so User must not be null for them. Any other list type adds nothing.
		/// </summary>
		private void AddQueueQueryOptionsParametersToRequest( Request request, QueueQueryOptions queueQueryOptions )
		{
			switch ( queueQueryOptions.ListType )
			{
				case QueueQueryListType.AllDocuments:
				case QueueQueryListType.AllWorkItems:
					request.AddParameter( "allDocuments", true );
					break;
				case QueueQueryListType.UnassignedDocuments:
				case QueueQueryListType.UnassignedWorkItems:
					request.AddParameter( "unassignedDocuments", true );
					break;
				case QueueQueryListType.UserDocuments:
				case QueueQueryListType.UserWorkItems:
					request.AddParameter( "userDocuments", true );
					request.AddParameter( "userID", queueQueryOptions.User.ID );
					break;
			}
		}

		/// <summary>
		/// Shared by both GetRelatedWorkItems overloads. contentType goes as a long and maxItems as
		/// maxDocuments. Retrieval flags are left for the callers to add.
		/// </summary>
		private Request CreateGetRelatedWorkItemsRequest( long queueID, long prID, WFContentType contentType, long workitemID, long classID, long maxItems )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\Queue\\GetRelatedWorkitems" );
			request.AddParameter( "queueID", queueID );
			request.AddParameter( "prID", prID );
			request.AddParameter( "contentType", ( long )contentType );
			request.AddParameter( "workitemID", workitemID );
			request.AddParameter( "classID", classID );
			request.AddParameter( "maxDocuments", maxItems );
			return request;
		}

		/// <summary>
		/// Shared by the document, folder and object list queries: it sends the queue,
		/// ignoreAutoFeed, the item cap, the list type flag and an optional filter. Callers add
		/// more parameters to the returned request before they execute it.
		/// </summary>
		private Request CreateGetWorkitemsRequest( long queueID, QueueQueryOptions queueQueryOptions, long maxItems )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\Queue\\GetDocumentList" );
			request.AddParameter( "queueID", queueID );
			request.AddParameter( "ignoreAutoFeed", queueQueryOptions.IgnoreAutoFeed );
			request.AddParameter( "maxDocuments", maxItems );
			AddQueueQueryOptionsParametersToRequest( request, queueQueryOptions );

			if ( queueQueryOptions.Filter != null )
			{
				var element = new DocumentQuerySerializer().Serialize( queueQueryOptions.Filter );
				request.AddParameter( "documentQuery", element );
			}
			return request;
		}
		#endregion
	}
}
