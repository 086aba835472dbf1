using Meldanix.Core;
using Meldanix.Workflow;

namespace Meldanix.Integrations.EISWorkflowMessaging.Workflow
{
    public interface IMessageItemWorkItemContainer
    {
        /// <summary>
        /// Returns the ID of the container
        /// </summary>
        long ID { get; }
        /// <summary>
        /// Returns the name of the container
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Returns the ItemTypeId of the container
        /// </summary>
        long ItemTypeID { get; }
        /// <summary>
        /// Returns the Current item in the container
        /// </summary>
        EISMessageItem CurrentMessageItem { get; }

        /// <summary>
        /// Sets the passed in MessageItem to the current item in the container
        /// </summary>
        bool SetMessageItemByID(Session session, long id);
        /// <summary>
        /// Sets the passed in MessageItem to the current item in the container whose ContentName matches the provided name.
        /// </summary>
        bool TrySetItemByName(Session session, string name);
        /// <summary>
        /// Set the passed in MessageItem to the first item in the container
        /// </summary>
        void SetFirstItem(Session session);
        /// <summary>
        /// Set the passed in MessageItem to the last item in the container
        /// </summary>
        void SetLastItem(Session session);
        /// <summary>
        /// Pops the last MessageItem off the container a new Message Item which is the previous Last Item
        /// </summary>
        void SetPOPItem(Session session);
        /// <summary>
        /// Stores the container information to the Drive
        /// </summary>
        void StoreContainer(Session session);
        /// <summary>
        /// Sets the response value as a MessageItem that is set to the Current item in the container, and returns the ID of the message item for use
        /// </summary>
        long SetResponse(Session session, System.IO.Stream message);
        /// <summary>
        /// Sets the response value as a MessageItem that is set to the Current item in the container, and returns the ID of the message item for use.
        /// </summary>
        long SetResponse(Session session, string message);
        /// <summary>
        /// Get an EISMessageItem for the container item whose ContentName matches the provided name, if present.
        /// </summary>
        /// <param name="session">Current Session</param>
        /// <param name="containerItemName">Friendly name of the Container Item</param>
        /// <returns>EISMessageItem representing the container item or null.</returns>
        EISMessageItem GetMessageItemByName(Session session, string containerItemName);
        /// <summary>
        /// List out the entries in the Container
        /// </summary>
        EISWorkflowContainerItemList GetWFContainerItemsList();

        /// <summary>
        /// DeferStore should only be set true when we are trying to manually convince the container 
        /// store in individual container entries without the attendant cost it would incur of
        /// serializing the entire container after each.  This typically is only needed when 
        /// ADDING entries to an existing container, not with products in use where Set and Get permit the 
        /// user to set an entry current and update it and then move to the next entry in the 
        /// container.
        /// </summary>
        bool DeferStore { get; set; }

        /// <summary>
        /// Has the functionality of setting an EISMessageItem into the container, with additional controls for the
        /// specified content name and content type on the container item.
        /// </summary>
        /// <param name="session">Current Session</param>
        /// <param name="msgItem">EISMessageItem to store into the container</param>
        /// <param name="contentName">Friendly name of the container item.  If empty, defaults to "Message".</param>
        /// <param name="contentType">Relative importance of the container item, usually matches the active context or expression value in the case of switch transitions.</param>
        /// <param name="containerItemSource">Represents via enum, what the source of the container item is.  Determines actions such as whether to perform SFTP cleanup.</param>
        void AddWorkItemMsgItem(Session session, EISMessageItem msgItem, string contentName, WorkItemType contentType, ContainerItemSource containerItemSource);
    }
}
