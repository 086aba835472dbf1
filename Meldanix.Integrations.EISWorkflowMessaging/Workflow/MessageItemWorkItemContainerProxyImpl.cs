/*
 * Stands in for a workflow message item container when a caller needs only its id, name and
 * current item type. The constructor copies those three values into auto-properties and touches no
 * database. Members that would load, move between or answer message items throw
 * NotImplementedException, and StoreContainer throws InvalidOperationException. Callers therefore
 * need the full container implementation for any of those operations.
 */
using System;
using Meldanix.Core;
using Meldanix.Integrations.EISWorkflowMessaging.BusinessObjects;
using Meldanix.Workflow;


namespace Meldanix.Integrations.EISWorkflowMessaging.Workflow
{
	/// <remarks>
	///  Implementation Proxy for a container (lazy loader pattern)
	///  Use this implementation instance when container requires simple access to the identifiers needed for integration method calls
	///  No additional calls to retrieve actual container may me required.
	/// </remarks>
	public class MessageItemWorkItemContainerProxyImpl : IMessageItemWorkItemContainer
	{
		#region constructor

		/// <summary>
		/// The values are copied as given and not checked; for example, (42, "Default", 7) gives ID
		/// 42, Name "Default" and ItemTypeID 7.
		/// </summary>
		public MessageItemWorkItemContainerProxyImpl( long containerID, string containerName, long containerItemTypeID )
		{
			// copy information into the interface
			ID = containerID;
			Name = containerName;
			ItemTypeID = containerItemTypeID;
		}

		#endregion

		#region interface implementation

		public long ID { get; set; }

		public long ItemTypeID { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Reading this property throws, so code that asks a proxy for its current message item
		/// fails at once.
		/// </summary>
		public EISMessageItem CurrentMessageItem
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// DeferStore is a plain flag here; StoreContainer throws whatever it holds.
		/// </summary>
		public bool DeferStore { get; set; }

		public void AddWorkItemMsgItem( Session session, EISMessageItem msgItem, string contentName, WorkItemType contentType, ContainerItemSource containerItemSource )
		{
			throw new NotImplementedException();
		}

		public bool SetMessageItemByID( Session session, long id )
		{
			throw new NotImplementedException();
		}

		public bool TrySetItemByName( Session session, string name )
		{
			throw new NotImplementedException();
		}

		public void SetFirstItem( Session session )
		{
			throw new NotImplementedException();
		}

		public void SetLastItem( Session session )
		{
			throw new NotImplementedException();
		}

		public void SetPOPItem( Session session )
		{
			throw new NotImplementedException();
		}

		public long SetResponse( Session session, string message )
		{
			throw new NotImplementedException();
		}

		public long SetResponse( Session session, System.IO.Stream message )
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// This throws InvalidOperationException rather than NotImplementedException, which lets
		/// callers tell a proxy's refusal to store apart from the unimplemented members.
		/// </summary>
		public void StoreContainer( Session session )
		{
			throw new InvalidOperationException( "The proxy container cannot be stored." );
		}

		#endregion

		public EISMessageItem GetMessageItemByName( Session session, string containerItemName )
		{
			throw new NotImplementedException();
		}

		public EISWorkflowContainerItemList GetWFContainerItemsList()
		{
			throw new NotImplementedException();
		}
	}
}
