using Meldanix.Common.Core.WorkView;
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.WorkView.Providers;
using System.Text;

namespace Meldanix.WorkView.InterfaceServices.QueryResultWriters {
	/// <summary>
	/// Writes the folder tree JSON for one object into the caller's builder, and does it as a side
	/// effect of construction. The output has the shape { "d":[ nodes ] } and adds , "docCount": n
	/// only for a single static or dynamic folder.
	/// </summary>
	public class JsonFolderResultWriter {
		private ISession _session;
		private StringBuilder _results;
		private long _folderId;
		private long _classId;
		private long _objectId;
		private FolderType _folderType;

		private IClass _wvClass;
		private IObject _wvObject;
		private ISession session { get { return _session; } }
		/// <summary>
		/// Looked up on first use and then cached for the life of the writer, so repeated folder
		/// queries reuse one class instance.
		/// </summary>
		private IClass wvClass {
			get {
				if (_wvClass == null) {
					_wvClass = Common.Core.ServiceProvider.GetRequiredService<IClassProvider>()
						.FromID(session, _classId);
				}
				return _wvClass;
			}
		}
		/// <summary>
		/// Loaded with DoNotCheckSecurity. Callers must already have decided that this object may
		/// be shown.
		/// </summary>
		private IObject wvObject {
			get {
				if (_wvObject == null) {
					_wvObject = Common.Core.ServiceProvider.GetRequiredService<IObjectProvider>()
						.GetObject(session, _classId, _objectId, GetObjectFlags.DoNotCheckSecurity);
				} 
				return _wvObject;
			}
		}
		public JsonFolderResultWriter(ISession session, long folderId, long classId, long objectId, FolderType folderType, StringBuilder sb) 
		{
			_session = session;
			_folderId = folderId;
			_classId = classId;
			_objectId = objectId;
			_folderType = folderType;
			_results = sb;
			// All output is appended here, so the builder holds the finished JSON as soon as the
			// constructor returns.
			ProcessFolders();
		}
		private void ProcessFolders() {
			_results.Append("{ \"d\":[");

			// Stays null for FolderType.All and for unknown types, which leaves docCount out of
			// the JSON. The client reads its presence to decide whether to offer "load more".
			int? docCount = null; // Count only for dynamic or static
			switch (_folderType) {
				case FolderType.All:
					GetAllDocuments();
					break;
				case FolderType.Dynamic:
					docCount = GetDynamicDocuments(false);
					break;
				case FolderType.Static:
					docCount = GetStaticDocuments();
					break;
				default: 
					// Unknown folder types still produce one placeholder node, so the array is
					// never empty.
					_results.Append(WriteJsonObject(Strings.GetString("STR_RC_NODOCUMENTSFOUND"), string.Empty, 0, 0, _folderType.ToString(), string.Empty));
					break;
			}

			_results.Append(" ]"); // close the folder.
			if (docCount != null) // Needed for determining if there is a "load more"
				_results.Append(string.Format(", \"docCount\": {0}", docCount));
			
			_results.Append("}"); // & its object
		}

		private void GetAllDocuments()
		{
			// The static node, the separator and the dynamic folders are written in this order.
			// GetDynamicDocuments trims the separator back off when no dynamic folders follow.
			GetStaticDocumentsAsFolder();
			_results.Append(", ");
			GetDynamicDocuments(true);
		}

		private int? GetDynamicDocuments(bool addFolders) {
			if (addFolders) {
				var folders = wvClass.Folders;
				if (folders.Count == 0) {
					// Removes the ", " that GetAllDocuments appended after the static node.
					// Without this the array would end in a dangling comma.
					_results.Remove(_results.Length - 2, 2);
				}
				else {
					foreach (var folder in folders) {
						_results.Append(WriteJsonObject(folder.NameLocalized, string.Empty, folder.ID, 0, FolderType.Dynamic.ToString(), "\"hasChildren\""));
						_results.Append(", ");
					}
					// clean the trailing ","
					_results.Remove(_results.Length - 2, 2);
				}
				return null;
			} 
			else {
				// _folderId selects a dynamic folder of the class. A lookup that comes back null
				// is treated like an empty folder, and the count is zero.
				IDocFolder folder = wvClass.Folders.Find(_folderId);
				if (folder == null) // if the folder is null (has been deleted) return empty
				{
					_results.Append(WriteJsonObject(Strings.GetString("STR_RC_NODOCUMENTSFOUND"), string.Empty, 0, 0, _folderType.ToString(), string.Empty));
					return 0;
				} 
				else
				{
					var wvFolderDocs = folder.GetDocuments(session, wvObject);
					var count = wvFolderDocs.Count;
					if (count == 0) {
						_results.Append(WriteJsonObject(Strings.GetString("STR_RC_NODOCUMENTSFOUND"), string.Empty, 0, 0, _folderType.ToString(), string.Empty));
					} 
					else {
                            // The folder's DocSourceType is passed on because Central Doc Storage
                            // entries encode it into their universal id.
                            _results.Append(getDocuments(wvFolderDocs, _folderType, folder.DocSourceType));
					}

					// This is the number of documents in the folder, not the number of nodes
					// written. Zero still emits one "no documents" placeholder node.
					return count;
				}
			}
		}

		// writes the static documents folder node
		private void GetStaticDocumentsAsFolder() {
			// Writes id and itemNum as 0 and the literal folder "STATIC", with hasChildren, so the
			// client pulls the static documents lazily.
			_results.Append(WriteJsonObject(Strings.GetString("STR_RC_WV_UC_FOLDER_TYPE_STATIC"), string.Empty, 0, 0, "STATIC", "\"hasChildren\""));
		}

		// selects only static documents from the object
		private int GetStaticDocuments() 
		{
			var wvStaticDocs = wvObject.Documents;
			var count = wvStaticDocs.Count;
			if (count == 0) {
				_results.Append(WriteJsonObject(Strings.GetString("STR_RC_NODOCUMENTSFOUND"), string.Empty, 0, 0, _folderType.ToString(), string.Empty));
			}
			else {
				foreach (var doc in wvStaticDocs) {
					var wvDoc = doc.GetDocument(_session);
					// In these static nodes the document name is written without a revision
					// prefix, unlike the nodes built by getDocuments.
					_results.Append(WriteJsonObject(wvDoc.NameLocalized, this.getIconUrl(wvDoc), doc.ID, doc.ItemNum, _folderType.ToString(), string.Empty));
					_results.Append(",");
				}
				// Static nodes are joined with "," and no space, so only one character is trimmed.
				_results.Remove(_results.Length - 1, 1); // get rid of the comma
			}
			return count;
		}

        /// <summary>
        /// Builds a JSON object string for a node of a folder
        /// </summary>
        /// <param name="text">The Text of the node</param>
        /// <param name="iconURL">the URL of the image for the Image</param>
        /// <param name="id">The Id of the object (0 for folders, Id for documents)</param>
        /// <param name="itemNum">The ItemNum of the object (0 for folders, ItemNum for documents)</param>
        /// <param name="folder">The folder which this node came from (ALL, STATIC, DYNAMIC). Used for fetch page
        /// determination.</param>
        /// <param name="nodes">the child nodes (should be empty since pull mode is utilized). This is included for
        /// Extra configuration</param>
		private string WriteJsonObject(string text, string iconURL, long id, string itemNum, string folder, string nodes) {
            // Every value is written as a JSON string, including Id and ItemNum. Text and IconURL
            // are escaped, but folder and nodes are inserted raw.
            string temp = "{";
            temp += string.Format("\"Text\":\"{0}\", ", Strings.EscapeString(text, Strings.StringEscapeType.JSON));
            temp += string.Format("\"IconURL\":\"{0}\", ", Strings.EscapeString(iconURL, Strings.StringEscapeType.JSON));
            temp += string.Format("\"Id\":\"{0}\", ", id);
            temp += string.Format("\"ItemNum\":\"{0}\", ", itemNum);
            temp += string.Format("\"Folder\":\"{0}\", ", folder);
            // When no child nodes are given, "Nodes" becomes "" instead of an array. Any other
            // value, such as "hasChildren", is inserted verbatim.
            if (nodes.IsNullOrEmpty()) // disable the nodes
                temp += string.Format("\"Nodes\":\"{0}\"", string.Empty);
            else
                temp += string.Format("\"Nodes\":{0}", nodes);
            temp += "}";
            return temp;
		}

        /// <summary>
        /// Builds a JSON object string for a node of a folder with the itemNum being a
        ///  long instead of a string
        /// </summary>
        /// <param name="text">The Text of the node</param>
        /// <param name="iconURL">the URL of the image for the Image</param>
        /// <param name="id">The Id of the object (0 for folders, Id for documents)</param>
        /// <param name="itemNum">The ItemNum of the object (0 for folders, ItemNum for documents)</param>
        /// <param name="folder">The folder which this node came from (ALL, STATIC, DYNAMIC). Used for fetch page
        /// determination.</param>
        /// <param name="nodes">the child nodes (should be empty since pull mode is utilized). This is included for
        /// Extra configuration</param>
		private string WriteJsonObject(string text, string iconURL, long id, long itemNum, string folder, string nodes)
		{
		    return WriteJsonObject(text, iconURL, id, itemNum.ToString(), folder, nodes);
		}

        /// <summary>
        /// Takes in the list of WorkView Documents and creates the JSON Array
        /// </summary>
        /// <param name="wvDocs">The WorkView Documents</param>
        /// <param name="folder">The folder which this node came from (ALL, STATIC, DYNAMIC). Used for fetch page
        /// determination.</param>
		private string getNodes(ICoreObjectList<IObjectDocument> wvDocs, FolderType folder) {
			string nodes = "[";
            if (wvDocs == null || wvDocs.Count == 0) {
				nodes += WriteJsonObject(Strings.GetString("STR_RC_NODOCUMENTSFOUND"), string.Empty, 0, 0, folder.ToString(), string.Empty);
			}
			else {
                nodes += getDocuments(wvDocs, folder);
			}

			nodes += "]"; // closing of the json array
			return nodes;
		}

		/// <summary>
		/// Returns comma-joined nodes with no surrounding brackets. The caller must pass a
		/// non-empty list, because with zero items the trailing-comma Remove would get -1 and
		/// throw.
		/// </summary>
		private string getDocuments(ICoreObjectList<IObjectDocument> wvDocs, FolderType folder, DocumentSourceType source = DocumentSourceType.Onbase) {
            string documents = string.Empty;
            foreach (var doc in wvDocs) {
				// ItemNum 0 marks a Central Doc Storage entry. It gets Id -1, the default icon and
				// a universal id built from the source type in place of ItemNum.
				if (doc.ItemNum == 0L) // Signifies it's a Central Doc Storage doc
                {
					documents += WriteJsonObject(doc.ItemName, getIconUrl(null), -1L, WorkViewUtilities.CreateUniversalDocumentId(source, doc.UniversalDocumentID), folder.ToString(), string.Empty);
				}
				else {
					var wvDoc = doc.GetDocument(_session);
					// Revisioned documents get a bracketed version prefix, so version 3 is written
					// as "[3]Name".
					var nameToPrepend = PrependMaxEDMRevisionVersion(wvDoc);
					documents += WriteJsonObject(nameToPrepend + wvDoc.NameLocalized, this.getIconUrl(wvDoc), doc.ID, doc.ItemNum, folder.ToString(), string.Empty);
				}
				documents += ",";
			}
			documents = documents.Remove(documents.Length - 1, 1); // Remove the trailing comma
            return documents;
		}

		/// <summary>
		/// If the document type uses revisions this returns the bracketed revision version
		/// to prepend to the document name
		/// </summary>
		/// <param name="doc">The Document we are checking</param>
		/// <returns>the correct version</returns>
		private string PrependMaxEDMRevisionVersion(IDocument doc)
		{
			if(doc != null && doc.DocumentType.RawRevisionFlags != 0)
			{
				long returnVal = -1;
				// A negative HighestVersion falls back to the latest revision id plus one. For
				// example, LatestRevisionID 4 gives "[5]".
				if(doc.HighestVersion < 0)
				{
					returnVal = doc.LatestRevisionID + 1;
				}
				else
				{
					returnVal = doc.HighestVersion;
				}

				// A result of zero or less adds no prefix, so an empty string is returned.
				if(returnVal > 0)
				{
					return "[" + returnVal.ToString() + "]";
				}
			}
			return "";
		}

        /// <summary>
        /// Builds the icon URL.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns>The resource query for the document type's icon</returns>
		private string getIconUrl(IDocument doc) {
			if (doc != null) {
				var data = global::Meldanix.Core.DocumentTypeProperties.GetDocumentTypeProperties(doc.DocumentType);
				var iconGUID = data.BitmapID;
				// A BitmapID of 0 means the type has no icon of its own, and the code falls
				// through to the default resource. The result is a query-string fragment, not a
				// full URL.
				if (iconGUID  != 0) {
					return string.Format("&resourceid={0}&cacheable=true", iconGUID); // cacheable
				}
			}

			// The default resource id used in the ApplicationServerViewWriter is Images/Document.png, so we use that here
			return "&resourceid=Meldanix.Core.Workview.Services.ApplicationServerViewWriter.Resources.Images.Document.png";
		}
	}
}
