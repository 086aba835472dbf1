using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Data = Meldanix.Core.Data;
using HydDa = Meldanix.Data;

using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.PlatterManagement;
using Meldanix.Public.Generic;

using Meldanix.Security.Cryptography;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Legacy = Meldanix.Data.Legacy;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// The representation of a Composite document within the current session.
    /// </summary>
    public class CompositeDocument
        : CoreDataObjectContainerSessionBased<Schema.originalfilename>, ILockable
    {
        #region "Static & Public Interface"

        /// <summary>
        /// Add relationship information for a previously stored document.
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="doc">the <see cref="Document"/></param>
        /// <param name="filepath">the relation path which is the name and path of the document's prima source</param>
        /// <param name="strippedpath">the alias or alternative path of the document's prima source</param>
        /// <param name="scopeid">the scope of the document's prima source</param>
        public static void ScopedStore(Session session, Document doc, string filepath, string strippedpath, long scopeid)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (doc.IsNew)
            {
                throw new InvalidOperationException("Can not create a composite document for a document which has not been stored.");
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (String.IsNullOrEmpty(filepath))
            {
                throw new ArgumentException("Invalid file path specified.", nameof(filepath));
            }

            if (String.IsNullOrEmpty(strippedpath))
            {
                throw new ArgumentException("Invalid Stripped Path specified.", nameof(strippedpath));
            }

            if (scopeid < 0)
            {
                throw new ArgumentException("Invalid Scope Id Specified.", nameof(scopeid));
            }

            Meldanix.Core.Data.ICompositeDocumentDataAccess da =
                Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session);

            // Only one original file name row may exist per document, so a second store for the
            // same ID is refused.
            if (da.GetCompositeDocument(doc.ID) != null)
            {
                throw new InvalidOperationException(String.Format("A Composite document with ID# {0} already exists.", doc.ID));
            }

            string path, name, ext;
            // Only the upper-cased directory and name are stored; the extension is dropped.
            SplitPath(filepath, out path, out name, out ext);

            Schema.originalfilename ofile = new Schema.originalfilename();
            ISecurityOverride so = session.Security;
            List<DocumentPrivilege> privs = new List<DocumentPrivilege>
            {
                DocumentPrivilege.Retrieve,
                DocumentPrivilege.ViewLatestRevisionOnly
            };
            // Get the file type number of the default rendition of the latest revision of the document.
            // This has to use override security since this user may not have the privilege to retrieve pages,
            // but must be able to determine the file type number.
            // Since the revision number of a renditon is always 1, there is no need to pass it in to DefaultRenditionOfLatestRevision.
            using (so.OverrideDocumentTypePrivilegeChecks(privs))
            {
                // The file type is read inside the override scope, and the scope ends before the
                // other fields are set.
                ofile.filetypenum = doc.DefaultRenditionOfLatestRevision.FileType.ID;
            }
            ofile.itemnum = doc.ID;
            ofile.ofilename = name;
            ofile.originalfilepath = path;
            ofile.strippedpath = strippedpath;
            ofile.cadscopenum = scopeid;
            ofile.itemtypenum = doc.DocumentTypeID;

            da.Insert(ofile);
        }

        /// <summary>
        /// Establishes a composite document for a previously stored document.
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="doc">the document</param>
        /// <param name="filepath">the full file path</param>
        [Obsolete("Replaced by 'ScopedStore' [12.0]", true)]
        public static void Store(Session session, Document doc, string filepath)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (doc.IsNew)
            {
                throw new InvalidOperationException("Can not create a composite document for a document which has not been stored.");
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (String.IsNullOrEmpty(filepath))
            {
                throw new ArgumentException("Invalid file path specified.", nameof(filepath));
            }

            Meldanix.Core.Data.ICompositeDocumentDataAccess da =
                Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session);

            if (da.GetCompositeDocument(doc.ID) != null)
            {
                throw new InvalidOperationException(String.Format("A Composite document with ID# {0} already exists.",
                                       doc.ID));
            }

            string path, name, ext;
            SplitPath(filepath, out path, out name, out ext);

            Schema.originalfilename ofile = new Schema.originalfilename();
            ISecurityOverride so = session.Security;
            List<DocumentPrivilege> privs = new List<DocumentPrivilege>();
            privs.Add(DocumentPrivilege.Retrieve);
            privs.Add(DocumentPrivilege.ViewLatestRevisionOnly);
            // Get the file type number of the default rendition of the latest revision of the document.
            // This has to use override security since this user may not have the privilege to retrieve pages,
            // but must be able to determine the file type number.
            // Since the revision number of a renditon is always 1, there is no need to pass it in to DefaultRenditionOfLatestRevision.
            using (so.OverrideDocumentTypePrivilegeChecks(privs))
            {
                ofile.filetypenum = doc.DefaultRenditionOfLatestRevision.FileType.ID;
            }
            ofile.itemnum = doc.ID;
            ofile.ofilename = name;
            ofile.originalfilepath = path;
            ofile.itemtypenum = doc.DocumentTypeID;

            da.Insert(ofile);
        }

        /// <summary>
        /// Create a <see cref="CompositeDocument"/> from the specified <see cref="Document"/> ID.
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="ID">the ID of a previously stored <see cref="Document"/></param>
        /// <param name="allowNonCompositeID">set true to return null if the non-composite document id is passed</param>
        /// <param name="markupOnlyDocument">set to true to return a document which is ONLY a markup document (not a composite document)</param>
        /// <returns>the composite document</returns>
        public static CompositeDocument FromID(Session session, long ID, bool allowNonCompositeID = false, bool markupOnlyDocument = false)
        {
            if (ID <= 0)
            {
                throw new ArgumentException("Invalid Composite Document ID specified", nameof(ID));
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            HydDa.StaticQuery.AggregateDataObject j =
                Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session).GetCompositeDocument(ID);

            if(j == null)
            {
                // With no composite row, markupOnlyDocument comes first and returns a bare
                // instance loaded by document ID. allowNonCompositeID returns null only when
                // markupOnlyDocument is false.
                if (markupOnlyDocument)
                {
                    return new CompositeDocument(session, ID);
                }
                else if (allowNonCompositeID)
                {
                    return null;
                }
                else
                {
                    throw new ArgumentException(String.Format("Composite Document with ID# {0} does not exist", ID), nameof(ID));
                }
            }

            return new CompositeDocument(session, j, false);
        }

        /// <summary>
        /// Create a <see cref="CompositeDocument"/> from the specified <see cref="Document"/> path.
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="fullpath">the path of a previously stored <see cref="Document"/></param>
        [Obsolete("Replaced by 'FromScopedName' [12.0]", true)]
        public static CompositeDocument FromPath(Session session, string fullpath)
        {
            if (String.IsNullOrEmpty(fullpath))
            {
                throw new ArgumentException("Invalid Composite Document path specified", nameof(fullpath));
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            string path, name, ext;
            SplitPath(fullpath, out path, out name, out ext);

            HydDa.StaticQuery.AggregateDataObject ado =
                Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session).GetCompositeDocument(path, name, 0);
            if(ado == null)
            {
                throw new ArgumentException(String.Format("Composite Document with file path '{0}' does not exist",
                                            fullpath), nameof(fullpath));
            }
            return new CompositeDocument(session, ado, false);
        }

        /// <summary>
        /// Create a <see cref="CompositeDocument"/> from the specified file name, stripped path and scope.
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="filename">the file name of a previously stored <see cref="Document"/></param>
        /// <param name="strippedpath">the stripped path</param>
        /// <param name="scopeid">the scope</param>
        /// <returns>the composite document</returns>
        public static CompositeDocument FromScopedName(Session session, string filename, string strippedpath, long scopeid)
        {
            if (String.IsNullOrEmpty(filename))
            {
                throw new ArgumentException("Invalid Composite Document filename specified", nameof(filename));
            }

            if (String.IsNullOrEmpty(strippedpath))
            {
                throw new ArgumentException("Invalid Composite Document strippedpath specified", nameof(strippedpath));
            }

            if (scopeid < 0)
            {
                throw new ArgumentException("Invalid Scope specified", nameof(scopeid));
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            string path, name, ext;
            // Only the name part of filename is used; any directory in it is ignored, and the
            // stripped path stands in for it.
            SplitPath(filename, out path, out name, out ext);

            HydDa.StaticQuery.AggregateDataObject ado =
                Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session).GetCompositeDocument(strippedpath, name, scopeid);
            if (ado == null)
            {
                throw new ArgumentException(String.Format("Composite Document with filename '{0}', strippedpath '{1}', and scopeid '{2}' does not exist",
                                            filename, strippedpath, scopeid), "Composite Document");
            }
            return new CompositeDocument(session, ado, false);
        }

        /// <summary>
        /// Create a <see cref="CompositeDocument"/> from the specified <see cref="Document"/> name.
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="name">the name of a previously stored <see cref="Document"/></param>
        [Obsolete("Replaced by 'FromScopedName' [12.0]", true)]
        public static CompositeDocument FromName(Session session, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Invalid Composite Document name specified", "fullname");
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            HydDa.StaticQuery.AggregateDataObject ado =
                Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session).GetCompositeDocument(name);
            if(ado == null)
            {
                throw new ArgumentException(String.Format("Composite Document with name '{0}' does not exist",
                                            name), nameof(name));
            }
            return new CompositeDocument(session, ado, false);
        }

        /// <summary>
        /// Get a list of CDOCBlockXAttr Element objects for all the blocks
        /// of the composite document. Used for parent/child relationships.
        /// </summary>
        /// <param name="session">The current session/environment</param>
        /// <param name="docTypeID">The document type ID</param>
        public static List<Element> GetBlockAttributes(Session session, long docTypeID)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (docTypeID <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(docTypeID), "Document type ID must be a positive integer");
            }

            // The lookup filters by what the session may see, so a null result means either an
            // unknown type ID or no rights to it.
            DocumentType dt = DocumentType.GetDocumentTypes(session).Find((long)docTypeID);

            if (dt == null)
            {
                throw new InvalidOperationException(String.Format(@"Invalid Document Type ID# {0} specified or user does not 
                                    have adequate rights to the document type.", docTypeID));
            }

            // Get the information.
            DocumentTypeExtensionHandler dtExHandler = DocumentTypeExtensionHandler
                .GetDocumentTypeExtensionHandler(session.DataSourceName);

            List<DocumentTypeExtensionHandler.DoctypeXBlockAttr> blkAttrs = dtExHandler.
                GetExtensionInfo<DocumentTypeExtensionHandler.DoctypeXBlockAttr>(dt.ID, dt.RevisionID, (long)0);

            List<Element> output = new List<Element>();

            // Convert the information to standard Meldanix.Types elements
            ElementBuilder<DocumentTypeExtensionHandler.DoctypeXBlockAttr> eleBilder =
                ElementBuilderFactory.GetElementBuilder<DocumentTypeExtensionHandler.DoctypeXBlockAttr>();

            foreach (DocumentTypeExtensionHandler.DoctypeXBlockAttr attr in blkAttrs)
            {
                output.Add(eleBilder.CreateElement(attr));
            }

            return output;
        }

        /// <summary>
        /// Do not create a composite document by calling this default constructor.
        /// Use one of the static instantiation methods instead.
        /// </summary>
        /// <seealso cref="CompositeDocument.Store(Session, Document, string)"/>
        /// <seealso cref="CompositeDocument.FromPath(Session, string)"/>
        /// <seealso cref="CompositeDocument.FromID(Session, long, bool, bool)"/>
        [Obsolete]
        public CompositeDocument()
            : base()
        {
        }

        #endregion

        #region "Private data members"

        private Document _doc;
        private Schema.compounditem _citem;
        private CompositeDocumentCollection _children;
        private CompositeDocumentCollection _hierarchy;
        private CompositeDocumentCollection _parents;
        private ElementList _allparents;
        private MarkupCollection _markups;
        private long _lockKeyId;

        #endregion

        #region "Private Constructors"

        // Called from AggregateDataObject, which can be multiple tables.
        // This indicates the table structure for PRIMA, CADSCOPE, and ORIGINAL FILENAME
        // and optionally the COMPOUND ITEM table.
        public CompositeDocument(Session session, HydDa.StaticQuery.AggregateDataObject ado, bool isChild)
            : base()
        {
            Session = session;
            // The original file name row must be present; a null here makes every path and scope
            // property throw later on.
            dataObject = (ado.GetDataObject<Schema.originalfilename>(null));
            // The compound item is read only for children, so documents from lookups are roots,
            // with IsRoot true and ParentID unusable.
            _citem = (isChild) ? ado.GetDataObject<Schema.compounditem>(null) : null;
            _doc = new CoreDocument(session, (ado.GetDataObject<Schema.itemdata>(null)));
        }

        /// <summary>
        /// This builds a markup-only instance with no original file name row and no compound item,
        /// so the file path and scope properties throw on it.
        /// </summary>
        internal CompositeDocument(Session session, long ID)
            : base()
        {
            Session = session;
            var dds = new Data.DocumentDataAccess(session);
            _doc = dds.GetDocumentByID(ID);
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// The Prima source's ItemNumber.
        /// </summary>
        public long ID
        {
            get
            {
                return _doc.ID;
            }
        }

        /// <summary>
        /// The Prima source's <see cref="Document"/>. This can be manipulated through
        /// this instance of Composite Document or through the document object directly.
        /// </summary>
        /// <seealso cref="CompositeDocument.CheckIn"/>
        /// <seealso cref="CompositeDocument.TryCheckOut(out CheckOutItemPersistent.CheckOutStatus)"/>
        public Document Document
        {
            get
            {
                return _doc;
            }
        }

        /// <summary>
        /// The parent <see cref="CompositeDocument"/> ItemNumber.
        /// </summary>
        public long ParentID
        {
            get
            {
                // This throws NullReferenceException on a root document, because only children
                // have a compound item.
                return _citem.itemnum;
            }
        }

        /// <summary>
        /// All the Markup Data contained.
        /// </summary>
        public PageDataList MarkUpData
        {
            get
            {
                loadMarkups();
                PageDataList markupData = new PageDataList();
                foreach (Markup m in _markups)
                {
                    markupData.Add(m.Data);
                }
                return markupData;
            }
        }

        /// <summary>
        /// All the markups.
        /// </summary>
        public MarkupCollection Markups
        {
            get
            {
                loadMarkups();
                return _markups;
            }
        }

        /// <summary>
        /// True if this CompoundDocument is the root document.
        /// This is always false if called on a composite document
        /// obtained from the <see cref="CompositeDocumentCollection"/> returned
        /// from calling <see cref="Hierarchy"/>.
        /// </summary>
        public bool IsRoot
        {
            get
            {
                return _citem == null;
            }
        }

        /// <summary>
        /// A <see cref="CompositeDocumentCollection"/> of child <see cref="CompositeDocument"/> objects.
        /// If no children exists this collection will be empty.
        /// </summary>
        public CompositeDocumentCollection Children
        {
            get
            {
                loadChildren();
                return _children;
            }
        }

        /// <summary>
        /// A <see cref="CompositeDocumentCollection"/> of <see cref="CompositeDocument"/> objects which are the
        /// immediate parents of this composite document. If no parent documents are available
        /// this collection will be empty.
        /// </summary>
        public CompositeDocumentCollection DirectParents
        {
            get
            {
                loadDirectParents();
                return _parents;
            }
        }

        /// <summary>
        /// All the ancestor <see cref="CompositeDocument"/> elements.
        /// </summary>
        public ElementList ParentHierarchy
        {
            get
            {
                loadParentHierarchy();
                return _allparents;
            }
        }

        /// <summary>
        /// A traversal of the Composite document tree, from this node down through the
        /// child relationships using the pre-order technique. In other words,
        /// the root document is first then each child branch from left to right.
        /// This will throw exceptions if an infinite loop is detected.
        /// </summary>
        public CompositeDocumentCollection Hierarchy
        {
            get
            {
                traverseTree();
                return _hierarchy;
            } // get
        } // Hierarchy

        /// <summary>
        /// The default 'prima' path of the original file.
        /// </summary>
        public string OriginalFilePath
        {
            get
            {
                return dataObject.originalfilepath;
            }
        }

        /// <summary>
        /// The stripped file name.
        /// </summary>
        public string FileName
        {
            get
            {
                return dataObject.ofilename;
            }
        }

        /// <summary>
        /// The path of the specific relation.
        /// </summary>
        public string RelationFilePath
        {
            get
            {
                // A root document, or a relation with no path of its own, falls back to the
                // original file path.
                if (_citem == null || string.IsNullOrEmpty(_citem.relationpath))
                {
                    return dataObject.originalfilepath;
                }
                return _citem.relationpath;
            }
        }

        /// <summary>
        /// The 'stripped' path.
        /// </summary>
        public string StrippedPath
        {
            get
            {
                return dataObject.strippedpath;
            }
        }

        /// <summary>
        /// Returns the Cadscope (or 'Primaryaccess' id) of the document.
        /// </summary>
        public long ScopeId
        {
            get
            {
                return dataObject.cadscopenum;
            }
        }

        #endregion

        #region "Document Methods"

        /// <summary>
        /// Attempts to check out the prima source document.
        /// </summary>
        public bool TryCheckOut(out CheckOutItemPersistent.CheckOutStatus status)
        {
            CheckOutItemPersistent item = null;
            if (CheckOutItemPersistent.TryCheckOut(Session, _doc, string.Empty, out item, out status,
                CheckOutItemPersistent.CheckOutItemType.Standard))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks in the prima source document if it is checked out.
        /// </summary>
        public void CheckIn()
        {
            CheckOutItemPersistent checkOutItem;

            if (CheckOutItemPersistent.TryGetCheckOutItem(Session, _doc, out checkOutItem))
                checkOutItem.CheckIn(string.Empty);
        }

        /// <summary>
        /// Update the various document properties without creating a new revision. The
        /// document <see cref="CompositeDocument.TryCheckOut(out CheckOutItemPersistent.CheckOutStatus)">must be checked out</see> prior
        /// to calling this method.
        /// </summary>
        public void Update(PageData pageData, KeywordRecordList kwrecords, string filepath, FileType fileType)
        {
            documentUpdate(_doc, pageData, kwrecords, filepath, fileType);
        }
        #endregion

        #region "Child methods"

        /// <summary>
        /// Create a relation between two <see cref="CompositeDocument"/> objects.
        /// </summary>
        /// <param name="doc">a child document</param>
        /// <param name="relationPath">the child relation path</param>
        public void AddChild(CompositeDocument doc, string relationPath)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (doc.ID == ID)
            {
                throw new ArgumentException("Composite document can not be its own child.", nameof(doc));
            }

            Meldanix.Core.Data.ICompositeDocumentDataAccess da =
                Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session);

            // The data layer check returns false when the pair is already linked either way round,
            // which blocks a duplicate link and a direct two-node loop. Longer cycles can still
            // get through, and Hierarchy reports those when it is walked.
            if (!da.DuplicateAndCyclicalReferenceCheck((ID), doc.ID))
            {
                throw new ArgumentException(String.Format("Composite document with ID# {0} is an immediate child or parent of Composite document with ID# {1}.", doc.ID, ID));
            }

            Schema.compounditem ci = new Schema.compounditem();
            ci.childitemnum = doc.ID;
            ci.itemnum = ID;
            // Relation paths are stored in upper case, in line with SplitPath, so lookups do not
            // depend on case. An empty path falls back to the child's relation path, which is its
            // original file path when the child has no compound item.
            ci.relationpath = string.IsNullOrEmpty(relationPath) ? doc.RelationFilePath.ToUpper() : relationPath.ToUpper();
            da.Insert(ci);

            // Dropping the cached children and hierarchy makes the next read reload them from the
            // data layer and see the new link.
            _children = null;
            _hierarchy = null;
        }

        /// <summary>
        /// Remove a relationship between two <see cref="CompositeDocument"/> objects
        /// </summary>
        /// <param name="ID">the child <see cref="Document"/> ID</param>
        public bool RemoveChild(long ID)
        {
            if (ID <= 0)
            {
                throw new ArgumentException("Invalid document ID specified.", nameof(ID));
            }

            Meldanix.Core.Data.ICompositeDocumentDataAccess da =
                Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session);

            Schema.compounditem ci = new Schema.compounditem();
            // this.ID is the parent; the parameter ID shadows the property and names the child.
            ci.itemnum = this.ID;
            ci.childitemnum = ID;

            // The caches are cleared only when a row was actually deleted; a failed delete leaves
            // them as they were.
            if (da.Delete(ci))
            {
                _children = null;
                _hierarchy = null;
                return true;
            }
            return false;
        }

        #endregion

        #region "Markup Methods"

        /// <summary>
        /// AcquireLockOnUserMarkup lock on the given Markup Item.
        /// </summary>
        /// <param name="markupItemNumber">markup item number on which lock needs to be acquired</param>
        /// <param name="lockAcquiredSuccessfully">true if lock acquired</param>
        /// <param name="lockAcquiredUserName">user name who has lock on markup</param>
        public void AcquireLockOnUserMarkup(long markupItemNumber, out bool lockAcquiredSuccessfully, out string lockAcquiredUserName)
        {
            // The lock key is held on the instance, and the LockableItem built from this object
            // reads it through LockKeyID, so it must be set before TryLock is called. It stays set
            // after the call, so one instance should lock only one markup item at a time.
            _lockKeyId = markupItemNumber;

            lockAcquiredUserName = String.Empty;

            LockableItem tmpOldLockableItem = null;
            LockManager lck = new LockManager(Session);
            lockAcquiredSuccessfully = false;

            // If the desired lock is acquired then report success
            if (lck.TryLock(new LockableItem(Session, this), out tmpOldLockableItem) && tmpOldLockableItem.LockStatus == LockStatus.Acquired)
            {
                lockAcquiredSuccessfully = true;
            }

            string userName = string.Empty;
            // Whenever an item is returned, its user's display name is reported, whether the lock
            // was taken now or is held by someone else.
            if (tmpOldLockableItem != null)
            {
                userName = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(tmpOldLockableItem.UserID).DisplayName;
            }
            lockAcquiredUserName = userName;
        }

        /// <summary>
        /// Release the lock on the given user markup item.
        /// </summary>
        /// <param name="markupItemNumber">markup item number on which lock to be release</param>
        /// <param name="lockReleasedSuccessfully">true if lock released</param>
        public void ReleaseLockOnUserMarkup(long markupItemNumber, out bool lockReleasedSuccessfully)
        {
            // As with acquiring, the key must be set before the LockableItem is built so the
            // matching lock is released.
            _lockKeyId = markupItemNumber;
            LockManager lck = new LockManager(Session);
            lockReleasedSuccessfully = lck.TryUnlock(new LockableItem(Session, this));
        }

        /// <summary>
        /// Refresh Action gets Marups to be reloaded from user machine
        /// If the markup as been deleted or marked up again, It will add that markup in list of markups
        /// which needs to be refresh.
        /// </summary>
        /// <param name="markupProps">List of Existing Markup's</param>
        /// <param name="markupsToRefresh">List of markup which has been modify</param>
        public void GetModifiedMarkupsForRefreshAction(ElementList markupProps, out ElementList markupsToRefresh)
        {
            markupsToRefresh = new ElementList("MarkupsToRefreshList");

            foreach (var markup in Markups)
            {
                bool addMarkup = true;
                // All entries are scanned without stopping early; one match on both item number
                // and hash is enough to leave the markup out. A markup whose content changed has a
                // new hash and is therefore sent again.
                foreach (var markupDict in markupProps)
                {
                    // If the markup ItemNumber and PageDataHash is present in the list, don't include it
                    if (markup.ID == System.Convert.ToInt64(markupDict.GetProperty("MarkupItemNumber"))
                        && markup.PageDataHash == markupDict.GetProperty("PageDataHash").ToString())
                    {
                        addMarkup = false;
                    }
                }

                if (addMarkup)
                {
                    Element ele = new Element("Markup");

                    using (var pageData = markup.Data)
                    {
                        // Looks up the owning user by ID for each markup that is sent again, so
                        // the client gets both the user's ID and display name.
                        User user = Meldanix.Core.User.FromID(Session.DataSourceName, markup.UserId);

                        // The whole stream is read into one array, and the cast to int limits this
                        // to streams under 2 GB. The read starts at the stream's current position,
                        // so that position is assumed to be at the start.
                        var inputStream = new byte[pageData.Stream.Length];
                        pageData.Stream.Read(inputStream, 0, (int)pageData.Stream.Length);

                        ele.SetProperty("MarkupData", System.Convert.ToBase64String(inputStream));
                        ele.SetProperty("UserId", user.ID);
                        ele.SetProperty("UserName", user.DisplayName);
                    }
                    ele.SetProperty("LayerId", markup.Layer);
                    ele.SetProperty("MarkupItemNumber", markup.ID);
                    ele.SetProperty("PageDataHash", markup.PageDataHash);
                    markupsToRefresh.Add(ele);
                }
            }
        }

        /// <summary>
        /// Attach AutoVue markup to this <see cref="CompositeDocument"/> at the specified page and layer. The
        /// document <see cref="CompositeDocument.TryCheckOut(out CheckOutItemPersistent.CheckOutStatus)">must be checked out</see> prior
        /// to calling this method.
        /// </summary>
        /// <param name="data">the markup data</param>
        /// <param name="pageID">the page sequence number to which the markup gets attached</param>
        /// <param name="layerID">the layer to which the markup gets attached</param>
        /// <param name="fileType">the <see cref="Meldanix.Core.FileType"/> of the
        /// document markup data (not, the core document file type)</param>
        /// <param name="filePath">the core/prima document file path</param>
        /// <param name="revisionID">the core/prima revision ID</param>
        /// <param name="markupType">the markup type</param>
        public void AttachAutoVueMarkup(PageData data, long pageID, long layerID, FileType fileType, string filePath, long revisionID, MarkupType markupType)
        {
            MarkupProps markupProps = new MarkupProps(data, pageID, layerID, fileType, filePath, revisionID, markupType, Session.User.ID);

            attachMarkup(markupProps);
        }

        /// <summary>
        /// Attach markup to this <see cref="CompositeDocument"/> at the specified page and layer. The
        /// document <see cref="CompositeDocument.TryCheckOut(out CheckOutItemPersistent.CheckOutStatus)">must be checked out</see> prior
        /// to calling this method.
        /// </summary>
        /// <param name="data">the markup data</param>
        /// <param name="pageID">the page sequence number to which the markup gets attached</param>
        /// <param name="layerID">the layer to which the markup gets attached</param>
        /// <param name="fileType">the <see cref="Meldanix.Core.FileType"/> of the
        /// document markup data (not, the core document file type)</param>
        /// <param name="filePath">the core/prima document file path</param>
        /// <param name="markupType">the markup type</param>
        public void AttachMarkup(PageData data, long pageID, long layerID, FileType fileType, string filePath, MarkupType markupType)
        {
            MarkupProps markupProps = new MarkupProps(data, pageID, layerID, fileType, filePath, null, markupType, Session.User.ID);

            attachMarkup(markupProps);
        }

        /// <summary>
        /// Delete the specified <see cref="Document"/> markup.
        /// </summary>
        /// <param name="pageID">the page sequence number of the markup</param>
        /// <param name="layerID">the layer of the markup</param>
        public void DetachMarkup(long pageID, long layerID)
        {
            Schema.markupitem mi = new FenteLor.markupitem();
            mi.itemnum = _doc.ID;
            mi.itempagenum = pageID;
            mi.seqnum = layerID;

            Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session).DeleteMarkup(mi);
            _markups = null;
        }

        private void attachMarkup(MarkupProps markupProps)
        {
            Meldanix.Core.Data.ICompositeDocumentDataAccess da =
                Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session);

            Schema.markupitem mi = null;
            // An owned markup is matched on page, layer, revision and the current user, so each
            // user keeps a separate layer. An unowned markup is matched on page and layer only.
            // HasOwner assumes RevisionId has a value, and .Value throws if it does not.
            if (markupProps.HasOwner)
            {
                long userId = Session.User.ID;
                mi = da.NewMarkupCheck(ID, markupProps.PageId, markupProps.LayerId, markupProps.RevisionId.Value, userId);
            }
            else
            {
                mi = da.NewMarkupCheck(ID, markupProps.PageId, markupProps.LayerId);
            }

            // An existing markup item means its document is rewritten in place and an audit entry
            // records the layer as modified. Otherwise a new markup document and item are created
            // and recorded as added.
            if (mi != null)
            {
                Document doc = Document.FromID(Session, mi.markupitemnum);
                documentUpdate(doc, markupProps.PageData, null, markupProps.FilePath, markupProps.FileType);

                if (markupProps.UsesHash)
                {
                    string pageDataHashMarkup = string.Empty;
                    computePageDataHash(markupProps.PageData, out pageDataHashMarkup);
                    mi.hashdata = pageDataHashMarkup;
                    // The update is written only when a hash is used; documentUpdate has already
                    // stored the new page content on its own.
                    da.Update(mi);
                }

                var tr = AuditEntry.NewEntry<DocModMarkUpLayerModified>(Session);
                tr.Document = Document;
                tr.Save();
            }
            else
            {
                mi = new FenteLor.markupitem();

                // newMarkup fills mi only when the system markup document type exists. If it does
                // not, mi stays empty and that empty row is still inserted below.
                newMarkup(markupProps, mi, da);

                // Save off the Hash Value of Page Data to DB directly.
                if (markupProps.UsesHash)
                {
                    string pageDataHashMarkup = string.Empty;
                    // The hash reads the page stream to its end. Here it runs after newMarkup has
                    // already copied that stream to storage.
                    computePageDataHash(markupProps.PageData, out pageDataHashMarkup);
                    mi.hashdata = pageDataHashMarkup;
                }

                //Add to database
                da.Insert(mi);

                var tr = AuditEntry.NewEntry<DocModMarkUpLayerAdded>(Session);
                tr.Document = Document;
                tr.Save();
            }
            // The cached markups are cleared in both branches, so the next read of Markups reloads
            // them.
            _markups = null;
        }

        /// <summary>
        /// Create a new markup attachment of type <see cref="DocumentType._DocType.SYSTEM_MARKUP"/>.
        /// The attachment document is stored to a platter which allows for scale out of the storage
        /// of Document Markup.
        /// </summary>
        /// <param name="markupProps">the markup properties</param>
        /// <param name="mi">the markup item schema to update</param>
        /// <param name="da">the data access object for the schema</param>
        private void newMarkup(MarkupProps markupProps, Schema.markupitem mi, Meldanix.Core.Data.ICompositeDocumentDataAccess da)
        {
            if (markupProps.PageId < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(markupProps.PageId), "The page number must be greater than or equal to zero.");
            }

            if (markupProps.LayerId < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(markupProps.LayerId), "The layer sequence number must be greater than or equal to zero.");
            }

            DocumentType dt = DocumentType.GetSystemDocumentType(Session.DataSourceName, SystemDocumentTypes.Markup);
            if (dt != null)
            {
                // SpecialTreatment: AV_MARKUP scenario support
                // If the markup file type is unspecified, 
                // default to a file type matching the documnet type
                if (markupProps.FileType == null)
                {
                    markupProps.FileType = dt.FileType;
                }
                // Change extension of markup based on actual file extension passed. Default is
                // taken from the file type if no file passed. [12.1]
                string path, name, ext;
                SplitPath(markupProps.FilePath, out path, out name, out ext);
                // A file path with an extension overrides the page data's extension; with no
                // extension, or no path, the extension comes from the file type.
                if (ext != string.Empty)
                {
                    markupProps.PageData.GeneralProperties.Extension = ext;
                }

                Document doc = StorageHandler.CreateDocument(Session, dt);

                Rendition r;
                // Security Override needed to get most recent rendition which is fine since markups are read-only
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(
                        DocumentPrivilege.Retrieve, DocumentPrivilege.ViewLatestRevisionOnly))
                {
                    // Markups are read-only, so the privilege override is used only to reach the
                    // latest rendition of the new document.
                    r = doc.GetRenditionForLatestRevision(markupProps.FileType);
                }
                long diskgroupId = StorageHandler.GetDiskgroupIDForStorage(Session, r);
                Meldanix.Core.PlatterManagement.StorageRef sr = PlatterManagement.Factory.GetArchival(Session)
                    .CopyPageToDiskgroup(diskgroupId, markupProps.PageData, markupProps.FileType, null);

                // Creates the single page of the new markup document from the storage location
                // returned by the copy, using that copy's text encoding.
                DocumentPage page = CoreDocumentPage.Create(Session, 0, sr.Length, sr.DiskgroupId, sr.LogicalPlatterId, 0, sr.RelativePath, 0, PageCreation.NewPageType, markupProps.FileType, sr.TextEncoding);

                StorageHandler.SetPageInfoForRendition(page, r, 0);
                r.AddPageInternal(page);

                DocumentStorageProperties properties = new DocumentStorageProperties();
                properties.DocumentProperties.StorageType = StorageType.New;

                StorageHandler.StoreDocument(Session, r.Document, properties);
                // The document is stored as new and then committed. The item row then points at
                // that committed document ID.
                PlatterManagement.Factory.GetCommit(Session).CommitDocument((CoreDocument)r.Document);

                mi.markupitemnum = r.DocumentID;
                mi.itemnum = this.ID;
                mi.itempagenum = markupProps.PageId;
                mi.seqnum = markupProps.LayerId;
                mi.datatype = (long)markupProps.Type;

                // A revision ID limits the markup to that revision by setting both minimum and
                // maximum to the same value; without one the bounds are left unset.
                if (markupProps.RevisionId.HasValue)
                {
                    mi.mindocrev = markupProps.RevisionId.Value;
                    mi.maxdocrev = markupProps.RevisionId.Value;
                }
            }
        }

        /// <summary>
        /// Compute the Hash for PageData stream.
        /// </summary>
        /// <param name="pageData">page data</param>
        /// <param name="pageDataHash">pageDataHash</param>
        private void computePageDataHash(PageData pageData, out string pageDataHash)
        {
            pageDataHash = string.Empty;
            using (var algorithm = HashProviderFactory.GetHashProvider(HashProviderAlgorithm.Md5))
            {
                // MD5 here serves only to detect changed markup content, giving 16 bytes, which
                // become 32 lowercase hex characters such as "d41d8cd98f00b204e9800998ecf8427e".
                byte[] valueAsbytes = algorithm.ComputeHash(StreamUtils.CopyStreamToByteArray(pageData.Stream));
                var stringBuilder = new System.Text.StringBuilder(valueAsbytes.Length * 2);

                for (int i = 0; i < valueAsbytes.Length; i++)
                {
                    stringBuilder.Append(valueAsbytes[i].ToString("x2"));
                }
                pageDataHash = stringBuilder.ToString();
            }
        }

        #endregion

        #region "Helper methods"
        private void loadDirectParents()
        {
            if (_parents == null)
            {
                CompositeDocumentCollection coll = new CompositeDocumentCollection();
                foreach (var o in Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session).DirectParents(ID))
                {
                    // Parents are built with isChild true, so each carries its compound item and
                    // IsRoot is false for it.
                    coll.Add(new CompositeDocument(Session, o, true));
                }
                _parents = coll;
            }
        }

        private void loadParentHierarchy()
        {
            if (_allparents == null)
            {
                Data.ICompositeDocumentDataAccess da =
                    Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session);

                // The current document is added last as a "Parent" element with ChildDocumentId
                // -1, which marks the element for the document itself.
                _allparents = da.ParentHierarchy(ID);
                Element e = new Element("Parent");
                e.SetProperty("DocumentId", ID);
                e.SetProperty("ChildDocumentId", -1);
                e.SetProperty("DocumentFileName", FileName);
                e.SetProperty("DocumentName", Document.Name);
                _allparents.Add(e);
            }
        }

        private void loadMarkups()
        {
            if (_markups == null)
            {
                _markups = new MarkupCollection();
                foreach (var o in Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session).GetMarkups(ID))
                {
                    _markups.Add(new Markup(Session, o.GetDataObject<FenteLor.itemdata>(null),
                                            o.GetDataObject<FenteLor.markupitem>(null)));
                }
            }
        }

        private void documentUpdate(Document doc, PageData pageData, KeywordRecordList kwrecords, string filepath, FileType fileType)
        {
            // Nothing is done when there is neither page content nor keyword records, and in that
            // case doc and filepath are not checked at all.
            if (pageData == null && kwrecords == null)
            {
                return;
            }

            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc), "Invalid document specification.");
            }

            if (String.IsNullOrEmpty(filepath))
            {
                throw new ArgumentException("The file path must be specified in order to update the Composite document.", nameof(filepath));
            }

            DocumentStorageProperties properties;
            if (pageData != null)
            {
                string path, name, ext;
                // Only the path checks are applied here; the split values themselves are not used
                // further.
                SplitPath(filepath, out path, out name, out ext);

                DocumentPage page = null;
                long diskgroupId = 0;
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Retrieve))
                {
                    // Only the first page of the default rendition is replaced, so this assumes
                    // the document has exactly one page. An empty page list makes the indexer
                    // throw.
                    page = doc.DefaultRenditionOfLatestRevision.Pages[0];
                    diskgroupId = StorageHandler.GetDiskgroupIDForStorage(Session, doc.DefaultRenditionOfLatestRevision);
                }

                Meldanix.Core.PlatterManagement.IArchival arch = Meldanix.Core.PlatterManagement.Factory.GetArchival(Session);
                Meldanix.Core.PlatterManagement.ICommit com = Meldanix.Core.PlatterManagement.Factory.GetCommit(Session);

                Meldanix.Core.PlatterManagement.StorageRef storageRef =
                    arch.CopyPageToDiskgroup(diskgroupId, pageData, fileType, null);
                // The temporary page serves only to read where the copy was stored; its location
                // is copied onto the existing page, which keeps that page's identity and text
                // encoding.
                DocumentPage page1 = CoreDocumentPage.Create(Session, 0, storageRef.Length, storageRef.DiskgroupId,
                    storageRef.LogicalPlatterId, 0, storageRef.RelativePath, 0, PageCreation.NewPageType, fileType, page.TextEncoding);

                page.RelativePath = page1.RelativePath;
                page.Size = page1.Size;
                page.LogicalPlatterID = page1.LogicalPlatterID;
                page.FileTypeID = page1.FileTypeID;

                // The page must be committed before the document is stored, so the store sees the
                // new location.
                com.CommitPage(page);
            }

            properties = new DocumentStorageProperties();
            properties.DocumentProperties.StorageType = StorageType.Update;

            // If keyword records are specified then use them otherwise
            // update the existing records if the keyword type has changed
            if (kwrecords != null)
            {
                properties.KeywordProperties.KeywordRecords = kwrecords;
            }

            StorageHandler.StoreDocument(Session, doc, properties);
        }


        internal static void SplitPath(string fullpath, out string path, out string name, out string ext)
        {
            path = string.Empty;
            name = string.Empty;
            ext = string.Empty;
            if (String.IsNullOrEmpty(fullpath))
            {
                return;
            }

            // Path, name and extension are all upper-cased so that stored and looked-up values
            // compare without regard to case. For "c:\dir\a.dwg" this gives "C:\DIR\", "A.DWG" and
            // ".DWG". Note that name includes the extension.
            path = System.IO.Path.GetDirectoryName(fullpath).ToUpper();
            // Any non-empty directory gets exactly one trailing backslash. A bare file name gives
            // an empty path, and a root path such as "C:\" already ends in one.
            if (path.Length > 0 && !path.EndsWith("\\"))
            {
                path = path + @"\";
            }
            // GetFileName keeps the extension, so FileName holds the full upper-cased file name
            // and not the stem.
            name = System.IO.Path.GetFileName(fullpath).ToUpper();
            ext = System.IO.Path.GetExtension(fullpath).ToUpper();
        }

        private void loadChildren()
        {
            if (_children == null)
            {
                CompositeDocumentCollection coll = new CompositeDocumentCollection();
                foreach (var o in Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session).GetChildren(ID))
                {
                    coll.Add(new CompositeDocument(Session, o, true));
                }
                _children = coll;
            }
        }

        private void traverseTree()
        {
            if (_hierarchy == null)
            {
                // Iterative pre-order walk: the stack holds nodes still to visit and the ancestor
                // stack holds the current root-to-node path, so a node seen again on its own path
                // marks a cycle instead of looping forever. The initial capacity of 7 only
                // presizes the stacks; deeper trees grow them as needed.
                System.Collections.Generic.Stack<CompositeDocument> children = new System.Collections.Generic.Stack<CompositeDocument>(7);
                Stack<CompositeDocument.Ancestor> anc = new Stack<CompositeDocument.Ancestor>(7);

                CompositeDocumentCollection coll = new CompositeDocumentCollection();

                children.Push(this);

                while (children.Count > 0)
                {
                    CompositeDocument child;

                    child = children.Pop();
                    // The node is added before the cycle check, so when the exception is thrown
                    // the partial collection is discarded and the cached hierarchy stays null,
                    // making the next access walk again and throw again.
                    coll.Add(child);

                    // If the node is already one of its own ancestors then
                    // this is a cyclical relationship, so throw.
                    if (anc.Contains(new CompositeDocument.Ancestor(child)))
                    {
                        throw new InvalidOperationException(String.Format("Composite Document with ID# {0} contains an invalid cyclical relationship due to child document with ID# {1}.",
                                this.ID, child.ID));
                    }

                    // Get its children
                    CompositeDocumentCollection kids = child.Children;
                    // A child is pushed onto the ancestor path only when it has children of its
                    // own, so leaves never become ancestors and the path holds inner nodes only.
                    if (kids != null && kids.Count > 0)
                    {
                        //It's the lowest, so at least deposit this child block and then
                        //deeper into the next child in the next iteration
                        anc.Push(new CompositeDocument.Ancestor(child));
                        // Note: push them on in reverse order so they are
                        // popped back off in the original order.
                        for (int i = kids.Count - 1; i >= 0; i--)
                        {
                            children.Push(kids[i]);
                        }
                    }
                    else //This is a leaf node.
                    {
                        //Peek at the (start of) next branch's
                        //parent block ID - anything less than it can
                        //have its base block popped off the stack
                        //Are there any nodes left to process?
                        if (children.Count > 0)
                        {
                            // Children loaded through the collection carry their compound item, so
                            // ParentID is the document that linked them; the ancestor stack is
                            // popped back until that document is on top, which trims the path to
                            // the next branch's parent. The root itself is never on the children
                            // stack at this point, so ParentID is never read for it here.
                            long parentBlockID = children.Peek().ParentID;
                            // If a parent ID is not found on the ancestor stack, popping runs
                            // until the stack is empty and Peek then throws
                            // InvalidOperationException.
                            while (anc.Peek().ID != parentBlockID)
                            {
                                anc.Pop();
                            }
                        }
                    }
                }
                _hierarchy = coll;
            } // collection null
        }
        #endregion

        #region "Internal Classes

        /// <summary>
        /// Identifies a node on the ancestor path by its document ID alone, so Contains matches the
        /// same document reached through different instances.
        /// </summary>
        private struct Ancestor: IEquatable<Ancestor>
        {
            CompositeDocument _doc;
            internal Ancestor(CompositeDocument doc)
            {
                _doc = doc;
            }
            internal long ID
            {
                get
                {
                    return _doc.ID;
                }
            }

            public bool Equals(Ancestor other)
            {
                // Only the document ID takes part in equality; the relation path and the compound
                // item are ignored.
                return _doc.ID == other._doc.ID;
            }
        }
        #endregion

        #region "Plugin interface"

        /// <summary>
        /// Gets the lock key id for current and/or old markup.
        /// </summary>
        public long LockKeyID
        {
            get { return _lockKeyId; }
        }

        /// <summary>
        /// Gets lock type.
        /// </summary>		    
        public LockType LockType
        {
            get { return LockType.RedactionMarkup; }
        }

        /// <summary>
        /// Gets lock time.
        /// </summary>		
        public DateTime LockTime
        {
            // The lock time is read at the moment it is asked for, so it is never a stored value.
            get { return DateTime.Now; }
        }
        #endregion
    }
}
