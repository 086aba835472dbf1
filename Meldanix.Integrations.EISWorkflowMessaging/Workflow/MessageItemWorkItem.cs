/*
 * Represents one workflow container holding an EIS message item as a workflow work item. There are
 * three factories. The proxy factory knows only ID, name and item type. Another factory builds a
 * container around a new message item. The third loads a container by ID and requires it to hold a
 * message item. MessageItem replaces a proxy container with a fully loaded one on first access.
 * The identity members read from the container, and the date members read from the message item.
 * The indexer stores property keys in upper case for Unity scripts.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Workflow;
using Meldanix.Types;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.WorkItemMeta;

using Meldanix.Core.Unity;
using Meldanix.Diagnostics;

namespace Meldanix.Integrations.EISWorkflowMessaging.Workflow
{
    public class MessageItemWorkItem
                                   : PropertyCollection, IWorkItem, ISerializeForUnityScripts
    {
        private Session                         _session;
        private IMessageItemWorkItemContainer     _msgItemContainer;

        /// <summary>
        /// The proxy holds only the given ID, name and item type. ID, Name and ItemTypeID work
        /// without loading, and message data is loaded only when MessageItem is first read.
        /// </summary>
        public static MessageItemWorkItem  RetrieveMessageItemWorkItemByProxy(    Meldanix.ISession session,
                                                                    long        containerID,
                                                                    string      containerName,
                                                                    long        containerItemTypeID)
        {
            // The session is checked before the cast, and the guard receives null as the parameter
            // name.
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, null);

            var emailcontImpl = new MessageItemWorkItemContainerProxyImpl(containerID, containerName, containerItemTypeID);
            return new MessageItemWorkItem((Session)session, emailcontImpl);
        }




        public static MessageItemWorkItem CreateNewMessageItemWorkItem( Meldanix.Core.Session        session,
                                                                        EISMessageItem               msgItem, ContainerItemSource containerItemSource)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, null);

            var containerImpl =  new MessageItemWorkItemContainerImpl(session, msgItem, containerItemSource );
            return new MessageItemWorkItem(session, containerImpl);
        }

        /// <summary>
        /// Loads the container by ID. When it holds no message item, this throws a plain
        /// System.Exception instead of returning null.
        /// </summary>
        public static MessageItemWorkItem    RetrieveMessageItemWorkItem(   Meldanix.Core.Session    session,
                                                                            long                    wfContainerID)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, null);

            MessageItemWorkItem     item = null;

            var     containerImpl = new MessageItemWorkItemContainerImpl(session, wfContainerID);

            if (null != containerImpl.CurrentMessageItem)
            {
                item = new MessageItemWorkItem(session, containerImpl);
            }
            else
            {
                throw new System.Exception("Current Container Item is not holding a Message Item");
            }
            return item;
        }

        /// <summary>
        /// Private, so instances come only from the three factories above.
        /// </summary>
        private MessageItemWorkItem( Session session, IMessageItemWorkItemContainer containerImpl)
        {
            _session = session;
            _msgItemContainer = containerImpl;
        }


        public EISMessageItem   MessageItem
        {
            get 
            {
                // Exact type equality, so only a proxy itself is upgraded, not a subclass. After
                // the swap, later reads reuse the loaded container without reloading.
                if (typeof(MessageItemWorkItemContainerProxyImpl) == _msgItemContainer.GetType())
                {
                    _msgItemContainer = new MessageItemWorkItemContainerImpl(_session, _msgItemContainer.ID);
                }
                return _msgItemContainer.CurrentMessageItem; 
            }
        }


        public IMessageItemWorkItemContainer    Container
        {
            get { return _msgItemContainer; }
        }
        
        #region IWorkItem members
        public WorkItemType     WorkItemType
        {
            get { return WorkItemType.MessageItemType; }
        }
        
        /// <summary>
        /// ID, Name and ItemTypeID read Container directly and never trigger the proxy load.
        /// </summary>
        public long   ID
        {
            get { return Container.ID; }
        }

        public long ClassID
        {
            // Always zero, matching the type description, which reports that no class ID is needed
            // to find an item.
            get { return 0L; }
        }
         
        public bool UniqueWorkItemIDRequiresClassID
        {
            get { return false; }
        }

        public  string  Name
        {
            get { return Container.Name; }
        }

        public  string DecoratedNameLocalized
        {
            get { return this.Name; }
        }

        public long ItemTypeID
        {
            get { return Container.ItemTypeID; }
        }

        public  string  IdentificationStringLong
        {
            // For example, ID 42 with name Inbox gives "42 'Inbox' (Type …)". The item's
            // WorkItemType text replaces the dots, and the short form omits the quoted name.
            get { return string.Format("{0} '{1}' (Type {2})", ID, Name, ((IWorkItem)this).WorkItemType); }
        }

        public  string  IdentificationStringShort
        {
            get { return string.Format("{0} (Type {1})", ID, ((IWorkItem)this).WorkItemType); }
        }

        public DateTime Date
        {
            // Date and InitialDate read MessageItem, so on a proxy they load the full container
            // first.
            get { return MessageItem.CreatedDate; }
            set { throw new NotImplementedException(); }
        }

        DateTime IWorkItem.InitialDate
        {
            get { return MessageItem.CreatedDate; }
        }

        public long Institution
        {
            // A null session yields institution 0.
            get  {  return _session == null? 0 : _session.User.InstitutionID; }
        }

        public long UserID
        {
            get { return _session.User.ID; }
        }
        
        public bool IsActive
        {
            get { return true; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }        
        
        public IEnumerable<IWorkItemDisplayItem> DisplayItems
        { get; set; }
        
        public bool IsEquivalentItemTypeID( long itemTypeID)
        {
            // Compares against the container's item type, so it is true only for an exact match.
            return ((IWorkItem)this).ItemTypeID == itemTypeID;
        }

        public void Refresh()
        {
        
        }

        public bool RefreshName()
        { return false; }

        public void RefreshMetadata()
        {
        }

        public object   GetMetadataValue(   string  valueName )
        {
            throw new NotImplementedException();
        }




        public void Store(  Meldanix.ISession session,
                            long            flags,
                            long            options,
                            bool            storeMetadata,
                            bool            newItem)
        {
            throw new NotImplementedException();
        }
        
        public bool StoreMetadata(   StoreMetadataValidationOptions validationOptions = StoreMetadataValidationOptions.None)
        {
            throw new NotImplementedException();
        }
        
        public bool AccessPermitted(    ISession    session)
        {
            // Access is granted when the item's message type resolves for the session. The session
            // must be a Meldanix.Core.Session for the cast.
            return EISMessageItemType.FromID((Session)session,  ItemTypeID) != null;
        }

        public bool RuntimeSecurityCheck(   ISession    session,
                                            bool        forcecheck)
        {
            // Always reports false, whatever forcecheck is.
            return false;
        }
        #endregion IWorkItem members



        #region PropertyCollection overrides
        /// <summary>
        /// Declared without override, so it hides the base indexer. Access through a
        /// PropertyCollection-typed reference skips the upper-casing. Keys such as "name" and
        /// "NAME" reach the same entry, and a null key throws NullReferenceException.
        /// </summary>
        public object this[object key]
        {
            get
            {
                return base[key.ToString().ToUpper()];               //to ensure Unity scripts work, we're required to always use upper/case for property keys
            }
            set
            {
                base[key.ToString().ToUpper()] = value;
            }
        }
        #endregion PropertyCollection overrides
        

        #region INameLocalized members

        public string NameLocalized
        {
            get { return Name; }
        }

        #endregion INameLocalized members

        #region IEquatable<IWorkItem> members

        public bool Equals(IWorkItem other)
        {
            // A null argument or any other work item type fails this test, so equality holds only
            // between message item work items with the same ID.
            if (!(other is MessageItemWorkItem mwi))
            {
                return false;
            }

            return ID == mwi.ID;
        }

        #endregion

        #region ISerializeForUnityScripts members
        public Element SerializeForUnityScript()
        {
            // Reads MessageItem, so serializing a proxy loads the full container. The message
            // title is exported under the Name property.
            Element EISMessageItemElement = new Element("EISMessageItem");
            var properties = EISMessageItemElement.Properties;
            properties.Add("ID", MessageItem.ID);
            properties.Add("Name", MessageItem.Title);
            return EISMessageItemElement;
        }
        #endregion

        static internal void    Trace(  Session                 session,
                                        WorkflowTraceLevel      level,
                                        string message, 
                                        params object[] args)
        {
            // Writes to the session's workflow trace at the given level, passing the format
            // arguments through.
            WorkflowTrace.GetWorkflowTrace(session).Write(  level,1, message, args);
        }
    }
}
