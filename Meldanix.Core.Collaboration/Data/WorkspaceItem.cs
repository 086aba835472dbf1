/*
 * Exposes a workspace entry record (cbwksitems) held by the session-based base container as typed
 * properties, each reading and writing straight through to base.dataObject. ItemName alone keeps
 * its own state: it looks up a display name from the document, Workview object, discussion thread
 * or folder that Type selects, using Document or DataAccess calls on the Session, and caches the
 * result in itemname. Every property carries XmlAttribute, so serializing an item also reads
 * ItemName and can run these lookups.
 */
using System;

namespace Meldanix.Core.Collaboration.Data
{
    /// <summary>
    /// An entry in a workspace. Type decides which ID is meaningful: DocumentID, WorkviewObjectID,
    /// DiscussionID or FolderID.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"WorkspaceItem", Namespace = @"")]
    public class WorkspaceItem
        : CoreDataObjectContainerSessionBased<FenteLor.cbwksitems>
    {
        /// <summary>
        /// Holds the cached display name, where null means it has not been looked up yet. It lives
        /// only in this object and is never written to the data record.
        /// </summary>
        private string itemname;

        /// <summary>Initializes a new instance of the WorkspaceItem class</summary>
        public WorkspaceItem()
            : base()
        {
            // Starting at null makes the first ItemName read do the lookup.
            itemname = null;
        }

        /// <summary>
        /// Wraps an existing record, so the ID properties report its stored values at once, while
        /// the name is still looked up lazily.
        /// </summary>
        public WorkspaceItem(FenteLor.cbwksitems dataitem)
            : base(dataitem)
        {
            itemname = null;
        }

        #region Public properties

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long WorkspaceID
        {
            get
            {
                // Each ID property reads and writes the wrapped record directly, so changes show
                // through the record and no copy is kept here.
                return base.dataObject.workspacenum;
            }
            set
            {
                base.dataObject.workspacenum = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public WorkspaceItemType Type
        {
            get
            {
                // The stored number is cast without a range check. A value outside
                // WorkspaceItemType comes back as an unnamed enum value, which matches no case in
                // ItemName and leaves the name null.
                return ((WorkspaceItemType)(base.dataObject.typeofitem));
            }
            set
            {
                // Convert.ToInt64 takes the enum's underlying numeric value, which is the inverse
                // of the cast in the getter.
                base.dataObject.typeofitem = System.Convert.ToInt64(value);
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long DiscussionID
        {
            get
            {
                return base.dataObject.threadid;
            }
            set
            {
                base.dataObject.threadid = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long DocumentID
        {
            get
            {
                return base.dataObject.itemnum;
            }
            set
            {
                base.dataObject.itemnum = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long WorkviewObjectID
        {
            get
            {
                return base.dataObject.objectid;
            }
            set
            {
                base.dataObject.objectid = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DateTime DateAdded
        {
            get
            {
                return base.dataObject.dateadded;
            }
            set
            {
                base.dataObject.dateadded = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long UserAdded
        {
            get
            {
                return base.dataObject.useradded;
            }
            set
            {
                base.dataObject.useradded = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public WorkspaceItemSecurityFlags SecurityFlags
        {
            get
            {
                // Combined flags round-trip as one number: the setter stores the OR of the chosen
                // flag values, and this cast restores them without checking which bits are
                // defined.
                return ((WorkspaceItemSecurityFlags)(base.dataObject.securityflags));
            }
            set
            {
                base.dataObject.securityflags = System.Convert.ToInt64(value);
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemName
        {
            get
            {
                // The name is looked up once and cached; the setter overrides it. Types not listed
                // in the switch leave it null, so it is looked up again on every read.
                if (itemname == null)
                {
                    DataAccess da = new DataAccess(Session);

                    switch (Type)
                    {
                        case WorkspaceItemType.Document:
                            Document doc;
                            // Document security checks are suspended only for this lookup, so the
                            // name resolves even for documents the user cannot query.
                            using (this.Session.Security.OverrideDocumentQuerySecurityChecks())
                            {
                                doc = Document.FromID(Session, DocumentID);
                            }

                            // Here a document that cannot be found is an error, unlike a missing
                            // thread, which yields an empty name.
                            if (doc == null)
                                throw new CollaborationInvalidStateException("Failed to get document by id.");

                            // Only the revision and rendition part of the properties is queried,
                            // and its Revisionable value decides whether the revision count prefix
                            // is considered at all.
                            DocumentProperties.RevisionRenditionProperties revisionRenditionInfo = DocumentProperties.GetDocumentProperties(Session, doc, DocumentProperties.QueryFlags.RevisionRenditions).RevisionRenditionInfo;

                            if (revisionRenditionInfo.Revisionable)
                            {
                                using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Revision))
                                {
                                    // Revisionable documents with revisions get a prefix, for
                                    // example "[3] " before the name for three revisions.
                                    if (doc.Revisions.Count > 0)
                                        itemname = "[" + doc.Revisions.Count.ToString() + "]" + " ";
                                }
                            }

                            // Appending to a null string works in C#, so documents without
                            // revisions get just the localized name.
                            itemname += doc.NameLocalized;
                            break;
                        case WorkspaceItemType.WorkviewObject:
                            // For this type only WorkviewObjectID is used to find the record, and
                            // the other ID properties are ignored.
                            FenteLor.rmobject worksObject = da.GetWorkviewObjectData(WorkviewObjectID);
                            itemname = worksObject.rmobjectname;
                            break;
                        case WorkspaceItemType.Thread:
                            DiscussionThread t = da.GetDiscussionThreadByID(DiscussionID);
                            // A missing thread gives an empty string rather than null, so that
                            // result is cached and not looked up again.
                            itemname = t != null ? t.Subject : string.Empty;
                            break;
                        case WorkspaceItemType.Folder:
                            {
                                // wf is dereferenced without a null check, so a missing folder
                                // throws here.
                                WorkspaceFolder wf = da.GetWorkspaceFolderById(FolderID);
                                // A null folder name becomes an empty string, which likewise stops
                                // repeated lookups.
                                itemname = wf.Name != null ? wf.Name : string.Empty;
                                break;
                            }
                    }

                }

                return itemname;
            }
            // Assigning null clears the cache so the next read looks the name up again. Changing
            // Type or an ID alone does not clear it, so the earlier name stays until the setter is
            // used.
            set { itemname = value; }
        }

        /// <summary>
        /// ItemName uses FolderID for the Folder case. InFolderID below is stored in a separate
        /// column and is not read anywhere in this class.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long FolderID
        {
            get
            {
                return base.dataObject.cbfoldernum;
            }
            set
            {
                base.dataObject.cbfoldernum = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long InFolderID
        {
            get
            {
                return base.dataObject.incbfoldernum;
            }
            set
            {
                base.dataObject.incbfoldernum = value;
            }
        }

        #endregion //Public Properties
    }
}
