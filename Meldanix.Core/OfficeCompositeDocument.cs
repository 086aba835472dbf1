/*
 * Wraps a stored document that takes part in parent/child composite relationships, backed by an
 * originalfilename row and, for instances built as children, a compounditem link row. Store,
 * FromID, FromPath and FromName each get a data access object for the session from the registry
 * and build an instance from the aggregate data object it returns; Store first inserts the
 * originalfilename row. Children, DirectParents, ParentHierarchy and Hierarchy are loaded on first
 * read and cached in fields. AddChild and RemoveChild write or delete link rows and then null the
 * children and hierarchy caches so the next read reloads them. Hierarchy walks the tree through
 * each node's Children.
 */
using System;
using System.Collections.Generic;

using Clarify = Meldanix.Types;
using StaticQuery = Meldanix.Data.StaticQuery;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using Schema = FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents an Office Composite Document
	/// </summary>
	public class OfficeCompositeDocument : CoreDataObjectContainerSessionBased<Schema.originalfilename>
	{
		#region Member variables

		/// <summary>
		/// CoreDocument built from the itemdata part of the aggregate; ID returns its ID.
		/// </summary>
		private Document _doc = null;

		/// <summary>
		/// Link row read only when the constructor gets isChild true; null marks a root (IsRoot),
		/// and ParentID and the non-root branch of RelationFilePath read it directly.
		/// </summary>
		private Schema.compounditem _citem = null;

		/// <summary>
		/// Filled by loadChildren; reset to null by AddChild and by a successful RemoveChild.
		/// </summary>
		private OfficeCompositeDocumentCollection _children;

		/// <summary>
		/// Filled by traverseTree; reset together with the children cache.
		/// </summary>
		private OfficeCompositeDocumentCollection _hierarchy;

		/// <summary>
		/// Filled once by loadDirectParents; nothing in this class resets it.
		/// </summary>
		private OfficeCompositeDocumentCollection _parents;

		/// <summary>
		/// Result of the parent hierarchy query with an element for this document appended by
		/// loadParentHierarchy.
		/// </summary>
		private Clarify.ElementList _allparents;

		/// <summary>
		/// Index of the page whose storage documentUpdate replaces; 0 is the first page.
		/// </summary>
		private const int pn = 0;

		/// <summary>
		/// Stores a new Office Composite Document
		/// </summary>
		/// <param name="session"></param>
		/// <param name="doc"></param>
		/// <param name="filepath"></param>
		/// <returns></returns>
		public static OfficeCompositeDocument Store(Session session, Document doc, string filepath)
		{
			// Stays null when any check or step fails, because the catch below logs and swallows
			// every exception, including the argument checks thrown inside the try.
			OfficeCompositeDocument ocd = null;
			try
			{
				if (doc == null)
				{
					throw new ArgumentNullException("doc");
				}
				if (doc.IsNew)
				{
                    throw new InvalidOperationException(
                        "Can not create an office composite document for a document which has not been stored.");
				}
				if (session == null)
				{
					throw new ArgumentNullException("session");
				}
				if (string.IsNullOrEmpty(filepath))
				{
					throw new ArgumentException("Invalid file path specified.", "filepath");
				}

				ICompositeDocumentDataAccess odda = CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session);
				// An existing aggregate for this document ID means it is already registered, so a
				// second row is refused.
				StaticQuery.AggregateDataObject ado = odda.GetCompositeDocument(doc.ID);
				if (ado != null)
				{
					throw new InvalidOperationException(
						string.Format("An Office Composite document with ID# {0} already exists.", doc.ID));
				}
				string path, name, ext;
				// SplitPath uppercases and appends a backslash, so "C:\Docs\Report.docx" yields
				// path "C:\DOCS\" and name "REPORT.DOCX".
				SplitPath(filepath, out path, out name, out ext);

				// insert the data
				Schema.originalfilename ofn = new Schema.originalfilename();
                // Reading the default rendition's file type needs download and storage-edit
                // privileges; the override ends when the using block disposes it.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(
                    new List<DocumentPrivilege>
                    {
                        DocumentPrivilege.DownloadDocument,
                        DocumentPrivilege.EditDocumentStorage
                    }))
                {
                    ofn.filetypenum = doc.DefaultRenditionOfLatestRevision.FileType.ID;
                }
				ofn.itemnum = doc.ID; // documents are children
				ofn.ofilename = name;
				ofn.originalfilepath = path;
				ofn.itemtypenum = doc.DocumentTypeID;
				odda.Insert(ofn);
				// Re-reads the aggregate after the insert; isChild false builds a root instance
				// with no link row.
				ado = odda.GetCompositeDocument(doc.ID);
				ocd = new OfficeCompositeDocument(session, ado, false);
			}
			catch (Exception ex)
			{
				Logging.ErrorViewerWriter.Write(ex);
			}
			return ocd;
		}

		/// <summary>
		/// Creates an Office Composite document from the specified document ID
		/// </summary>
		/// <param name="session"></param>
		/// <param name="ID"></param>
		/// <returns></returns>
		public static OfficeCompositeDocument FromID(Session session, long ID)
		{
			// Only positive IDs are accepted.
			if (ID <= 0)
			{
				throw new ArgumentException("Invalid Office Composite Document ID specified", "ID");
			}
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			ICompositeDocumentDataAccess odda = CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session);
			StaticQuery.AggregateDataObject ado = odda.GetCompositeDocument(ID);
			// A missing document returns null here, whereas FromPath and FromName throw instead.
			if (ado == null)
			{
                return null;
			}
			return new OfficeCompositeDocument(session, ado, false);
		}

		/// <summary>
		/// Creates an Office Composite document from the specified file path
		/// </summary>
		/// <param name="session"></param>
		/// <param name="fullpath"></param>
		/// <returns></returns>
		public static OfficeCompositeDocument FromPath(Session session, string fullpath)
		{
			if (string.IsNullOrEmpty(fullpath))
			{
				throw new ArgumentException("Invalid Office Composite Document path specified", "fullpath");
			}
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			string path, name, ext;
			SplitPath(fullpath, out path, out name, out ext);

			ICompositeDocumentDataAccess odda = CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session);
			// The lookup uses the uppercased path and name from SplitPath, so a mixed-case
			// argument matches the uppercased stored values.
			StaticQuery.AggregateDataObject ado = 
				odda.GetCompositeDocument(path, name, 0);
			if (ado == null)
			{
				throw new ArgumentException(
					string.Format("Office Composite Document with file path '{0}' does not exist", fullpath), 
					"fullpath");
			}
			return new OfficeCompositeDocument(session, ado, false);
		}

		/// <summary>
		/// Creates an Office Composite document with the specified file name.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public static OfficeCompositeDocument FromName(Session session, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("Invalid Office Composite Document name specified", "fullname");
			}
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			ICompositeDocumentDataAccess odda = CompositeDocumentDataAccessRegistry.Instance.GetService().Create(session);
			StaticQuery.AggregateDataObject ado =
				odda.GetCompositeDocument(@"\", name.ToUpper(), 0);
			if (ado == null)
			{
				throw new ArgumentException(
					string.Format("Office Composite Document with name '{0}' does not exist", name), 
					"name");
			}
			return new OfficeCompositeDocument(session, ado, false);
		}

		/// <summary>
		/// Creates a list containing all block attribute in the given document type.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="docTypeID"></param>
		/// <returns></returns>
		public static List<Clarify.Element> GetBlockAttributes(Session session, long docTypeID)
		{
			if (session == null)
				throw new ArgumentNullException("session");
			if (docTypeID <= 0)
				throw new ArgumentOutOfRangeException("docTypeID", "Document type ID must be a positive integer");

			// A null type covers both an unknown ID and a type the user cannot access.
			DocumentType dt = DocumentType.FromID(session, docTypeID);
			if (dt == null)
			{
				throw new InvalidOperationException(
					string.Format(@"Invalid Document Type ID# {0} specified or user does not 
                                    have adequate rights to the document type.",
									docTypeID));
			}

			// Block attribute extension records are fetched for the type's ID and revision.
			List<DocumentTypeExtensionHandler.DoctypeXBlockAttr> attrs =
				DocumentTypeExtensionHandler.GetDocumentTypeExtensionHandler(session.DataSourceName).
				GetExtensionInfo<DocumentTypeExtensionHandler.DoctypeXBlockAttr>(dt.ID, dt.RevisionID, 0);
			Clarify.Emit.ElementBuilder<DocumentTypeExtensionHandler.DoctypeXBlockAttr> builder =
				 Clarify.Emit.ElementBuilderFactory.GetElementBuilder<DocumentTypeExtensionHandler.DoctypeXBlockAttr>();

			List<Clarify.Element> blockAttributes = new List<Clarify.Element>();
			// Each record becomes one element through the builder; no records gives an empty list.
			foreach (DocumentTypeExtensionHandler.DoctypeXBlockAttr ba in attrs)
			{
				blockAttributes.Add(builder.CreateElement(ba));
			}
			return blockAttributes;
		}
		#endregion Static methods

		/// <summary>
		/// Creates an instance of this type
		/// </summary>
		[Obsolete]
		public OfficeCompositeDocument()
		{ }

		/// <summary>
		/// Parent and child loaders pass isChild true so the link row is kept; factory methods pass
		/// false.
		/// </summary>
		internal OfficeCompositeDocument(Session session, StaticQuery.AggregateDataObject ado, bool isChild)
		{
			this.Session = session;
			dataObject = ado.GetDataObject<Schema.originalfilename>();
			this._citem = isChild ? ado.GetDataObject<Schema.compounditem>() : null;
			this._doc = new CoreDocument(session, ado.GetDataObject<Schema.itemdata>());
		}

		#region Public properties

		public long ID
		{
			get
			{
				return _doc.ID;
			}
		}

		public Document Document
		{
			get
			{
				return _doc;
			}
		}

		/// <summary>
		/// AddChild writes the parent's ID into itemnum and the child's into childitemnum, so for a
		/// child instance this is its parent's ID.
		/// </summary>
		public long ParentID
		{
			get { return _citem.itemnum; }
		}

		/// <summary>
		/// True for instances built by the factory methods, false for those from Children or
		/// DirectParents.
		/// </summary>
		public bool IsRoot
		{
			get
			{
				return _citem == null;
			}
		}

		public OfficeCompositeDocumentCollection Children
		{
			get
			{
				loadChildren();
				return _children;
			}
		}

		public OfficeCompositeDocumentCollection DirectParents
		{
			get
			{
				loadDirectParents();
				return _parents;
			}
		}

		/// <summary>
		/// Gets all of the parents of this composite document given this dcoument could
		/// have been added to multiple compound documents
		/// NOTE: This hierarchy does not include any containment relationships below
		/// the parents of the composite document. E.g. if this composite document is
		/// referenced in a an Office composite document, which is itself included
		/// within say a PST file, this hierarchy will only include references 
		/// ABOVE this composite document and it would not reference the PST file.
		/// </summary>		
		public Clarify.ElementList ParentHierarchy
		{
			get
			{
				loadParentHierarchy();
				return _allparents;
			}
		}

		public OfficeCompositeDocumentCollection Hierarchy
		{
			get
			{
				traverseTree();
				return _hierarchy;
			}
		}

		public string OriginalFilePath
		{
			get
			{
				return dataObject.originalfilepath;
			}
		}

		public string FileName
		{
			get
			{
				return dataObject.ofilename;
			}
		}

		/// <summary>
		/// Uses the link row's relation path when present and non-empty; otherwise, and always for
		/// a root, the original file path.
		/// </summary>
		public string RelationFilePath
		{
			get
			{
				if (_citem == null || string.IsNullOrEmpty(_citem.relationpath))
				{
					return dataObject.originalfilepath;
				}
				return _citem.relationpath;
			}
		}

		/// <summary>
		/// Does nothing when both pageData and kwrecords are null.
		/// </summary>
		public void Update(PageData pageData, KeywordRecordList kwrecords, string filepath, FileType fileType)
		{
			documentUpdate(_doc, pageData, kwrecords, filepath, fileType);
		}

		public void AddChild(OfficeCompositeDocument doc, string relationPath)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			// Self-reference is rejected before any database check.
			if (doc.ID == ID)
			{
				throw new ArgumentException("Office Composite document can not be its own child.", "doc");
			}

			ICompositeDocumentDataAccess odda = CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session);
			// A false result is treated as a duplicate link or an immediate parent/child relation
			// and rejected.
			bool duplicateOrCyclicalReference = odda.DuplicateAndCyclicalReferenceCheck(ID, doc.ID);
			if (!duplicateOrCyclicalReference)
			{
				throw new ArgumentException(
					string.Format("Office Composite document with ID# {0} is an immediate child or parent " +
					"of Composite document with ID# {1}.", doc.ID, ID));
			}
			Schema.compounditem citem = new FenteLor.compounditem();
			citem.childitemnum = doc.ID;
			citem.itemnum = ID;
			// Stored uppercased; with no relationPath it falls back to the child's
			// RelationFilePath, e.g. a root child stored at "c:\a\" gives "C:\A\".
			citem.relationpath = string.IsNullOrEmpty(relationPath)
									? doc.RelationFilePath.ToUpper()
									: relationPath.ToUpper();
			odda.Insert(citem);
			// clear child collections
			_children = null;
			// Only this instance's caches are cleared; the next Children or Hierarchy read reloads
			// them.
			_hierarchy = null;
		}

		/// <summary>
		/// The parameter is the child's ID and hides the ID property, so this.ID below is the
		/// parent.
		/// </summary>
		public bool RemoveChild(long ID)
		{
			if (ID <= 0)
			{
				throw new ArgumentException("Invalid document ID specified.", "ID");
			}

			ICompositeDocumentDataAccess odda = CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session);
			Schema.compounditem citem = new FenteLor.compounditem();
			citem.itemnum = this.ID;
			citem.childitemnum = ID;
			// When Delete reports nothing removed, the caches stay as they were and false is
			// returned.
			if (odda.Delete(citem))
			{
				// clear child collections
				_children = null;
				_hierarchy = null;
				return true;
			}
			return false;
		}
		#endregion Public properties

		#region Internal methods

		/// <summary>
		/// All three outputs are empty for a null or empty path; otherwise each is uppercased and
		/// ext keeps its dot, e.g. ".DOCX".
		/// </summary>
		internal static void SplitPath(string fullpath, out string path,
			out string name, out string ext)
		{
			path = string.Empty;
			name = string.Empty;
			ext = string.Empty;
			if (string.IsNullOrEmpty(fullpath))
			{
				return;
			}

			// The trailing backslash makes stored paths end in "\", matching the "\" used by
			// FromName.
			path = (System.IO.Path.GetDirectoryName(fullpath)).ToUpper() + @"\";
			name = System.IO.Path.GetFileName(fullpath).ToUpper();
			ext = System.IO.Path.GetExtension(fullpath).ToUpper();
		}
		#endregion

		#region Private methods

		private void loadDirectParents()
		{
			if (_parents == null)
			{
				OfficeCompositeDocumentCollection oc = new OfficeCompositeDocumentCollection();
				ICompositeDocumentDataAccess odda = CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session);
				foreach (StaticQuery.AggregateDataObject ado in odda.DirectParents(ID))
				{
					// Parents are built with isChild true, so each carries the link row to this
					// document.
					oc.Add(new OfficeCompositeDocument(Session, ado, true));
				}
				_parents = oc;
			}
		}

		private void loadParentHierarchy()
		{
			if (_allparents == null)
			{
				ICompositeDocumentDataAccess odda = CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session);
				_allparents = odda.ParentHierarchy(ID);
				// Need to hard code in this document to the list,
				// so the list is the returned hiearchy, the doc itself
				// is not in the hiearchy table
				Clarify.Element self = new Clarify.Element("Parent");
				self.SetProperty("DocumentId", ID);
				// Marks the appended entry for this document with -1 as its child ID.
				self.SetProperty("ChildDocumentId", -1);
				self.SetProperty("DocumentFileName", FileName);
				self.SetProperty("DocumentName", Document.Name);
				_allparents.Add(self);
			}
		}

		/// <summary>
		/// Stores the new page data in the first page of the document and updates its keywords.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="pageData"></param>
		/// <param name="kwrecords"></param>
		/// <param name="filepath"></param>
		/// <param name="fileType"></param>
		private void documentUpdate(Document doc, PageData pageData, KeywordRecordList kwrecords,
									string filepath, FileType fileType)
		{
			// The early return happens before doc and filepath are validated, so an empty update
			// needs neither.
			if (pageData == null && kwrecords == null)
			{
				return;
			}
			if (doc == null)
			{
				throw new ArgumentNullException("doc", "Invalid document specification.");
			}
			if (string.IsNullOrEmpty(filepath))
			{
				throw new ArgumentException(
					"The file path must be specified in order to update the Office Composite document.", "filepath");
			}

			if (pageData != null)
			{
				string fpath, name, ext;
				SplitPath(filepath ,out fpath, out name, out ext);

				DocumentPage dpg = null;
				long diskgroupID = 0;

				// override privs to set storage info
				using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(
					new List<DocumentPrivilege>
					{
						DocumentPrivilege.DownloadDocument,
						DocumentPrivilege.EditDocumentStorage
					}))
				{
					// Replaces the storage of the first page of the default rendition of the
					// latest revision; the diskgroup is read under the same privilege override.
					dpg = doc.DefaultRenditionOfLatestRevision.Pages[pn];
					diskgroupID = StorageHandler.GetDiskgroupIDForStorage(this.Session, doc.DefaultRenditionOfLatestRevision);
				}

				IArchival archival = Factory.GetArchival(this.Session);
				ICommit commit = Factory.GetCommit(this.Session);

				// Copies the new data into the same diskgroup; the created page only supplies
				// path, size, platter and file type, which are copied onto the existing page
				// before it is committed.
				StorageRef sr = archival.CopyPageToDiskgroup(diskgroupID, pageData, fileType, null);
				DocumentPage page = CoreDocumentPage.Create(this.Session, 0, sr.Length, sr.DiskgroupId, sr.LogicalPlatterId,
					0, sr.RelativePath, 0, PageCreation.Null, fileType, sr.TextEncoding);

				dpg.RelativePath = page.RelativePath;
				dpg.Size = page.Size;
				dpg.LogicalPlatterID = page.LogicalPlatterID;
				dpg.FileTypeID = page.FileTypeID;

				commit.CommitPage(dpg);
			}

			// The document is stored as an update after any page change; keyword records are
			// passed only when supplied.
			DocumentStorageProperties storageProperties = new DocumentStorageProperties();
			storageProperties.DocumentProperties.StorageType = StorageType.Update;

			if (kwrecords != null)
			{
				storageProperties.KeywordProperties.KeywordRecords = kwrecords;
			}

			StorageHandler.StoreDocument(this.Session, doc, storageProperties);
		}

		private void loadChildren()
		{
			if (_children == null)
			{
				OfficeCompositeDocumentCollection oc = new OfficeCompositeDocumentCollection();
				ICompositeDocumentDataAccess odda = CompositeDocumentDataAccessRegistry.Instance.GetService().Create(Session);
				foreach (StaticQuery.AggregateDataObject ado in odda.GetChildren(ID))
				{
					// Children are built with isChild true, which gives traverseTree a ParentID
					// for every node below the root.
					oc.Add(new OfficeCompositeDocument(Session, ado, true));
				}
				_children = oc;
			}
		}

		/// <summary>
		/// Depth-first, preorder walk that fills _hierarchy. Children are pushed in reverse so they
		/// pop in list order, and ancestors holds the path from the root to the current node. For
		/// root R with children A and B, where A has child C: R pops and pushes B and A; A pops and
		/// pushes C; C is a leaf, so ancestors pop until the top is B's parent R; then B pops. The
		/// result is R, A, C, B.
		/// </summary>
		private void traverseTree()
		{
			if (_hierarchy == null)
			{
				System.Collections.Generic.Stack<OfficeCompositeDocument> traverse_stack
					= new Stack<OfficeCompositeDocument>(7);
				Stack<Ancestor> ancestors = new Stack<Ancestor>(7);
				OfficeCompositeDocumentCollection oc = new OfficeCompositeDocumentCollection();

				traverse_stack.Push(this);
				while (traverse_stack.Count > 0)
				{
					OfficeCompositeDocument currOfdc = traverse_stack.Pop();

					oc.Add(currOfdc);

					// Contains compares by document ID through Ancestor.Equals, so a node already
					// on its own path is a cycle; a document reached through two separate branches
					// is added twice without error.
					if (ancestors.Contains(new Ancestor(currOfdc)))
					{
						throw new InvalidOperationException(
							string.Format(
								"Office Composite Document with ID# {0} contains an invalid cyclical " +
								"relationship due to child document with ID# {1}.", ID, currOfdc.ID));
					}

					OfficeCompositeDocumentCollection ocdc = currOfdc.Children;
					if (ocdc != null && ocdc.Count > 0)
					{
						ancestors.Push(new Ancestor(currOfdc));
						// Reverse push order keeps the first child on top of the stack.
						for (int i = ocdc.Count - 1; i >= 0; i--)
						{
							traverse_stack.Push(ocdc[i]);
						}
					}
					else if (traverse_stack.Count > 0)
					{
						// The next node to pop is a sibling of some ancestor; popping until its
						// parent's ID is on top keeps ancestors equal to that node's path.
						long parentID = traverse_stack.Peek().ParentID;
						while (ancestors.Peek().ID != parentID)
						{
							ancestors.Pop();
						}
					}
				}
				_hierarchy = oc;
			}
		}
		#endregion Private methods

		#region Nested types

		/// <summary>
		/// Lets the ancestor stack compare documents by ID instead of by reference.
		/// </summary>
		private struct Ancestor : IEquatable<Ancestor>
		{
			private OfficeCompositeDocument _doc;

			internal Ancestor(OfficeCompositeDocument doc)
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
				return _doc.ID == other._doc.ID;
			}
		}
		#endregion Nested types
	}

	/// <summary>
	/// Holds OfficeCompositeDocument instances for the cached parent, child and hierarchy lists.
	/// </summary>
	public class OfficeCompositeDocumentCollection : Meldanix.Data.Legacy.DataObjectList<OfficeCompositeDocument>
	{
		#region Constructors

		/// <summary>
		/// Creates an instance of this class
		/// </summary>
		public OfficeCompositeDocumentCollection()
		{ }
		#endregion Constructors
	}
}
