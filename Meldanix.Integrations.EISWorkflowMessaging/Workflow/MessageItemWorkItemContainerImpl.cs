using System;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.EISWorkflowMessaging.BusinessObjects;
using FenteLor;
using Meldanix.Workflow;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Integrations.EISWorkflowMessaging.Workflow
{
	/// <remarks>
	///  Implementation for workflow.
	///  Use this implementation instance if message item container originates from the workflow.
	///  Workflow container may container any number of mesage items.
	///  Workflow container can be accessed and manipulated, it can also be saved into the database if necessary.
	/// </remarks>
	public class MessageItemWorkItemContainerImpl : IMessageItemWorkItemContainer
	{
		/// <summary>
		///  Instantiate wrapr around existing container
		///  Retrieve message item from the database
		/// </summary>
		/// <param name="session"></param>
		/// <param name="containerID"></param>
		public MessageItemWorkItemContainerImpl( 
				Session session, 
				long containerID )
		{
			// Loads the container, its items and the current message item from the database; each
			// lookup must return a value or the guard throws, so a missing container or item fails
			// here instead of later.
			EISMessageItemDataAccess dataAccess = new EISMessageItemDataAccess( session );

			_wfContainer = dataAccess.GetWorkflowContainer( containerID );
			Guard.VerifyArgumentNotNull( _wfContainer, "Workflow EIS Container" );
			
			_wfContainerItems = dataAccess.GetWorkflowContainerItems( containerID );
			Guard.VerifyArgumentNotNull( _wfContainerItems, "Workflow EIS ContainerItems" );

			// at this point workflow containerItem id is null, need to assign corresponding one
			_wfContainer.CurrentItem = _wfContainerItems.Find( _wfContainer.WFContainerItemID );
			Guard.VerifyArgumentNotNull( _wfContainer.CurrentItem, "Workflow EIS Container Current Item" );

			// current workflow container item will give us the pointer to the actual message item
			SetMessageItem( session, _wfContainer.CurrentItem.ContentNum );

			// set workflow container value based on the type
			SetContainerValue( );
		}

		/// <summary>
		///	 Create wrapper around complete non persistant msgitem 
		/// </summary>
		/// <param name="session"></param>
		/// <param name="msgItem"></param>
		/// <param name="containerItemSource"></param>
		public MessageItemWorkItemContainerImpl( 
				Session session, 
				EISMessageItem msgItem,
				ContainerItemSource containerItemSource )
		{
			// Builds a new container with a freshly generated key; nothing is written to the
			// database until StoreContainer runs.
			_wfContainer = new EISWorkflowContainer();
			_wfContainer.SetID( KeyGenerator.GenerateLegacyKey( session.DataSourceName, LegacyKeys.EISWFMessageContainer ) );

			_wfContainerItems = new EISWorkflowContainerItemList();
			EISWorkflowContainerItem cItem = new EISWorkflowContainerItem();
			cItem.ContentNum = msgItem.ID;
			cItem.ContentType = EISWorkflowContainerItemType.MessageItem;
			// Names the first item "Default" so SetFirstItem, SetResponse and GetMessageItemByName
			// can find it later by that name.
			cItem.ContentName = STR_DEFAULT;
			cItem.ContainerItemSource = containerItemSource;
			// this is set when workflow is saved to have the right reference
			_wfContainer.CurrentItem = cItem;

			// record workflow container item and message item references
			_wfContainerItems.Add( cItem );

			// keep message item detached from the database
			_msgItem = msgItem;

			// set workflow container value based on the type
			SetContainerValue( );
		}

		/// <summary>
		/// Add message item to the to workflow EIS container item list
		/// </summary>
		public void AddWorkItemMsgItem( Session session, EISMessageItem msgItem, string contentName, WorkItemType contentType, ContainerItemSource containerItemSource )
		{
			// Content names stay unique: an existing item with the same name (compared without
			// case) is renamed "NotUsed" and the new item takes the name. Adding "Reply" twice
			// leaves one "NotUsed" and one "Reply".
			EISWorkflowContainerItem cItem = new EISWorkflowContainerItem();
			cItem.ContentNum = msgItem.ID;
			cItem.ContentName = contentName;
			cItem.ContentType = contentType;
			cItem.ContainerItemSource = containerItemSource;

			// When the item list is null the call does nothing and does not throw.
			if( _wfContainerItems != null )
			{
				// find if any workitem container items exist
				EISWorkflowContainerItem foundItem = ContainerItemList.Find( delegate( EISWorkflowContainerItem contItem )
				{
					return String.Equals( contItem.ContentName, contentName, StringComparison.InvariantCultureIgnoreCase );
				}
				);
				if( foundItem != null )
				{
					foundItem.ContentName = STR_NOTUSED;
				}
				// add new item to the list
				_wfContainerItems.Add( cItem );
			}
		}

		/// <summary>
		/// Must run after _msgItem is set; it reads the current message item's title and type, so a
		/// null item throws here.
		/// </summary>
		private void SetContainerValue( )
		{
			// set WF Container eisname value
			Container.WFContName = this.CurrentMessageItem.Title;
			// set WF eiscontenttype value
			Container.WFContainerCurrentItemTypeID = this.CurrentMessageItem.MessageItemTypeId;
		}

		/// <summary>
		/// Loads the message item only for MessageItem content; for any other type it returns false
		/// and leaves the previous message item in place.
		/// </summary>
		private bool SetMessageItem( Session session, long msgItemID )
		{
			if( _wfContainer.CurrentItem.ContentType == EISWorkflowContainerItemType.MessageItem )
			{
				_msgItem = EISMessageItem.FromID( session, msgItemID );
				Guard.VerifyArgumentNotNull( _msgItem, "EISMessageItem" );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Get Message Item by workflow container item name
		/// </summary>
		/// <remarks>
		/// Iterates through all container items within container and retrieves related message item
		/// </remarks>
		public EISMessageItem GetMessageItemByName( Session session, string containerItemName )
		{
			// Returns null when no item has that name; a found item is always loaded fresh from
			// the database and never taken from the current item.
			EISMessageItem foundMsgItem = null;
			EISWorkflowContainerItem foundItem = ContainerItemList.Find( delegate( EISWorkflowContainerItem contItem )
				{
					return String.Equals( contItem.ContentName, containerItemName, StringComparison.InvariantCultureIgnoreCase );
				}
			);
			if( foundItem != null )
			{
				foundMsgItem = EISMessageItem.FromID( session, foundItem.ContentNum );
			}
			return foundMsgItem;
		}

		public EISWorkflowContainerItemList GetWFContainerItemsList( )
		{
			return _wfContainerItems;
		}

		#region interface implementation

		public long ID
		{
			get
			{
				return  Container.ID;
			}
		}

		public string Name
		{
			get
			{
				return Container.Name;
			}
		}

		public long ItemTypeID
		{
			get
			{
				return Container.WFContainerCurrentItemTypeID;
			}
		}

		public bool DeferStore
		{
			get
			{
				return _deferStoreToDB;
			}
			set
			{
				_deferStoreToDB = value;
			}
		}

		#endregion

		public EISMessageItem CurrentMessageItem
		{
			get
			{
				return _msgItem;
			}
		}

		public EISWorkflowContainer Container
		{
			get
			{
				return _wfContainer;
			}
		}

		#region private 

		/// <summary>
		/// Returns current container item based on the item pointer on the container
		/// </summary>
		/// <value>The current container item.</value>
		private EISWorkflowContainerItem CurrentContainerItem
		{
			get
			{
				return Container.CurrentItem;
			}
		}

		private EISWorkflowContainerItemList ContainerItemList
		{
			get
			{
				return _wfContainerItems;
			}
		}

		#endregion

		#region IWorkItemContainer implementation 

		/// <summary>
		///  Look for container item within the container item list and
		///  grabs associated message item
		/// </summary>
		/// <param name="msgID"></param>
		public bool SetMessageItemByID( Session session, long msgID )
		{
			// update current pointer on the container
			EISWorkflowContainerItem containerItem = ContainerItemList.Find( delegate( EISWorkflowContainerItem contItem )
				{
					return contItem.ContentNum == msgID;
				}
			);

			if( containerItem != null )
			{
				Container.CurrentItem = containerItem;
				// set container and current message item
				SetMessageItem( session, CurrentContainerItem.ContentNum );
				// set container value based on the changes
				SetContainerValue( );

				return true;
			}
			return false;
		}

		/// <summary>
		///  Look for container item within the container item list and
		///  grabs associated message item and sets the pointer on it
		/// </summary>
		/// <param name="containerItemName"></param>
		public bool TrySetItemByName( Session session, string containerItemName )
		{
			// update current pointer on the container
			EISWorkflowContainerItem containerItem = ContainerItemList.Find( delegate( EISWorkflowContainerItem contItem )
				{
					return String.Equals( contItem.ContentName, containerItemName, StringComparison.InvariantCultureIgnoreCase );
				}
			);

			if( containerItem != null )
			{
				Container.CurrentItem = containerItem;
				// set container and current message item
				SetMessageItem( session, CurrentContainerItem.ContentNum );
				// set container value based on the changes
				SetContainerValue( );
				return true;
			}

			return false;
		}

		/// <summary>
		/// Pointer to the first item in the list
		/// </summary>
		public void SetFirstItem( Session session )
		{
			// try to get message item by name
			TrySetItemByName( session, STR_DEFAULT );
		}

		/// <summary>
		/// Pointer to the last message item
		/// </summary>
		public void SetLastItem( Session session )
		{
			// Sorts the shared list in place, which also changes the order seen by later name and
			// ID lookups.
			ContainerItemList.SortByID();
			// An empty list makes this index -1 and throws.
			Container.CurrentItem = ContainerItemList[ ContainerItemList.Count - 1 ];
			// set container and current message item
			SetMessageItem( session, CurrentContainerItem.ContentNum );
			// set container value based on the changes
			SetContainerValue( );
		}

		/// <summary>
		/// Pointer to the previous container item
		/// </summary>
		public void SetPOPItem( Session session )
		{
			// ensure that item in the list are sorted by identifiers
			ContainerItemList.SortByID();
			// IndexOf returns -1 when the current item is not in the list; that passes the check
			// and reads index -2, which throws.
			int index = ContainerItemList.IndexOf( Container.CurrentItem );
			// At the first item the pointer stays put, and no message is reloaded.
			if( index != 0 )
			{
				Container.CurrentItem = ContainerItemList[ index - 1 ];
				// set container and current message item
				SetMessageItem( session, CurrentContainerItem.ContentNum );
				// set container value based on the changes
				SetContainerValue( );
			}
		}

		/// <summary>
		/// Sets response on theto the  worfklow container
		/// </summary>
		/// <remarks>
		/// Locates message item to store the message in the first item on the container
		/// </remarks>
		/// <param name="message"></param>
		/// <returns>DataObject GUID of the blob</returns>
		public long SetResponse( Session session, string message )
		{
			// The response always goes to the "Default" item, whatever the current pointer is; 0
			// means no such item was found.
			EISMessageItem msgItem = GetMessageItemByName( session, STR_DEFAULT );
			if( msgItem != null )
			{
				// retrieve specific message item handler and  send the response message
				EISMessageItemHandler handler = EISMessageItemHandler.GetMessageItemHandler( session.DataSourceName );
				return handler.SetMessageItemResponse( msgItem, message );
			}
			return 0;
		}

		/// <summary>
		/// Sets response on theto the  worfklow container
		/// </summary>
		/// <remarks>
		/// Locates message item to store the message in the first item on the container
		/// </remarks>
		/// <param name="message"></param>
		/// <returns>DataObject GUID of the blob</returns>
		public long SetResponse( Session session, System.IO.Stream message )
		{
			EISMessageItem msgItem = GetMessageItemByName( session, STR_DEFAULT );
			if( msgItem != null )
			{
				// retrieve specific message item handler and  send the response message
				EISMessageItemHandler handler = EISMessageItemHandler.GetMessageItemHandler( session.DataSourceName );
				return handler.SetMessageItemResponse( msgItem, message );
			}
			return 0;
		}

		public void StoreContainer( Session session )
		{
			// When DeferStore is true nothing is written, and the caller must store the container
			// later.
			if( !DeferStore )
			{
				EISMessageItemDataAccess dataAccess = new EISMessageItemDataAccess( session );
				dataAccess.StoreContainer( session, Container, ContainerItemList );
			}
		}

		#endregion

		private EISMessageItem _msgItem;					// packet

		private EISWorkflowContainer _wfContainer;			// container
		private EISWorkflowContainerItemList _wfContainerItems;	// container items

		private bool _deferStoreToDB;

		// default constants
		// default container item and standard work container items
		private const string STR_DEFAULT = "Default";
		private const string STR_NOTUSED	= "NotUsed";
	}
}
