/*
 * Wraps one cbworkspace database record (held in dataObject) and exposes its columns, option bits
 * and rights bits as properties. Users, items, folders and custom attributes are loaded lazily
 * through DataAccess once a Session is set. A workspace is built either from a Session and record,
 * or from an Element whose properties UpdateWorkspace and the Set... helpers copy in. Changing
 * methods check rights through Utils, write through a new DataAccess, log through Logger and, when
 * members add documents or join, send notifications. Items and Folders share one dirty flag:
 * writes set it, and the next read of either reloads both lists from the database.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;

using Meldanix.Core.Collaboration.Data;
using Meldanix.Core.Distribution;
using Meldanix.Core.Mail;

using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Types;
using Schema = FenteLor;

namespace Meldanix.Core.Collaboration {
    /// <summary>
    /// Serializable and mapped to an XML root named Workspace. Every scalar property reads and
    /// writes the inherited dataObject record directly, so a change reaches the database only when
    /// a DataAccess call saves the record.
    /// </summary>
    [Serializable]
    [global::System.Xml.Serialization.XmlRootAttribute( ElementName = "Workspace", Namespace = "" )]
    public class Workspace : CoreDataObjectContainerSessionBased<Schema.cbworkspace>, IDataIndexed, IDataIndexedById, IDataIndexedByName {
        #region Private Members
        /// <summary>
        /// Cached member list. Null means not loaded yet; the Users getter fills it from the
        /// database when a Session exists.
        /// </summary>
        private WorkspaceUserList _users;
        private WorkspaceItemList _items;
        /// <summary>
        /// Holds the Folder-type entries. After a database load they are the same objects that also
        /// sit in _items, so a change made through either list shows in both.
        /// </summary>
        private WorkspaceItemList _folders;
        /// <summary>
        /// Starts true so that the first read of Items or Folders loads them. Only
        /// getWorkspaceItems clears it, and only when a Session is present.
        /// </summary>
        private bool _isItemsDirty = true;
        /// <summary>
        /// Attribute definitions of the workspace's template, cached on first successful lookup by
        /// the WorkspaceAttributeTypes getter or set from an Element.
        /// </summary>
        private WorkspaceAttributeList _workspaceAttributeList;
        private WorkspaceAttributeValueList _workspaceAttributeValueList;
        #endregion

        /// <summary>
        /// This constructor assigns neither a Session nor a record itself. XmlSerializer needs a
        /// parameterless constructor to create instances.
        /// </summary>
        public Workspace() {
        }

        /// <summary>
        /// Used for a workspace read from the database. The Session enables the lazy loads and
        /// DataAccess calls, and ws becomes the record behind every property.
        /// </summary>
        internal Workspace( Session session, Schema.cbworkspace ws ) {
            this.Session = session;
            this.dataObject = ws;
        }

        /// <summary>
        /// Exposes Session as a plain object and is excluded from XML. The setter accepts only a
        /// non-null Session and throws ArgumentException for anything else, including null.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public object SessionObject {
            get {
                return this.Session;
            }
            set {
                Session sess = value as Session;
                if ( sess != null ) {
                    this.Session = sess;
                } else {
                    throw new ArgumentException( "Session must be of Type Session, and cannot be null.", "value" );
                }
            }
        }

        /// <summary>
        /// Copies the identity fields that UpdateWorkspace does not touch (ID, TemplateID, owner
        /// and creation date), then lets UpdateWorkspace fill in the rest. No Session is set, so
        /// lazy getters return only the lists the element supplied, or null.
        /// </summary>
        public Workspace( Element element ) {
            // Convert.ToInt64 turns a null property value into 0, and Convert.ToDateTime turns it
            // into DateTime.MinValue, so missing keys give zero IDs rather than exceptions.
            ID = Convert.ToInt64( element.Properties["ID"] );
            TemplateID = Convert.ToInt64( element.Properties["TemplateID"] );
            OwnerUserID = Convert.ToInt64( element.Properties["OwnerUserID"] );
            CreationDate = Convert.ToDateTime( element.Properties["CreationDate"] );
            UpdateWorkspace( element );
        }

        #region Serialization Note
        /// <summary>
        /// Builds a fresh WorkspaceUserList with one WorkspaceUser per element. The keys here are
        /// lower camel case, unlike the workspace-level keys that UpdateWorkspace reads.
        /// </summary>
        private void SetUserList( ElementList users ) {
            WorkspaceUserList userlist = new WorkspaceUserList();
            foreach( Element el in users ) {
                WorkspaceUser user = new WorkspaceUser();
                user.WorkspaceID = Convert.ToInt64( el.Properties["workspaceID"] );
                user.UserID = Convert.ToInt64( el.Properties["userID"] );
                user.AttachDocument = Convert.ToBoolean( el.Properties["attachDocument"] );
                user.NestedView = Convert.ToBoolean( el.Properties["nestedView"] );
                user.CollapsePosts = Convert.ToBoolean( el.Properties["collapsePosts"] );
                user.AnimatePosts = Convert.ToBoolean( el.Properties["animatePosts"] );
                user.NotifyDocument = Convert.ToBoolean( el.Properties["notifyDocument"] );
                user.NotifyRevision = Convert.ToBoolean( el.Properties["notifyRevision"] );
                user.NotifyPost = Convert.ToBoolean( el.Properties["notifyPost"] );
                user.HasAdministrationRights = Convert.ToBoolean( el.Properties["hasAdministrationRights"] );
                user.HasFolderRights = Convert.ToBoolean( el.Properties["hasFolderRights"] );
                user.HasAddDocumentRights = Convert.ToBoolean( el.Properties["hasAddDocumentRights"] );
                user.HasViewDocumentRights = Convert.ToBoolean( el.Properties["hasViewDocumentRights"] );
                user.HasRemoveDocumentRights = Convert.ToBoolean( el.Properties["hasRemoveDocumentRights"] );
                user.HasModifyDocumentRights = Convert.ToBoolean( el.Properties["hasModifyDocumentRights"] );
                user.HasAddObjectRights = Convert.ToBoolean( el.Properties["hasAddObjectRights"] );
                user.HasViewObjectRights = Convert.ToBoolean( el.Properties["hasViewObjectRights"] );
                user.HasRemoveObjectRights = Convert.ToBoolean( el.Properties["hasRemoveObjectRights"] );
                user.HasReadThreadRights = Convert.ToBoolean( el.Properties["hasReadThreadRights"] );
                user.HasReplyThreadRights = Convert.ToBoolean( el.Properties["hasReplyThreadRights"] );
                user.HasPostNewThreadRights = Convert.ToBoolean( el.Properties["hasPostNewThreadRights"] );
                userlist.Add( user );
            }
            // Assigning through the setter replaces the cache, so the Users getter will not query
            // the database while this list is non-null.
            this.Users = userlist;
        }

        /// <summary>
        /// Items and Folders are parsed by the same mapper but stored as two separate lists here.
        /// getWorkspaceItems, by contrast, derives the folders from the loaded items.
        /// </summary>
        private void SetItemList( ElementList items ) {
            // The Items setter does not clear _isItemsDirty. On a workspace with a Session, the
            // next Items read still reloads from the database and replaces this list.
            this.Items = SetWorkspaceItems( items );
        }

        private void SetFolderList( ElementList folders ) {
            this.Folders = SetWorkspaceItems( folders );
        }

        /// <summary>
        /// Maps each element to a WorkspaceItem. Type and security flags arrive as numbers and are
        /// cast straight to their enums; a number with no matching member is kept as an unnamed
        /// enum value rather than rejected.
        /// </summary>
        private WorkspaceItemList SetWorkspaceItems( ElementList list ) {
            WorkspaceItemList itemList = new WorkspaceItemList();
            foreach( Element el in list ) {
                WorkspaceItem item = new WorkspaceItem();
                item.WorkspaceID = Convert.ToInt64( el.Properties["workspaceID"] );
                item.Type = (WorkspaceItemType)Convert.ToInt64( el.Properties["type"] );
                item.DiscussionID = Convert.ToInt64( el.Properties["discussionID"] );
                item.DocumentID = Convert.ToInt64( el.Properties["documentID"] );
                item.WorkviewObjectID = Convert.ToInt64( el.Properties["workviewObjectID"] );
                item.DateAdded = Convert.ToDateTime( el.Properties["dateAdded"] );
                item.UserAdded = Convert.ToInt64( el.Properties["userAdded"] );
                item.SecurityFlags = (WorkspaceItemSecurityFlags)Convert.ToInt64( el.Properties["securityFlags"] );
                item.ItemName = Convert.ToString( el.Properties["itemName"] );
                item.FolderID = Convert.ToInt64( el.Properties["folderID"] );
                item.InFolderID = Convert.ToInt64( el.Properties["inFolderID"] );
                itemList.Add( item );
            }
            return itemList;
        }

        /// <summary>
        /// Replaces the attribute-type cache with the element's entries, in element order.
        /// getAttributeValuesFromGeneric later pairs these with table columns by position.
        /// </summary>
        private void SetAttributeTypes( ElementList attributeTypes ) {
            WorkspaceAttributeList attributeList = new WorkspaceAttributeList();
            foreach( Element el in attributeTypes ) {
                WorkspaceAttribute attr = new WorkspaceAttribute();
                attr.ID = Convert.ToInt64( el.Properties["id"] );
                attr.Name = Convert.ToString( el.Properties["name"] );
                attr.WorkspaceTemplateID = Convert.ToInt64( el.Properties["workspaceTemplateID"] );
                attr.DataType = (AttributeDataType)Convert.ToInt64( el.Properties["dataType"] );
                attr.AttributeDataLength = Convert.ToInt64( el.Properties["attributeDataLength"] );
                attr.SequenceNumber = Convert.ToInt64( el.Properties["sequenceNumber"] );

                attributeList.Add( attr );
            }
            WorkspaceAttributeTypes = attributeList;
        }

        /// <summary>
        /// Links each value to the attribute type with the same ID by a linear scan, so for n
        /// values and m types up to n×m comparisons run. With no match, or no types available,
        /// Attribute stays unset. UpdateWorkspace processes AttributeTypes before AttributeValues,
        /// and this method depends on that order.
        /// </summary>
        private void SetAttributeValues( ElementList attributeValues ) {
            WorkspaceAttributeValueList attributeValueList = new WorkspaceAttributeValueList();
            foreach( Element el in attributeValues ) {
                WorkspaceAttributeValue attrVal = new WorkspaceAttributeValue();
                attrVal.ID = Convert.ToInt64( el.Properties["id"] );
                attrVal.Value = Convert.ToString( el.Properties["value"] );
                // Reading WorkspaceAttributeTypes here can trigger the template lookup when the
                // cache is empty and a Session with a nonzero TemplateID exists.
                if( this.WorkspaceAttributeTypes != null ) {
                    foreach( WorkspaceAttribute attr in this.WorkspaceAttributeTypes ) {
                        if( attr.ID == attrVal.ID ) {
                            attrVal.Attribute = attr;
                            break;
                        }
                    }
                }
                attributeValueList.Add( attrVal );
            }
            this.WorkspaceAttributeValues = attributeValueList;
        }
        #endregion

        #region Properties 

        /// <summary>
        /// Persisted as workspacenum. Like the other scalar properties, it changes only the
        /// in-memory record.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttribute]
        public long ID {
            get {
                return this.dataObject.workspacenum;
            }
            set {
                this.dataObject.workspacenum = value;
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public string Name {
            get {
                return this.dataObject.workspacename;
            }
            set {
                this.dataObject.workspacename = value;
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public string Description {
            get {
                return this.dataObject.wksdescription;
            }
            set {
                this.dataObject.wksdescription = value;
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public string WelcomeMessage {
            get {
                return this.dataObject.welcomemsg;
            }
            set {
                this.dataObject.welcomemsg = value;
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public long TemplateID {
            get {
                return this.dataObject.wkstemplatenum;
            }
            set {
                this.dataObject.wkstemplatenum = value;
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public long OwnerUserID {
            get {
                return this.dataObject.wksowner;
            }
            set {
                this.dataObject.wksowner = value;
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public DateTime CreationDate {
            get {
                return this.dataObject.creationdate;
            }
            set {
                this.dataObject.creationdate = value;
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool Active {
           get {
                // A stored 0 reads as true and any nonzero value as false. The setter writes 1 for
                // an inactive workspace and 0 for an active one, through Convert.ToInt64(bool).
                return !Convert.ToBoolean( this.dataObject.active );
            }
           set {
               // Need to invert because the database field that holds this is named 'inactive'
               this.dataObject.active = Convert.ToInt64( !value );
            }
        }

        #region Workspace Options
        /// <summary>
        /// The six option flags share the single wksoptions bit field. Each getter tests its own
        /// bit, and each setter sets or clears only that bit. For example, if only NotifyPost is
        /// set, setting NotifyDocument true adds its bit and NotifyPost still reads true; setting
        /// it false afterwards restores the earlier value.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttribute]
        public bool NotifyMembership {
            get {
                return ( this.dataObject.wksoptions & Convert.ToInt64( WorkspaceOptions.NotifyMembership ) ) != 0;
            }
            set {
                if( value )
                    this.dataObject.wksoptions |= Convert.ToInt64( WorkspaceOptions.NotifyMembership );
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64( WorkspaceOptions.NotifyMembership );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool NotifyDocument {
            get {
                return ( this.dataObject.wksoptions & Convert.ToInt64( WorkspaceOptions.NotifyDocument ) ) != 0;
            }
            set {
                if( value )
                    this.dataObject.wksoptions |= Convert.ToInt64( WorkspaceOptions.NotifyDocument );
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64( WorkspaceOptions.NotifyDocument );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool NotifyRevision {
            get {
                return ( this.dataObject.wksoptions & Convert.ToInt64( WorkspaceOptions.NotifyRevision ) ) != 0;
            }
            set {
                if( value )
                    this.dataObject.wksoptions |= Convert.ToInt64( WorkspaceOptions.NotifyRevision );
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64( WorkspaceOptions.NotifyRevision );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool NotifyPost {
            get {
                return ( this.dataObject.wksoptions & Convert.ToInt64( WorkspaceOptions.NotifyPost ) ) != 0;
            }
            set {
                if( value )
                    this.dataObject.wksoptions |= Convert.ToInt64( WorkspaceOptions.NotifyPost );
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64( WorkspaceOptions.NotifyPost );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool AttachDocument {
            get {
                return ( this.dataObject.wksoptions & Convert.ToInt64( WorkspaceOptions.AttachDocument ) ) != 0;
            }
            set {
                if( value )
                    this.dataObject.wksoptions |= Convert.ToInt64( WorkspaceOptions.AttachDocument );
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64( WorkspaceOptions.AttachDocument );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool AttachAllDocuments {
            get {
                return ( this.dataObject.wksoptions & Convert.ToInt64( WorkspaceOptions.AttachAllDocuments ) ) != 0;
            }
            set {
                if( value )
                    this.dataObject.wksoptions |= Convert.ToInt64( WorkspaceOptions.AttachAllDocuments );
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64( WorkspaceOptions.AttachAllDocuments );
            }
        }

        #endregion

        #region Rights
        /// <summary>
        /// Administration is a bit in wksrights, and unlike every other rights getter it is not
        /// combined with anything. Each right below reads true whenever this bit is set.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasAdministrationRights {
            get {
                return ( this.dataObject.wksrights & Convert.ToInt64( WorkspaceRights.Administration ) ) != 0;
            }
            set {
                if( value )
                    this.dataObject.wksrights |= Convert.ToInt64( WorkspaceRights.Administration );
                else
                    this.dataObject.wksrights &= ~Convert.ToInt64( WorkspaceRights.Administration );
            }
        }

        /// <summary>
        /// Rights are spread over four bit fields: docrights, wksrights (Folder, alongside
        /// Administration), wvrights and threadrights. Getters report the stored bit OR
        /// administration, but setters write only the stored bit. So with Administration set,
        /// assigning false and reading back still gives true.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasAddDocumentRights {
            get {
                return ( ( this.dataObject.docrights & Convert.ToInt64( DocumentRights.AddDocument ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.docrights |= Convert.ToInt64( DocumentRights.AddDocument );
                else
                    this.dataObject.docrights &= ~Convert.ToInt64( DocumentRights.AddDocument );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasViewDocumentRights {
            get {
                return ( ( this.dataObject.docrights & Convert.ToInt64( DocumentRights.ViewDocument ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.docrights |= Convert.ToInt64( DocumentRights.ViewDocument );
                else
                    this.dataObject.docrights &= ~Convert.ToInt64( DocumentRights.ViewDocument );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasRemoveDocumentRights {
            get {
                return ( ( this.dataObject.docrights & Convert.ToInt64( DocumentRights.RemoveDocument ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.docrights |= Convert.ToInt64( DocumentRights.RemoveDocument );
                else
                    this.dataObject.docrights &= ~Convert.ToInt64( DocumentRights.RemoveDocument );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasFolderRights {
            get {
                return ( ( this.dataObject.wksrights & Convert.ToInt64( WorkspaceRights.Folder ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.wksrights |= Convert.ToInt64( WorkspaceRights.Folder );
                else
                    this.dataObject.wksrights &= ~Convert.ToInt64( WorkspaceRights.Folder );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasModifyDocumentRights {
            get {
                return ( ( this.dataObject.docrights & Convert.ToInt64( DocumentRights.ModifyDocument ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.docrights |= Convert.ToInt64( DocumentRights.ModifyDocument );
                else
                    this.dataObject.docrights &= ~Convert.ToInt64( DocumentRights.ModifyDocument );
            }
        }

        [ global::System.Xml.Serialization.XmlAttribute]
        public bool HasAddObjectRights {
            get {
                return ( ( this.dataObject.wvrights & Convert.ToInt64( WorkviewRights.AddObject ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.wvrights |= Convert.ToInt64( WorkviewRights.AddObject );
                else
                    this.dataObject.wvrights &= ~Convert.ToInt64( WorkviewRights.AddObject );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasViewObjectRights {
            get {
                return ( ( this.dataObject.wvrights & Convert.ToInt64( WorkviewRights.ViewObject ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.wvrights |= Convert.ToInt64( WorkviewRights.ViewObject );
                else
                    this.dataObject.wvrights &= ~Convert.ToInt64( WorkviewRights.ViewObject );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasRemoveObjectRights {
            get {
                return ( ( this.dataObject.wvrights & Convert.ToInt64( WorkviewRights.RemoveObject ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.wvrights |= Convert.ToInt64( WorkviewRights.RemoveObject );
                else
                    this.dataObject.wvrights &= ~Convert.ToInt64( WorkviewRights.RemoveObject );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasReadThreadRights {
            get {
                return ( ( this.dataObject.threadrights & Convert.ToInt64( ThreadRights.Read ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.threadrights |= Convert.ToInt64( ThreadRights.Read );
                else
                    this.dataObject.threadrights &= ~Convert.ToInt64( ThreadRights.Read );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasReplyThreadRights {
            get {
                return ( ( this.dataObject.threadrights & Convert.ToInt64( ThreadRights.Reply ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.threadrights |= Convert.ToInt64( ThreadRights.Reply );
                else
                    this.dataObject.threadrights &= ~Convert.ToInt64( ThreadRights.Reply );
            }
        }

        [global::System.Xml.Serialization.XmlAttribute]
        public bool HasPostNewThreadRights {
            get {
                return ( ( this.dataObject.threadrights & Convert.ToInt64( ThreadRights.PostNew ) ) != 0 )
                        ||
                        HasAdministrationRights;
            }
            set {
                if( value )
                    this.dataObject.threadrights |= Convert.ToInt64( ThreadRights.PostNew );
                else
                    this.dataObject.threadrights &= ~Convert.ToInt64( ThreadRights.PostNew );
            }
        }
        #endregion

        // Changed XMLArray name from "WorkspaceAttributeValueList"
        [global::System.Xml.Serialization.XmlArrayAttribute( "WorkspaceAttributeList" )]
        [global::System.Xml.Serialization.XmlArrayItemAttribute( "WorkspaceAttribute", typeof( WorkspaceAttribute ) )]
        public WorkspaceAttributeList WorkspaceAttributeTypes {
            // Lazily loads the template's attribute definitions. With no Session or a TemplateID
            // of 0, it returns null without caching. Otherwise it finds the template in the data
            // source's template collection and caches what GetAttributes returns. If that result
            // is null the cache stays empty and the lookup repeats on the next read.
            get {
                if( _workspaceAttributeList == null ) {
                    if( this.Session == null ) {
                        return null;
                    }

                    if( this.TemplateID == 0 ) {
                        return null;
                    }

                    // The template found for TemplateID is used directly, so the template
                    // collection must contain it.
                    WorkspaceTemplate wst = CollaborationGlobals.GetWorkspaceTemplates( this.Session.DataSourceName ).Find( TemplateID );
                    this.WorkspaceAttributeTypes = wst.GetAttributes( this.Session );
                }
                return _workspaceAttributeList;
            }
            set {
                _workspaceAttributeList = value;
            }
        }

        [global::System.Xml.Serialization.XmlArrayAttribute( "WorkspaceAttributeValueList" )]
        [global::System.Xml.Serialization.XmlArrayItemAttribute( "WorkspaceAttributeValue", typeof( WorkspaceAttributeValue ) )]
        public WorkspaceAttributeValueList WorkspaceAttributeValues {
            // Loads once while the cache is null and a Session exists; without a Session it
            // returns whatever was set, possibly null. getAttributeValuesFromGeneric pairs the
            // returned columns with WorkspaceAttributeTypes, so reading this also loads the
            // attribute types.
            get {
                if( _workspaceAttributeValueList == null && this.Session != null ) {
                    // no cache, go grab from database
                    DataAccess da = new DataAccess( this.Session );
                    GenericDataObject genDO = da.GetWksAttributeValues( this );

                    _workspaceAttributeValueList = getAttributeValuesFromGeneric( genDO );
                }
                return _workspaceAttributeValueList;
            }
            set {
                _workspaceAttributeValueList = value;
            }
        }

        [global::System.Xml.Serialization.XmlArrayAttribute( "Users" )]
        [global::System.Xml.Serialization.XmlArrayItemAttribute( "User", typeof( WorkspaceUser ) )]
        public WorkspaceUserList Users {
            // Loads the members on first read when a Session exists. AddUser, RemoveUser and
            // UpdateUser then change this cached list in step with their database writes.
            get {
                if( _users == null && this.Session != null ) {
                    DataAccess da = new DataAccess( this.Session );
                    _users = da.GetWorkspaceUsers( this );
                }

                return _users;
            }
            set {
                _users = value;
            }
        }

        [global::System.Xml.Serialization.XmlArrayAttribute( "Items" )]
        [global::System.Xml.Serialization.XmlArrayItemAttribute( "Item", typeof( WorkspaceItem ) )]
        public WorkspaceItemList Items {
            // While the dirty flag is set, each read tries a reload. With a Session it replaces
            // both _items and _folders and clears the flag; without one the lists stay as they
            // were set and the flag stays set.
            get {
                if( _isItemsDirty ) {
                    getWorkspaceItems();
                }

                return _items;
            }
            set {
                _items = value;
            }
        }

        [global::System.Xml.Serialization.XmlArray( "Folders" )]
        [global::System.Xml.Serialization.XmlArrayItem( "Folder", typeof( WorkspaceItem ) )]
        public WorkspaceItemList Folders {
            // Shares the dirty flag with Items, so reading either property refreshes both lists.
            get {
                if( _isItemsDirty ) {
                    getWorkspaceItems();
                }
                return _folders;
            }
            set {
                _folders = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies the editable fields, options and rights from an Element onto the record, then
        /// replaces any cached lists the element carries; list keys that are absent leave the
        /// current caches alone. Each rights setter touches only its own bit, so the order of the
        /// rights assignments does not change the stored result.
        /// </summary>
        public void UpdateWorkspace( Element e ) {
            this.Name = Convert.ToString( e.Properties["Name"] );
            this.Description = Convert.ToString( e.Properties["Description"] );
            this.WelcomeMessage = Convert.ToString( e.Properties["WelcomeMessage"] );
            this.Active = Convert.ToBoolean( e.Properties["Active"] );
            this.AttachDocument = Convert.ToBoolean( e.Properties["AttachDocument"] );
            this.AttachAllDocuments = Convert.ToBoolean( e.Properties["AttachAllDocuments"] );
            this.NotifyMembership = Convert.ToBoolean( e.Properties["NotifyMembership"] );
            this.NotifyDocument = Convert.ToBoolean( e.Properties["NotifyDocument"] );
            this.NotifyRevision = Convert.ToBoolean( e.Properties["NotifyRevision"] );
            this.NotifyPost = Convert.ToBoolean( e.Properties["NotifyPost"] );
            this.HasAdministrationRights = Convert.ToBoolean( e.Properties["HasAdministrationRights"] );
            this.HasAddDocumentRights = Convert.ToBoolean( e.Properties["HasAddDocumentRights"] );
            this.HasViewDocumentRights = Convert.ToBoolean( e.Properties["HasViewDocumentRights"] );
            this.HasRemoveDocumentRights = Convert.ToBoolean( e.Properties["HasRemoveDocumentRights"] );
            this.HasFolderRights = Convert.ToBoolean( e.Properties["HasFolderRights"] );
            this.HasModifyDocumentRights = Convert.ToBoolean( e.Properties["HasModifyDocumentRights"] );
            this.HasAddObjectRights = Convert.ToBoolean( e.Properties["HasAddObjectRights"] );
            this.HasViewObjectRights = Convert.ToBoolean( e.Properties["HasViewObjectRights"] );
            this.HasRemoveObjectRights = Convert.ToBoolean( e.Properties["HasRemoveObjectRights"] );
            this.HasReadThreadRights = Convert.ToBoolean( e.Properties["HasReadThreadRights"] );
            this.HasReplyThreadRights = Convert.ToBoolean( e.Properties["HasReplyThreadRights"] );
            this.HasPostNewThreadRights = Convert.ToBoolean( e.Properties["HasPostNewThreadRights"] );

            // AttributeTypes must be applied before AttributeValues, because SetAttributeValues
            // links each value to a type in the cache this fills.
            if( e.Properties["AttributeTypes"] != null ) {
                SetAttributeTypes( e.Properties["AttributeTypes"] as ElementList );
            }
            if( e.Properties["AttributeValues"] != null ) {
                SetAttributeValues( e.Properties["AttributeValues"] as ElementList );
            }
            if( e.Properties["Users"] != null ) {
                SetUserList( e.Properties["Users"] as ElementList );
            }
            if( e.Properties["Items"] != null ) {
                SetItemList( e.Properties["Items"] as ElementList );
            }
            if( e.Properties["Folders"] != null ) {
                SetFolderList( e.Properties["Folders"] as ElementList );
            }
        }

        /// <summary>
        /// Update an already loaded Workspace DB Entry
        /// </summary>
        public void Update() {
            // Only workspace administrators pass this check. The record is written first; the
            // custom attributes follow only when the workspace has a template and at least one
            // attribute value.
            Utils.AssertWorkspaceRights( this.Session.User, this, WorkspaceRights.Administration );

            DataAccess da = new DataAccess( this.Session );
            da.Update( this );

            // Builds the attribute row as a GenericDataObject whose table definition comes from
            // the template. The row is keyed by workspacenum and has one column per attribute,
            // named "attr" followed by the attribute ID.
            if( this.TemplateID > 0 && this.WorkspaceAttributeValues.Count > 0 ) {
                // update the workspace atributes
                GenericDataObject genDO = new GenericDataObject( Utils.GetTableDefinition( CollaborationGlobals
                    .GetWorkspaceTemplates( this.Session.DataSourceName ).Find( this.TemplateID ), this.Session ) );
                genDO["workspacenum"] = this.ID;
                // Every attribute type must have a value with the same ID in
                // WorkspaceAttributeValues, because the result of FindByID is dereferenced
                // directly.
                for( int i = 0; i < this.WorkspaceAttributeTypes.Count; i++ ) {
                    WorkspaceAttribute attr = this.WorkspaceAttributeTypes[i];
                    string value = this.WorkspaceAttributeValues.FindByID( attr.ID ).Value;
                    // Empty values are replaced by a per-type default so the conversions below
                    // succeed. For attribute 7 of type Integer, an empty value becomes "0" and
                    // genDO["attr7"] gets 0L. An empty String stays "". An empty DateTime becomes
                    // the fixed 1/1/1964 date, which getAttributeValuesFromGeneric blanks out
                    // again when reading.
                    if( value == null || value == "" ) {
                        if( attr.DataType == AttributeDataType.Integer ) {
                            value = "0";
                        } else if( attr.DataType == AttributeDataType.String ) {
                            value = "";
                        } else if( attr.DataType == AttributeDataType.DateTime ) {
                            value = "1/1/1964";
                        }
                    }

                    // Data types other than the three handled leave their column unset in genDO.
                    switch( attr.DataType ) {
                        case AttributeDataType.Integer:
                            genDO["attr" + attr.ID] = Convert.ToInt64( value );
                            break;
                        case AttributeDataType.String:
                            genDO["attr" + attr.ID] = Convert.ToString( value );
                            break;
                        case AttributeDataType.DateTime:
                            genDO["attr" + attr.ID] = Convert.ToDateTime( value );
                            break;
                        default:
                            break;
                    }
                }

                // The stored values are re-read before writing, so changes can be logged by
                // comparing old and new values per attribute ID.
                GenericDataObject genDO2 = da.GetWksAttributeValues( this );
                WorkspaceAttributeValueList oldValues = getAttributeValuesFromGeneric( genDO2 );

                // A changed value is logged as removal of the old value (if non-empty) plus
                // addition of the new one (if non-empty). A value with no stored counterpart is
                // logged as added. Example: stored "A", new "B" logs removed A and added B; stored
                // "", new "B" logs only added B.
                foreach( WorkspaceAttributeValue val in this.WorkspaceAttributeValues ) {
                    WorkspaceAttributeValue oldVal = oldValues.FindByID( val.ID );
                    if( oldVal != null ) {
                        if( val.Value != oldVal.Value ) {
                            // log the change
                            if( oldVal.Value != null && oldVal.Value.Length > 0 ) {
                                Logger.LogAttributeRemoved( this.Session, this, oldVal );
                            }
                            if( val.Value != null && val.Value.Length > 0 ) {
                                Logger.LogAttributeAdded( this.Session, this, val );
                            }
                        }

                        // ignore it after it's logged, so that if val != oldval it's gone now, and 
                        // if val = oldval, it doesn't need to be removed
                        oldValues.Remove( oldVal );
                    } else {
                        // it's new, it was added
                        Logger.LogAttributeAdded( this.Session, this, val );
                    }
                }

                // log whatever is left in attrvalues, as removed
                foreach( WorkspaceAttributeValue oldVal in oldValues ) {
                    Logger.LogAttributeRemoved( this.Session, this, oldVal );
                }

                // An existing attribute row is written through both Update and
                // UpdateWorkspaceAttributes. When the workspace has no row yet, it is inserted
                // instead.
                if( da.GetWksAttributeValueCount( this ) > 0 ) {
                    da.Update( genDO );
                    da.UpdateWorkspaceAttributes( genDO, this.ID );
                } else {
                    da.Insert( genDO );
                }
            }
        }

        /// <summary>
        /// Requires administration rights. The user must carry this workspace's ID and must not
        /// already be a member. The row is inserted before the cached list changes, so a failing
        /// insert leaves the cache as it was. Each failed check throws its own collaboration
        /// exception.
        /// </summary>
        public void AddUser( WorkspaceUser user ) {
            Utils.AssertWorkspaceRights( this.Session.User, this, WorkspaceRights.Administration );

            if( this.ID == user.WorkspaceID ) {
                if( this.Users.Find( user.WorkspaceID, user.UserID ) == null ) {
                    DataAccess da = new DataAccess( this.Session );
                    da.Insert( user );
                    this.Users.Add( user );

                    // The user's details for the log entry come from the data source's cached user
                    // info. A membership notice is sent only when NotifyMembership is on.
                    CachedUserInfoProvider uip = UserInfoList.GetCachedUserInfo( this.Session.DataSourceName );
                    Logger.LogUserAdded( this.Session, uip.Find( user.UserID ), this );

                    if( this.NotifyMembership ) {
                        notifyNewMembership( user );
                    }
                } else {
                    throw new CollaborationItemExistsException( "The user already belongs to the workspace." );
                }
            } else {
                throw new CollaborationInvalidStateException( "The workspace id assigned to the user does not match the workspace." );
            }
        }

        /// <summary>
        /// The owner check runs before the workspace ID check. Removing the owner therefore always
        /// fails with insufficient rights, whatever WorkspaceID the user object holds.
        /// </summary>
        public void RemoveUser( WorkspaceUser user ) {
            Utils.AssertWorkspaceRights( this.Session.User, this, WorkspaceRights.Administration );

            if( user.UserID != this.OwnerUserID ) {
                if( this.ID == user.WorkspaceID ) {
                    DataAccess da = new DataAccess( this.Session );
                    da.Delete( user );
                    this.Users.Remove( user );

                    CachedUserInfoProvider uip = UserInfoList.GetCachedUserInfo( this.Session.DataSourceName );
                    Logger.LogUserRemoved( this.Session, uip.Find( user.UserID ), this );
                } else {
                    throw new CollaborationInvalidStateException( "The workspace id assigned to the user does not match the workspace." );
                }
            } else {
                throw new CollaborationInsufficientRightsException( "Workspace Administrators cannot remove the Workspace Owner." );
            }
        }

        /// <summary>
        /// Editing another member requires administration rights and throws without them. Editing
        /// oneself is always allowed; isAdministrator records whether the caller may also change
        /// rights.
        /// </summary>
        public void UpdateUser( WorkspaceUser user ) {
            bool isAdministrator = true;
            if( this.Session.User.ID != user.UserID ) {
                Utils.AssertWorkspaceRights( this.Session.User, this, WorkspaceRights.Administration );
            } else {
                isAdministrator = Utils.CheckWorkspaceRights( this.Session.User, this, WorkspaceRights.Administration );
            }

            if( this.ID == user.WorkspaceID ) {
                WorkspaceUser storedUser = this.Users.Find( user.WorkspaceID, user.UserID );
                if( !isAdministrator ) {
                    // members may change their own preferences, but their rights stay as stored
                    if( storedUser == null ) {
                        throw new CollaborationInvalidStateException( "The user does not belong to the workspace." );
                    }
                    // copyUserRights overwrites all twelve right flags on the incoming user object
                    // in place, so the caller's object is changed as well.
                    copyUserRights( storedUser, user );
                }
                DataAccess da = new DataAccess( this.Session );
                // The database row is updated first. The cached list then swaps the stored entry
                // for the incoming object, so later reads see the caller's instance.
                da.Update( user );
                this.Users.Remove( storedUser );
                this.Users.Add( user );
            } else {
                throw new CollaborationInvalidStateException( "The workspace id assigned to the user does not match the workspace." );
            }
        }

        /// <summary>
        /// Add Document to Workspace
        /// </summary>
        /// <param name="doc">Document to Add</param>
        public void AddDocument( Document doc ) {
            // The new item carries only the document ID, type, workspace, adding user and the data
            // source's current time. Its other IDs keep their defaults, and the duplicate check in
            // AddItem compares those as well. AddItem throws before the log entry is written if
            // any check fails.
            WorkspaceItem item = new WorkspaceItem();
            item.DocumentID = doc.ID;
            item.Type = WorkspaceItemType.Document;
            item.WorkspaceID = this.ID;
            item.UserAdded = this.Session.User.ID;
            item.DateAdded = DataSource.GetDataSourceTime( this.Session.DataSourceName );

            this.AddItem( item );

            Logger.LogAddedItem( this.Session, this, doc );
        }

        /// <summary>
        /// Add workview object to Workspace
        /// </summary>
        /// <param name="obj">Workview object to add</param>
        public void AddWorkviewObject( Schema.rmobject obj ) {
            // Follows the same flow as AddDocument, keyed by the object's objectid. AddItem checks
            // WorkviewRights.AddObject for this type.
            WorkspaceItem item = new WorkspaceItem();
            item.WorkviewObjectID = obj.objectid;
            item.Type = WorkspaceItemType.WorkviewObject;
            item.WorkspaceID = this.ID;
            item.UserAdded = this.Session.User.ID;
            item.DateAdded = DataSource.GetDataSourceTime( this.Session.DataSourceName );

            this.AddItem( item );

            Logger.LogAddedItem( this.Session, this, obj );
        }

        /// <summary>
        /// Resolves the ID to its object and hands off to the typed add method. Only Document and
        /// WorkviewObject are accepted; any other type, including Folder and Thread, throws, and so
        /// does an ID that resolves to nothing.
        /// </summary>
        public void AddItem( WorkspaceItemType type, long id ) {
            switch( type ) {
                case WorkspaceItemType.Document:
                    Document doc = Document.FromID( this.Session, id );
                    if( doc == null ) {
                        throw new CollaborationInvalidStateException( "Failed to get document by id." );
                    }
                    AddDocument( doc );
                    break;
                case WorkspaceItemType.WorkviewObject:
                    DataAccess da = new DataAccess( this.Session );
                    Schema.rmobject obj = da.GetWorkviewObjectData( id );
                    if( obj == null ) {
                        throw new CollaborationInvalidStateException( "Failed to get workview object by id." );
                    }
                    AddWorkviewObject( obj );
                    break;
                default:
                    throw new CollaborationInvalidStateException("Invalid workspace item type!");
            }
        }

        /// <summary>
        /// Find takes the workspace ID, type, discussion, document, workview object and folder IDs
        /// in that order, with zeros for the unused ones. A document not found among Items is
        /// ignored, with no error and no log entry.
        /// </summary>
        public void RemoveDocument( Document doc ) {
            WorkspaceItem item = this.Items.Find( this.ID, WorkspaceItemType.Document, 0, doc.ID, 0, 0 );

            if( item != null ) {
                this.RemoveItem( item );
                Logger.LogRemovedItem( this.Session, this, doc );
            }
        }

        public void RemoveWorkviewObject( Schema.rmobject obj ) {
            WorkspaceItem item = this.Items.Find( this.ID, WorkspaceItemType.WorkviewObject, 0, 0, obj.objectid, 0 );
            if( item != null ) {
                this.RemoveItem( item );
                Logger.LogRemovedItem( this.Session, this, obj );
            }
        }

        /// <summary>
        /// Folders are removed by ID through RemoveFolder, while documents and objects are first
        /// resolved and must exist. The dirty flag at the end is reached only when the removal did
        /// not throw.
        /// </summary>
        public void RemoveItem( WorkspaceItemType type, long id ) {
            switch( type ) {
                case WorkspaceItemType.Document:
                    Document doc = Document.FromID( this.Session, id );
                    if( doc == null ) {
                        throw new CollaborationInvalidStateException( "Failed to get document by id." );
                    }
                    RemoveDocument( doc );
                    break;
                case WorkspaceItemType.WorkviewObject:
                    DataAccess da = new DataAccess( this.Session );
                    Schema.rmobject obj = da.GetWorkviewObjectData( id );
                    if( obj == null ) {
                        throw new CollaborationInvalidStateException( "Failed to get workview object by id." );
                    }
                    RemoveWorkviewObject( obj );
                    break;
                case WorkspaceItemType.Folder:
                    RemoveFolder( id );
                    break;
                default:
                    throw new CollaborationInvalidStateException("Invalid workspace item type!");
            }
            this._isItemsDirty = true;
        }

        /// <summary>
        /// Returns all discussion threads (and contained posts) in these workspace is XML format.
        /// </summary>
        /// <returns>XML formatted posts</returns>
        public string GetDiscussionThreadsAsXML() {
            // Fetches every post in the workspace. getPostsAsXML then filters them and returns an
            // empty string when the caller lacks read rights.
            DataAccess da = new DataAccess( this.Session );
            PostList posts = da.GetAllPostsForWorkspace( this.ID );
            return getPostsAsXML( this, posts );
        }

        /// <summary>
        /// Returns all posts for specified discussion thread in XML format.
        /// </summary>
        /// <param name="discussionThreadId">ID of the discussion thread</param>
        /// <returns>XML-formatted posts</returns>
        public string GetDiscussionThreadAsXML( long discussionThreadId ) {
            // Follows the same flow for a single thread, so every post shares the thread that
            // getPostsAsXML uses for its attachment lookup.
            DataAccess da = new DataAccess( this.Session );
            PostList posts = da.GetAllPostsForWorkspace( this.ID, discussionThreadId );
            return getPostsAsXML( this, posts );
        }

        /// <summary>
        /// Deactivate (close) a workspace.
        /// </summary>
        public void Deactivate() {
            // Allowed for workspace administrators and for user IDs 1 and 2. Writing 1 to the
            // record's active column is what makes Active read false; the record is then saved and
            // the closure logged.
            long uid = Session.User.ID;
            if( Utils.CheckWorkspaceRights( this.Session.User, this, WorkspaceRights.Administration )
                || uid == 1 || uid == 2 ) {
                this.dataObject.active = 1;
                new DataAccess( this.Session ).Update( this );
                Logger.LogWorkspaceDeactivated( this.Session, this );
            } else {
                throw new CollaborationInsufficientRightsException( string.Format( "The {0} user does not have sufficient rights to close the workspace.", this.Session.User.Name ) );
            }
        }

        /// <summary>
        /// Writing 0 makes Active read true again. Neither Deactivate nor Reactivate checks Active
        /// first, so repeating either call rewrites and logs the same state.
        /// </summary>
        public void Reactivate() {
            long uid = this.Session.User.ID;
            if( Utils.CheckWorkspaceRights( this.Session.User, this, WorkspaceRights.Administration )
                || uid == 1 || uid == 2 ) {
                // Reactivate the workspace
                this.dataObject.active = 0;
                new DataAccess( this.Session ).Update( this );
                Logger.LogWorkspaceActivated( this.Session, this );
            } else {
                throw new CollaborationInsufficientRightsException( string.Format( "The {0} user does not have sufficient rights to reopen the workspace.", this.Session.User.Name ) );
            }
        }

        /// <summary>
        /// Move a workspace item into the specified folder, or into the root if no folder is given.
        /// </summary>
        /// <param name="itemType">Type of the item to move</param>
        /// <param name="itemId">ID of the item to move</param>
        /// <param name="toFolderId">Folder ID of the destination, 0 for the root</param>
        /// <returns>If successful, the item that was moved is returned.</returns>
        public WorkspaceItem MoveItem( WorkspaceItemType itemType, long itemId, long toFolderId ) {
            // Only an open workspace accepts moves. The item is looked up with its ID in the Find
            // slot that matches its type. Only folder moves require Folder rights here. An unknown
            // type leaves item null, which ends in the not-found exception.
            WorkspaceItem item = null;
            if( this.Active ) {
                // find the item to move
                switch( itemType ) {
                    case WorkspaceItemType.Document:
                        item = this.Items.Find( this.ID, itemType, 0, itemId, 0, 0 );
                        break;
                    case WorkspaceItemType.Folder:
                        Utils.AssertWorkspaceRights( Session.User, this, WorkspaceRights.Folder );
                        item = this.Folders.Find( this.ID, itemType, 0, 0, 0, itemId );
                        break;
                    case WorkspaceItemType.Thread:
                        item = this.Items.Find( this.ID, itemType, itemId, 0, 0, 0 );
                        break;
                    case WorkspaceItemType.WorkviewObject:
                        item = this.Items.Find( this.ID, itemType, 0, 0, itemId, 0 );
                        break;
                    default:
                        break;
                }

                if( item != null ) {
                    // find the folder to move it in to
                    // or place it in the root if no folder is selected
                    if( toFolderId != 0 ) {
                        // The destination must be a folder of this workspace. A moved folder is
                        // checked for a case-insensitive name clash among the destination's direct
                        // subfolders, and it is rejected when the destination is the folder
                        // itself.
                        WorkspaceItem toItem = this.Folders.Find( this.ID, WorkspaceItemType.Folder, 0, 0, 0, toFolderId );
                        if( toItem != null ) {
                            if( item.Type == WorkspaceItemType.Folder ) {
                                this.checkForSameNameFolder( item.ItemName, toFolderId );

                                if( item.FolderID == toItem.FolderID ) {
                                    throw new CollaborationInvalidStateException( "Folder cannot be placed in itself." );
                                }
                            }
                            // everything checks out including security, go ahead and move the item
                            item.InFolderID = toItem.FolderID;
                        } else {
                            throw new CollaborationInvalidStateException( "Folder to move the WorkspaceItem into cannot be found in the workspace." );
                        }
                    } else {
                        // Make sure there are no name clashes in the root folder
                        if( item.Type == WorkspaceItemType.Folder ) {
                            this.checkForSameNameFolder( item.ItemName, toFolderId );
                        }
                        // InFolderID 0 denotes the root, matching a toFolderId of 0 and the root
                        // level that CreateFolder(name) uses.
                        item.InFolderID = 0;
                    }

                    // update the db
                    DataAccess da = new DataAccess( this.Session );
                    // The item is the cached instance and is changed in place before the database
                    // write. The dirty flag then makes the next read reload Items and Folders.
                    da.Update( item );
                    this._isItemsDirty = true;
                } else {
                    throw new CollaborationInvalidStateException( "WorkspaceItem to move cannot be found in the workspace." );
                }
            } else {
                throw new CollaborationWorkspaceClosedException( "This workspace is closed. No new items can be added." );
            }
            return item;
        }

        /// <summary>
        /// Create a root level folder in the workspace with the specified name.
        /// </summary>
        /// <param name="name">Name of new folder</param>
        /// <returns>WorkspaceItem of Type Folder if successful</returns>
        public WorkspaceItem CreateFolder( string name ) {
            return CreateFolder( name, 0 );
        }

        /// <summary>
        /// Create a new folder with the specified name and in the specified parent folder.
        /// </summary>
        /// <param name="name">Name of new folder</param>
        /// <param name="inFolderId">Folder ID of parent</param>
        /// <returns>WorkspaceItem of Type Folder if successful</returns>
        public WorkspaceItem CreateFolder( string name, long inFolderId ) {
            // Requires an open workspace and Folder rights, and rejects a name already used,
            // ignoring letter case, by a direct subfolder of the parent. DataAccess creates the
            // folder item at the root when inFolderId is 0, or under the found parent otherwise.
            // The result then goes through AddItem, which repeats the open-state and rights
            // checks, checks for duplicates, inserts the item and marks the lists dirty.
            WorkspaceItem wfolder = null;

            if( this.Active ) {
                Utils.AssertWorkspaceRights( this.Session.User, this, WorkspaceRights.Folder );

                // make sure there are no folders in this folder with the same name
                checkForSameNameFolder( name, inFolderId );

                DataAccess da = new DataAccess( this.Session );

                // create the folder, beginning with the destination folder specifications
                if( inFolderId == 0 ) {
                    wfolder = da.CreateFolder( name, this, null );
                } else {
                    WorkspaceItem inFolder = this.Folders.Find( this.ID, WorkspaceItemType.Folder, 0, 0, 0, inFolderId );
                    if( inFolder != null ) {
                        wfolder = da.CreateFolder( name, this, inFolder );
                    } else {
                        throw new CollaborationInvalidStateException( "The folder was not found in workspace." );
                    }
                }
                this.AddItem( wfolder );
            } else {
                throw new CollaborationWorkspaceClosedException( "This workspace is closed. No new items can be added." );
            }
            return wfolder;
        }

        /// <summary>
        /// Rename the specified folder.
        /// </summary>
        /// <param name="name">The new name of the folder</param>
        /// <param name="folderId">Folder ID of folder to be renamed</param>
        /// <returns>Copy of the WorkspaceItem that had the name update.</returns>
        public WorkspaceItem RenameFolder( string name, int folderId ) {
            // The folder must be in Folders, and the new name must not clash, ignoring case, with
            // any folder that shares its parent. On success the cached item's name is updated and
            // the lists are marked for reload.
            WorkspaceItem item = null;

            if( this.Active ) {
                Utils.AssertWorkspaceRights( this.Session.User, this, WorkspaceRights.Folder );

                // make sure there are no folders in this folder with the same name
                item = this.Folders.Find( this.ID, WorkspaceItemType.Folder, 0, 0, 0, folderId );
                if( item != null ) {
                    this.checkForSameNameFolder( name, item.InFolderID );

                    DataAccess da = new DataAccess( this.Session );

                    // The folder record is loaded by FolderID. An ID of 0 in the result is treated
                    // as not found.
                    WorkspaceFolder folder = da.GetWorkspaceFolderById( item.FolderID );
                    if( folder.ID != 0 ) {
                        folder.Name = name;
                        da.Update( folder );
                        item.ItemName = folder.Name;
                        // the items list has changed
                        this._isItemsDirty = true;
                    } else {
                        throw new CollaborationInvalidStateException( "The folder was not found in workspace." );
                    }
                } else {
                    throw new CollaborationInvalidStateException( "The folder does not exist in this workspace." );
                }
            } else {
                throw new CollaborationWorkspaceClosedException( "This workspace is closed. No new items can be added." );
            }
            return item;
        }

        /// <summary>
        ///  Removes the folder together with its contents. Threads in the folder are placed in the root.
        /// </summary>
        /// <param name="folderId">Folder ID of the folder to remove</param>
        public void RemoveFolder( long folderId ) {
            // Requires Folder rights and a folder known to this workspace. RemoveFolderTree
            // handles the contents first and deletes the folder record. The folder's own workspace
            // item is removed afterwards, which checks the open state and Folder rights again.
            Utils.AssertWorkspaceRights( this.Session.User, this, WorkspaceRights.Folder );

            WorkspaceItem wfolder = this.Folders.Find( this.ID, WorkspaceItemType.Folder, 0, 0, 0, folderId );
            if( wfolder != null ) {
                DataAccess da = new DataAccess( this.Session );
                // remove all its contents
                RemoveFolderTree( folderId, da );
                this.RemoveItem( wfolder );
            } else {
                throw new CollaborationInvalidStateException( "The folder was not found in workspace." );
            }
        }

        /// <summary>
        /// Get a list of all WorkspaceItems that are contained in the ID specifed. 
        /// </summary>
        /// <param name="inFolderId">The ID of the folder to get the contents of.</param>
        /// <returns>Copy of the WorkspaceItemList</returns>
        public WorkspaceItemList GetWorkspaceItemsInFolder( long inFolderId ) {
            // Returns a new list holding the cached item objects whose InFolderID matches; passing
            // 0 gives the root-level items. When the items came from the database, subfolders are
            // included as well.
            WorkspaceItemList list = new WorkspaceItemList();

            foreach( WorkspaceItem item in this.Items ) {
                if( item.InFolderID == inFolderId ) {
                    list.Add( item );
                }
            }
            return list;
        }

        /// <summary>
        /// Get a list of all folders that are contained in the ID specifed. 
        /// </summary>
        /// <param name="inFolderId">The ID of the folder to get the contents of.</param>
        /// <returns>Copy of the WorkspaceItemList</returns>
        public WorkspaceItemList GetFoldersInFolder( long inFolderId ) {
            // Applies the same filter to Folders only. checkForSameNameFolder uses it to find
            // sibling folders.
            WorkspaceItemList list = new WorkspaceItemList();

            foreach( WorkspaceItem item in this.Folders ) {
                if( item.InFolderID == inFolderId ) {
                    list.Add( item );
                }
            }
            return list;
        }
        #endregion

        #region Internal Helpers
        /// <summary>
        /// Checks run in a fixed order, each throwing its own exception: open workspace, add rights
        /// for the item's type, matching workspace ID, then no existing entry with the same six
        /// identifying fields. Folders are searched in Folders and everything else in Items. On
        /// success the row is inserted, the lists are marked dirty and doItemAdded sends any
        /// notifications.
        /// </summary>
        internal void AddItem( WorkspaceItem item ) {
            if( this.Active ) {
                if( this.hasAddItemRights( item.Type ) ) {
                    if( this.ID == item.WorkspaceID ) {
                        WorkspaceItem tmpItem = null;
                        if( item.Type == WorkspaceItemType.Folder ) {
                            tmpItem = this.Folders.Find( item.WorkspaceID, item.Type, item.DiscussionID, item.DocumentID, item.WorkviewObjectID, item.FolderID );
                        } else {
                            tmpItem = this.Items.Find( item.WorkspaceID, item.Type, item.DiscussionID, item.DocumentID, item.WorkviewObjectID, item.FolderID );
                        }

                        if( tmpItem == null ) {
                            DataAccess da = new DataAccess( this.Session );
                            da.Insert( item );
                            this._isItemsDirty = true;

                            // Notification runs after the insert, so an exception raised there
                            // leaves the item stored.
                            this.doItemAdded( item );
                        } else {
                            throw new CollaborationItemExistsException( "The item already belongs to the workspace." );
                        }
                    } else {
                        throw new CollaborationInvalidStateException( "The workspace id assigned to the item does not match the workspace." );
                    }
                } else {
                    throw new CollaborationInsufficientRightsException( "This user does not have sufficient rights to add workspace items." );
                }
            } else {
                throw new CollaborationWorkspaceClosedException( "This workspace is closed. No new items can be added." );
            }
        }

        /// <summary>
        /// Runs the same checks as the internal AddItem except the duplicate search: open
        /// workspace, remove rights for the type (never granted for threads) and matching workspace
        /// ID; then the row is deleted. The cached lists and the dirty flag are left as they are;
        /// RemoveItem(type, id) sets the flag afterwards.
        /// </summary>
        private void RemoveItem( WorkspaceItem item ) {
            if( this.Active ) {
                if( this.hasRemoveItemRights( item.Type ) ) {
                    if( this.ID == item.WorkspaceID ) {
                        DataAccess da = new DataAccess( this.Session );
                        da.Delete( item );
                    } else {
                        throw new CollaborationInvalidStateException( "The workspace id assigned to the item does not match the workspace." );
                    }
                } else {
                    throw new CollaborationInsufficientRightsException( "This user does not have sufficient rights to remove workspace items." );
                }
            } else {
                throw new CollaborationWorkspaceClosedException( "This workspace is closed. No new items can be added." );
            }
        }

        /// <summary>
        /// Replaces the cached member list without touching the database or checking rights.
        /// Passing null makes the Users getter reload from the database on the next read when a
        /// Session exists.
        /// </summary>
        internal void SetUsers( WorkspaceUserList users ) {
            this._users = users;
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Copies only the twelve right flags. Preference and notification flags on the target keep
        /// their own values.
        /// </summary>
        private static void copyUserRights( WorkspaceUser source, WorkspaceUser target ) {
            target.HasAdministrationRights = source.HasAdministrationRights;
            target.HasFolderRights = source.HasFolderRights;
            target.HasAddDocumentRights = source.HasAddDocumentRights;
            target.HasViewDocumentRights = source.HasViewDocumentRights;
            target.HasRemoveDocumentRights = source.HasRemoveDocumentRights;
            target.HasModifyDocumentRights = source.HasModifyDocumentRights;
            target.HasAddObjectRights = source.HasAddObjectRights;
            target.HasViewObjectRights = source.HasViewObjectRights;
            target.HasRemoveObjectRights = source.HasRemoveObjectRights;
            target.HasReadThreadRights = source.HasReadThreadRights;
            target.HasReplyThreadRights = source.HasReplyThreadRights;
            target.HasPostNewThreadRights = source.HasPostNewThreadRights;
        }

        /// <summary>
        /// Chooses the channel by the recipient's email address. Without one, an internal message
        /// is built and sent at once, with attachments added by document ID. With one, an email
        /// request is built and queued rather than sent directly, and only when it has a recipient.
        /// </summary>
        private void sendNotification( UserInfo recipient, string subject, string body, List<long> attachments ) {
            if( string.IsNullOrEmpty( recipient.EmailAddress ) ) {
                // if there is no email address, then is an OnBase user we can send an internal message to
                ISendInternalMailMessage msg = InternalMailMessage.NewMessage( Session );
                msg.AddRecipient( RecipientType.User, recipient.ID );
                msg.Subject = subject;
                msg.Body = body;

                if( attachments != null ) {
                    foreach( long attach in attachments ) {
                        msg.AttachDocument( attach );
                    }
                }

                msg.Send();
            } else {
                // create email request object to send
                EmailRequest req = new EmailRequest( "", null, "", "", null, System.Net.Mail.MailPriority.Normal );
                req.AddRecipient( recipient.EmailAddress, EmailRecipientType.To );
                req.Subject = subject;
                req.Body = body;

                if( attachments != null ) {
                    foreach( long attach in attachments ) {
                        req.AddAttachment( attach );
                    }
                }

                if( req.HasRecipients ) {
                    EmailRequest.Enqueue( Session, req );
                }
            }
        }

        /// <summary>
        /// Only document items trigger notifications. The document must exist, or the method throws
        /// even though the item is already inserted. Each member with NotifyDocument set who is
        /// found among the data source's active users gets a message. The one-element attachment
        /// list is shared across recipients and passed only to members with AttachDocument set.
        /// </summary>
        private void doItemAdded( WorkspaceItem workspaceitem ) {
            // notify the users if they want to be notified of item additions
            if( workspaceitem.Type == WorkspaceItemType.Document ) {
                // do nothing for non document items right now

                List<long> attach = new List<long>();
                attach.Add( workspaceitem.DocumentID );

                UserInfoList uil = UserInfoList.GetCachedUserInfo( this.Session.DataSourceName ).ActiveUsers;
                Document doc = Document.FromID( this.Session, workspaceitem.DocumentID );
                if( doc == null ) {
                    throw new CollaborationInvalidStateException( "Failed to get document by id." );
                }
                // The subject joins the default collaboration subject, the localized word for
                // workspace and the workspace name, giving "<subject>; <workspace>: Budget" for a
                // workspace named Budget.
                string subject = string.Format( "{0}; {1}: {2}", Strings.GetString( "STR_RC_DEFAULT_COLLAB_SUBJECT" ), Strings.GetString( "STR_RC_WORKSPACE" ),
                    this.Name );
                for( int i = 0; i < this.Users.Count; i++ ) {
                    WorkspaceUser wu = this.Users[i];
                    if( wu.NotifyDocument ) {
                        UserInfo rec = uil.Find( wu.UserID );
                        if( rec != null ) {
                            StringBuilder body = new StringBuilder();
                            // Body layout: the document notice formatted with the document's
                            // localized name and the workspace name, then a blank line, then the
                            // attachment note and another blank line when attaching, then the
                            // no-reply line.
                            body.AppendFormat( Strings.GetString( "STR_RC_DOCNOTIFY_MESSAGE" ), doc.NameLocalized, this.Name );
                            body.AppendLine();
                            body.AppendLine();

                            if( wu.AttachDocument ) {
                                body.AppendLine( Strings.GetString( "STR_RC_DOCATTACH_MESSAGE" ) );
                                body.AppendLine();
                            }

                            body.AppendLine( Strings.GetString( "STR_RC_NOREPLY" ) );

                            this.sendNotification( rec, subject, body.ToString(), wu.AttachDocument ? attach : null );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the item type to the right that is checked: AddDocument for documents, PostNew for
        /// threads, AddObject for workview objects and Folder for folders. Any other type gets no
        /// rights.
        /// </summary>
        private bool hasAddItemRights( WorkspaceItemType itemType ) {
            bool hasRights = false;
            switch( itemType ) {
                case WorkspaceItemType.Document:
                    hasRights = Utils.CheckDocumentRights( this.Session.User, this, DocumentRights.AddDocument );
                    break;
                case WorkspaceItemType.Thread:
                    hasRights = Utils.CheckThreadRights( this.Session.User, this, ThreadRights.PostNew );
                    break;
                case WorkspaceItemType.WorkviewObject:
                    hasRights = Utils.CheckWorkviewRights( Session.User, this, WorkviewRights.AddObject );
                    break;
                case WorkspaceItemType.Folder:
                    hasRights = Utils.CheckWorkspaceRights( Session.User, this, WorkspaceRights.Folder );
                    break;
                default:
                    hasRights = false;
                    break;
            }
            return hasRights;
        }

        /// <summary>
        /// Removal uses RemoveDocument and RemoveObject in the same way, but threads are always
        /// refused. RemoveItem would throw for a thread, and RemoveFolderTree moves threads to the
        /// root rather than removing them.
        /// </summary>
        private bool hasRemoveItemRights( WorkspaceItemType itemType ) {
            bool hasRights = false;
            switch( itemType ) {
                case WorkspaceItemType.Document:
                    hasRights = Utils.CheckDocumentRights( this.Session.User, this, DocumentRights.RemoveDocument );
                    break;
                case WorkspaceItemType.Thread:
                    // There are not enough rights for removing a thread right now
                    hasRights = false;
                    break;
                case WorkspaceItemType.WorkviewObject:
                    hasRights = Utils.CheckWorkviewRights( this.Session.User, this, WorkviewRights.RemoveObject );
                    break;
                case WorkspaceItemType.Folder:
                    hasRights = Utils.CheckWorkspaceRights( Session.User, this, WorkspaceRights.Folder );
                    break;
                default:
                    hasRights = false;
                    break;
            }
            return hasRights;
        }

        /// <summary>
        /// Without Read thread rights the result is an empty string. Otherwise posts are filtered
        /// unless GetThreadSecuritySettings returns true: posts without UseSecurity always pass,
        /// and secured posts pass for their author or for users in the thread's security list.
        /// Attachments are fetched for the thread of the first remaining post; with no posts left
        /// they stay null.
        /// </summary>
        private string getPostsAsXML( Workspace workspace, PostList posts ) {
            string xml = string.Empty;

            if( Utils.CheckThreadRights( Session.User, this, ThreadRights.Read ) ) {
                DataAccess da = new DataAccess( this.Session );

                // filter out items not in this workspace and items that the user has insufficient rights to see
                long uid = this.Session.User.ID;
                PostList filteredPosts = new PostList();

                // Do not filter out posts for administrators
                if( !Utils.GetThreadSecuritySettings( this.Session ) ) {
                    foreach( Post post in posts ) {
                        if( post.UseSecurity ) {
                            // if they're not the user then check if they're in the discussion thread list
                            bool showPost = false;
                            if( post.UserID == uid ) {
                                showPost = true;
                            } else {
                                // The thread's security list is queried separately for each
                                // secured post that the caller did not write.
                                if( da.GetDiscussionThreadSecurity( post.PostThreadID ).Find( post.PostThreadID, uid, false ) != null ) {
                                    showPost = true;
                                }
                            }

                            if( showPost ) {
                                filteredPosts.Add( post );
                            }
                        } else {
                            // add posts that are not security enabled
                            filteredPosts.Add( post );
                        }
                    }
                } else {
                    // add the posts to the list
                    filteredPosts = posts;
                }

                PostAttachmentList attachments = null;
                if( filteredPosts.Count > 0 ) {
                    Post post = filteredPosts[0];
                    Module m = new Module( this.Session );
                    long threadid = post.PostThreadID;
                    attachments = m.GetPostAttachmentsForThread( workspace, threadid );
                }
                xml = Utils.GetXMLRepresentation( filteredPosts, attachments, this.Session );
            }

            return xml;
        }

        /// <summary>
        /// Sends a welcome only when the new member is among the active cached users. The body is
        /// the membership notice, a blank line and the welcome message. With AttachAllDocuments on,
        /// every Document item is attached and the attachment note is added.
        /// </summary>
        private void notifyNewMembership( WorkspaceUser workspaceUser ) {
            CachedUserInfoProvider uip = UserInfoList.GetCachedUserInfo( this.Session.DataSourceName );
            UserInfo rec = uip.ActiveUsers.Find( workspaceUser.UserID );
            if( rec != null ) {
                String subject = string.Format( "{0}; {1}: {2}", Strings.GetString( "STR_RC_DEFAULT_COLLAB_SUBJECT" ),
                    Strings.GetString( "STR_RC_WORKSPACE" ), this.Name );
                StringBuilder body = new StringBuilder();
                body.AppendFormat( Strings.GetString( "STR_RC_MEMBERNOTIFY_MESSAGE" ), this.Name );
                body.AppendLine();
                body.AppendLine();
                body.Append( this.WelcomeMessage );
                List<long> attach = new List<long>();

                if( this.AttachAllDocuments ) {
                    for( int i = 0; i < this.Items.Count; i++ ) {
                        WorkspaceItem wsitem = this.Items[i];
                        if( wsitem.Type == WorkspaceItemType.Document ) {
                            attach.Add( wsitem.DocumentID );
                        }
                    }

                    // The note depends on Items having any entries of any type, not on how many
                    // documents were collected.
                    if( this.Items.Count > 0 ) {
                        body.AppendLine();
                        body.AppendLine();
                        body.Append( Strings.GetString( "STR_RC_ALLATTACH_MESSAGE" ) );
                    }
                }

                body.AppendLine();
                body.AppendLine();
                body.Append( Strings.GetString( "STR_RC_NOREPLY" ) );

                // The attachment list is passed even when it is empty.
                this.sendNotification( rec, subject, body.ToString(), attach );
            }
        }

        /// <summary>
        /// Turns an attribute row into display values. Column 0 is skipped and column i is paired
        /// with WorkspaceAttributeTypes[i - 1], so the table's column order must match the order of
        /// the attribute types, and the types must be loadable. A null row gives null.
        /// </summary>
        private WorkspaceAttributeValueList getAttributeValuesFromGeneric( GenericDataObject genDO ) {
            if( genDO == null ) {
                return null;
            }

            WorkspaceAttributeValueList attributeValueList = new WorkspaceAttributeValueList();

            for( int i = 1; i < genDO.TableDefinition.Columns.Length; i++ ) {
                Meldanix.Data.ColumnDefinition col = genDO.TableDefinition.Columns[i];
                WorkspaceAttribute attribute = this.WorkspaceAttributeTypes[i - 1];
                String value = "";

                // Stored defaults become empty strings, undoing the substitution done in Update.
                // Integer 0 becomes "", and a date that IsBelviZaNull accepts, or
                // DateTime.MinValue, becomes "". Any other date is formatted with Convert.ToString
                // in the current culture.
                switch( attribute.DataType ) {
                    case AttributeDataType.Integer:
                        value = Convert.ToString( genDO[col.ColumnName] );
                        if( value == "0" )
                            value = "";    // Do not show default 0 to user
                        break;
                    case AttributeDataType.String:
                        value = Convert.ToString( genDO[col.ColumnName] );
                        break;
                    case AttributeDataType.DateTime:
                        DateTime dt = Convert.ToDateTime( genDO[col.ColumnName] );
                        if( BelviZaEmptyTime.IsBelviZaNull( dt ) || dt == DateTime.MinValue ) {   // Do not show default 01/01/1964 to user
                            value = "";
                        } else {
                            value = Convert.ToString( dt );
                        }
                        break;
                    default:
                        break;
                }

                WorkspaceAttributeValue newAttribValue = new WorkspaceAttributeValue( attribute, value );
                // Must include attributes of any value (even default or null/empty).
                attributeValueList.Add( newAttribValue );
            }

            return attributeValueList;
        }

        /// <summary>
        /// Compares the upper-cased names of the direct subfolders of inFolderId with the given
        /// name and throws on the first match, so "Reports" and "REPORTS" clash. Deeper levels are
        /// not searched, and ToUpper uses the current culture.
        /// </summary>
        private void checkForSameNameFolder( string name, long inFolderId ) {
            foreach( WorkspaceItem wi in this.GetFoldersInFolder( inFolderId ) ) {
                if( wi.ItemName.ToUpper().CompareTo( name.ToUpper() ) == 0 ) {
                    throw new CollaborationItemExistsException( "Another folder exists with the same name in destination folder." );
                }
            }
        }

        /// <summary>
        /// Reloads all items from the database and rebuilds _folders from the Folder entries, so
        /// each folder object is shared between both lists. Without a Session nothing changes and
        /// the dirty flag stays set.
        /// </summary>
        private void getWorkspaceItems() {
            if( this.Session != null ) {
                DataAccess da = new DataAccess( this.Session );
                this._items = da.GetWorkspaceItems( this );

                //copy them to the folderlist
                this._folders = new WorkspaceItemList();
                foreach( WorkspaceItem item in this._items ) {
                    if( item.Type == WorkspaceItemType.Folder ) {
                        this._folders.Add( item );
                    }
                }
                this._isItemsDirty = false;
            }
        }

        /// <summary>
        /// Removes depth-first. For each direct entry, a subfolder's contents are cleared
        /// recursively before its own item is removed; threads are moved to the root and saved;
        /// other items go through RemoveItem, which checks rights for their type. The folder record
        /// itself is deleted last. Items is not reloaded during the walk, so each level reads the
        /// same cached list.
        /// </summary>
        private void RemoveFolderTree( long folderId, DataAccess da ) {
            WorkspaceItemList itemList = GetWorkspaceItemsInFolder( folderId );
            // iterate through all the contents, calling recursively
            foreach( WorkspaceItem wItem in itemList ) {
                if( wItem.Type == WorkspaceItemType.Folder ) {
                    // recurse
                    RemoveFolderTree( wItem.FolderID, da );
                    // A subfolder's item is removed only after its contents. An exception anywhere
                    // stops the walk, and the deletions already made stay in place.
                    this.RemoveItem( wItem );
                } else if( wItem.Type == WorkspaceItemType.Thread ) {
                    // place it in the root for threads
                    wItem.InFolderID = 0;
                    da.Update( wItem );
                } else {
                    // remove it for documents etc
                    this.RemoveItem( wItem );
                }
            }
            // loop is done for this folder, lets remove it!
            da.RemoveFolder( folderId );
        }
        #endregion
    }
}
