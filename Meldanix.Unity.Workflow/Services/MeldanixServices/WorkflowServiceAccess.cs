/*
 * Sends Workflow service requests that add items to life cycles or remove them. It also reads the
 * life cycles, queues and API tasks tied to item types or items, or supported by Unity scripts.
 * The per-item calls all send the item ID, and add contentType and classID only when the content
 * type is not Document. The script lookups go through the base GetList and GetPartialList with the
 * matching deserializer. The other lookups read the reply's 'list' entry themselves, and the calls
 * that change state ignore the reply.
 */
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices
{
	internal class WorkflowServiceAccess : ServiceAccessBase, IWorkflowServiceAccess
	{
		internal WorkflowServiceAccess( Application Application, UnityServiceClient serviceClient )
			: base( Application, serviceClient )
		{
		}

		#region IWorkflowServiceAccess Members
		/// <summary>
		/// Adds one item to a given life cycle. lifeCycle must not be null because its ID is read,
		/// but a null queue simply leaves queueID out.
		/// </summary>
		void IWorkflowServiceAccess.AddDocumentToLifeCycle( WFContentType contentType, long contentID, long classID, LifeCycle lifeCycle, Queue queue )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\AddDocumentToLifeCycle" );
			request.AddParameter( "documentID", contentID );
			if ( contentType != WFContentType.Document )
			{
				request.AddParameter( "contentType", ( long )contentType );
				request.AddParameter( "classID", classID );
			}
			request.AddParameter( "lifeCycleID", lifeCycle.ID );
			if ( queue != null )
				request.AddParameter( "queueID", queue.ID );

			ServiceClient.Execute( request );
		}

		/// <summary>
		/// Sends no life cycle ID at all, only the item fields.
		/// </summary>
		void IWorkflowServiceAccess.AddDocumentToLifeCycles( WFContentType contentType, long contentID, long classID )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\AddDocumentToLifeCycles" );
			request.AddParameter( "documentID", contentID );
			if ( contentType != WFContentType.Document )
			{
				request.AddParameter( "contentType", ( long )contentType );
				request.AddParameter( "classID", classID );
			}
			ServiceClient.Execute( request );
		}

		/// <summary>
		/// Only contentType is added for non-document types. No classID is sent, because the lookup
		/// is keyed by documentTypeID.
		/// </summary>
		LifeCycleList IWorkflowServiceAccess.GetLifeCyclesForDocumentType( WFContentType contentType, long documentTypeID )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\GetLifeCyclesForDocumentType" );
			request.AddParameter( "documentTypeID", documentTypeID );
			if ( contentType != WFContentType.Document )
			{
				request.AddParameter( "contentType", ( long )contentType );
			}

			var lifeCycleList = ServiceClient.Execute( request ).Parameters.AccessList( "list" ) as ElementList;
			LifeCycleDeserializer formatter = new LifeCycleDeserializer( this.Application );
			return formatter.DeserializeList( lifeCycleList );
		}

		LifeCycleList IWorkflowServiceAccess.GetLifeCyclesSupportedByUnityScript()
		{
			return GetList<LifeCycle, LifeCycleList>(
				"Workflow\\GetLifeCyclesSupportedByUnityScript",
				new LifeCycleDeserializer( this.Application ) );
		}

		/// <summary>
		/// ids and names are handed unchanged to GetPartialList together with the ByIdsOrNames
		/// service path.
		/// </summary>
		LifeCycleList IWorkflowServiceAccess.GetLifeCycleSupportedByUnityScriptByIdsOrNames( ICollection<long> ids, ICollection<string> names )
		{
			return GetPartialList<LifeCycle, LifeCycleList>(
				"Workflow\\GetLifeCyclesSupportedByUnityScriptByIdsOrNames",
				ids,
				names,
				new LifeCycleDeserializer( this.Application ) );
		}

		/// <summary>
		/// Lists the queues for one item and converts the 'list' reply with QueueDeserializer.
		/// </summary>
		QueueList IWorkflowServiceAccess.GetQueuesForDocument( WFContentType contentType, long contentID, long classID )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\GetQueuesForDocument" );
			request.AddParameter( "documentID", contentID );
			if ( contentType != WFContentType.Document )
			{
				request.AddParameter( "contentType", ( long )contentType );
				request.AddParameter( "classID", classID );
			}

			var queuesForDocumentList = ServiceClient.Execute( request ).Parameters.AccessList( "list" ) as ElementList;
			QueueDeserializer formatter = new QueueDeserializer( this.Application );
			return formatter.DeserializeList( queuesForDocumentList );
		}

        /// <summary>
        /// Builds the same GetLifeCyclesForDocumentType request as GetLifeCyclesForDocumentType,
        /// sending itemTypeID as documentTypeID, and returns a LifeCycleList.
        /// </summary>
        LifeCycleList IWorkflowServiceAccess.GetQueuesInternal(WFContentType contentType, long itemTypeID)
        {
            var request = ServiceClient.CreateRequest("Workflow\\GetLifeCyclesForDocumentType");
            request.AddParameter("documentTypeID", itemTypeID);
            if (contentType != WFContentType.Document)
            {
                request.AddParameter("contentType", (long)contentType);
            }

            var lifeCycleList = ServiceClient.Execute(request).Parameters.AccessList("list") as ElementList;
            LifeCycleDeserializer formatter = new LifeCycleDeserializer(this.Application);
            return formatter.DeserializeList(lifeCycleList);
        }

        /// <summary>
        /// Queue counterpart of the script life cycle lookup, converted with QueueDeserializer.
        /// </summary>
        QueueList IWorkflowServiceAccess.GetQueuesSupportedByUnityScript()
		{
			return GetList<Queue, QueueList>(
				"Workflow\\GetQueuesSupportedByUnityScript",
				new QueueDeserializer( this.Application ) );
		}

		QueueList IWorkflowServiceAccess.GetQueuesSupportedByUnityScriptByIdsOrNames( ICollection<long> ids, ICollection<string> names )
		{
			return GetPartialList<Queue, QueueList>(
				"Workflow\\GetQueuesSupportedByUnityScriptByIdsOrNames",
				ids,
				names,
				new QueueDeserializer( this.Application ) );
		}

		/// <summary>
		/// API task counterpart, converted with ApiTaskDeserializer, so each task holds only its ID
		/// and Name.
		/// </summary>
		ApiTaskList IWorkflowServiceAccess.GetApiTasksSupportedByUnityScript()
		{
			return GetList<ApiTask, ApiTaskList>(
				"Workflow\\GetApiTasksSupportedByUnityScript",
				new ApiTaskDeserializer( this.Application ) );
		}

		ApiTaskList IWorkflowServiceAccess.GetApiTasksSupportedByUnityScriptByIdsOrNames( ICollection<long> ids, ICollection<string> names )
		{
			return GetPartialList<ApiTask, ApiTaskList>(
				"Workflow\\GetApiTasksSupportedByUnityScriptByIdsOrNames",
				ids,
				names,
				new ApiTaskDeserializer( this.Application ) );
		}

		/// <summary>
		/// Sends the item as itemID, not documentID as the add calls do. lifeCycle must not be
		/// null, and removeAllUserAssignments is sent as removeAssignments.
		/// </summary>
		void IWorkflowServiceAccess.RemoveWorkItemFromLifeCycle( WFContentType contentType, long contentID, long classID, LifeCycle lifeCycle, bool removeAllUserAssignments )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\RemoveWorkItemFromLifeCycle" );
			request.AddParameter( "itemID", contentID );
			if ( contentType != WFContentType.Document )
			{
				request.AddParameter( "contentType", ( long )contentType );
				request.AddParameter( "classID", classID );
			}
			request.AddParameter( "lifeCycleID", lifeCycle.ID );
			request.AddParameter( "removeAssignments", removeAllUserAssignments );
			ServiceClient.Execute( request );
		}

		/// <summary>
		/// Works like RemoveWorkItemFromLifeCycle but sends no lifeCycleID and uses the
		/// RemoveWorkItemFromWorkflow path.
		/// </summary>
		void IWorkflowServiceAccess.RemoveWorkItemFromWorkflow( WFContentType contentType, long contentID, long classID, bool removeAllUserAssignments )
		{
			var request = ServiceClient.CreateRequest( "Workflow\\RemoveWorkItemFromWorkflow" );
			request.AddParameter( "itemID", contentID );
			if ( contentType != WFContentType.Document )
			{
				request.AddParameter( "contentType", ( long )contentType );
				request.AddParameter( "classID", classID );
			}
			request.AddParameter( "removeAssignments", removeAllUserAssignments );
			ServiceClient.Execute( request );
		}
		#endregion
	}
}
