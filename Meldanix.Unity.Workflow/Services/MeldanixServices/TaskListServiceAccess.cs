/*
 * Runs one task list on one item in a queue through Workflow\\TaskList\\Execute. The item is sent
 * as an element list with a single entry, and the reply is ignored.
 */
using Meldanix.Types;
using Meldanix.Unity.Services;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices
{
	internal class TaskListServiceAccess : ServiceAccessBase, ITaskListServiceAccess
	{
		internal TaskListServiceAccess( Application Application, UnityServiceClient serviceClient )
			: base( Application, serviceClient )
		{
		}

		#region ITaskListServiceAccess Members
		void ITaskListServiceAccess.Execute( long queueID, long taskListID, long contentID, WFContentType contentType, long classID )
		{
			var documentList = new ElementList( "DocumentID" );
			var documentID = new Element();
			documentID[ "ID" ] = contentID;
			// Plain documents send only ID, while other content types also carry their numeric
			// contentType and classID. For example, document 55 sends just ID=55.
			if ( contentType != WFContentType.Document )
			{
				documentID[ "contentType" ] = ( long )contentType;
				documentID[ "classID" ] = classID;
			}
			documentList.Add( documentID );

			var request = ServiceClient.CreateRequest( "Workflow\\TaskList\\Execute" );
			request.AddParameter( "queueID", queueID );
			request.AddParameter( "taskListID", taskListID );
			request.AddParameter( "documentIDList", documentList );

			ServiceClient.Execute( request );
		}
		#endregion
	}
}
