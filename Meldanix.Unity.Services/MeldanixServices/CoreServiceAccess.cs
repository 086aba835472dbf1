using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Text;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

using HC = Meldanix.Types;
using ServiceStream = Meldanix.Types.ServiceStream;

namespace Meldanix.Unity.Services.MeldanixServices
{
	/// <summary>
	///     A web service client for accessing and modifying document data.
	/// </summary>
	internal class CoreServiceAccess: ServiceAccessBase, ICoreServiceAccess
	{
		#region Constructors
		/// <summary>
		///     Constructs an instance of the <see cref="CoreServiceAccess" /> class.
		/// </summary>
		/// <param name="application">The Unity <see cref="Application" /> this access was accessed from.</param>
		/// <param name="serviceClient">The client for making web service calls.</param>
		public CoreServiceAccess(Application application, UnityServiceClient serviceClient) :
			base(application, serviceClient) { }
		#endregion Constructors

		#region Members

		#region ICoreServiceAccess Members

		bool ICoreServiceAccess.CheckDocumentTypePermission(long documentTypeID, DocumentTypePrivileges privilegeFlags)
		{
			var req = ServiceClient.CreateRequest("Core\\CheckDocumentTypePermission");
			req.AddParameter("DocumentTypeID", documentTypeID);
			req.AddParameter("PrivilegeFlags", (long)privilegeFlags);
			var resp = ServiceClient.Execute(req);
			return Convert.ToBoolean(resp["IsAllowed"]);
		}

		DocumentTypePrivileges ICoreServiceAccess.GetDocumentTypePrivileges(long documentTypeID)
		{
			var req = ServiceClient.CreateRequest("Core\\GetDocumentTypePrivileges");
			req.AddParameter("DocumentTypeID", documentTypeID);
			var resp = ServiceClient.Execute(req);
			return (DocumentTypePrivileges)Convert.ToInt64(resp["Privileges"]);
		}

		void ICoreServiceAccess.DeleteDocument(long documentID)
		{
			// Set up request
			var req = ServiceClient.CreateRequest("Core\\DeleteDocument");
			req.AddParameter("DocumentID", documentID);
			ServiceClient.Execute(req);
		}

		Stream ICoreServiceAccess.GetCustomQueryData(long id)
		{
			// Set up the request
			var req = ServiceClient.CreateRequest("Core\\GetCustomQueryData");
			req.AddParameter("id", id);

			// Send the request and retrieve the response
			var resp = ServiceClient.Execute(req);

			// Extract the streamed file information from the response 
			var streamedFile = StreamedFile.FromResponse(resp, "streamedFile");

			// Return a stream that will allow reading the file contents from Unity Service
			return new ServiceStream(Application.ServiceClient, streamedFile.Id);
		}

		/// <summary>
		///     Retrieves the list of EForm templates.
		///     EForm templates are files converted to XML that can be accessed.
		///     These XML strings can then be deserialized using XMLSerialization.Deserialize
		/// </summary>
		/// <returns>A list of the available EForm template document structures.</returns>
		EFormTemplateList ICoreServiceAccess.GetEFormTemplates()
		{
			return GetList<EFormTemplate, EFormTemplateList>("Core\\GetEFormTemplates",
				new EFormTemplateDeserializer(Application));
		}

		/// <summary>
		///     Get a document lock.
		///     Retrieves a lock for the specified document.
		/// </summary>
		/// <param name="doc">The document to check</param>
		/// <returns>
		///     A result class containing the lock information for the document or null if there is no database lock for the
		///     document specified.
		/// </returns>
		DocumentLock ICoreServiceAccess.GetExistingLock(Document doc)
		{
			var req = ServiceClient.CreateRequest("Core\\GetExistingLock");
			req.AddParameter("DocumentID", doc.ID);

			var resp = ServiceClient.Execute(req);

			// A missing Status means no lock exists, and null is returned.
			if (resp["Status"] == null)
			{
				return null;
			}

			User lockUser = null;
			long lockUserId = Convert.ToInt64(resp["UserID"]);

			// A zero or negative UserID means no lock owner is resolved, so lockUser stays null.
			if (lockUserId > 0)
			{
				lockUser = Application.Core.GetUser(lockUserId, true);
			}

			string status = Convert.ToString(resp.Parameters.Values["Status"]);
			// Parsing ignores case. A status string the enum does not define throws
			// ArgumentException.
			DocumentLockStatusInternal lockStatus = (DocumentLockStatusInternal)Enum.Parse(typeof(DocumentLockStatusInternal), status, true);

			// LockTime is optional. Without it the lock is built with no time rather than a
			// default epoch value.
			if (!resp.Parameters.Values.Contains("LockTime"))
			{
				return new DocumentLock(Application, doc, lockStatus, lockUser, null);
			}

			// LockTime arrives as an epoch number and is converted to a DateTime.
			DateTime? lockTime = Public.Utility.EpochToDateTime(Convert.ToInt64(resp.Parameters.Values["LockTime"]));

			return new DocumentLock(Application, doc, lockStatus, lockUser, lockTime);
		}

		/// <summary>
		///     Internal access method for retrieving a dataset for a given keyword type.
		/// </summary>
		/// <param name="keywordTypeID">The ID of the keyword type for which to retrieve keywords.</param>
		/// <returns>The keywords available for the given keyword type.</returns>
		KeywordDataSet ICoreServiceAccess.GetKeywordDataSet(long keywordTypeID)
		{
			// This service call gets all of the available keywords of a given type.
			// The keywordTypeID is passed with the "ktID" parameter.
			// Returns the data set in a KeywordDataSet structure.
			var req = ServiceClient.CreateRequest("Core\\GetKeywordDataSet");
			req.AddParameter("ktID", keywordTypeID);
			var resp = ServiceClient.Execute(req);
			ElementList elList = resp.Parameters.AccessList("list") as ElementList;
			return new KeywordDatasetDeserializer(Application).DeserializeList(elList);
		}

		/// <summary>
		///     Internal access method to retrieve drop down values for a keyword type.
		///     If the partial value is empty string, a maximum of 25 values are returned.
		///     Otherwise, all keyword values that begin with the partial value supplied will be returned.
		/// </summary>
		/// <param name="ktID">The keyword type ID.</param>
		/// <param name="partialValue">The partial value to search for, or empty string to return the first 25 values.</param>
		/// <returns>A list of drop down keyword values.</returns>
		KeywordDataSet ICoreServiceAccess.GetKeywordDropDownValues(long ktID, string partialValue)
		{
			var req = ServiceClient.CreateRequest("Core\\GetKeywordDropDownValues");
			req.AddParameter("ktID", ktID);
			req.AddParameter("partialValue", partialValue);
			var resp = ServiceClient.Execute(req);
			ElementList elList = resp.Parameters.AccessList("list") as ElementList;
			return new KeywordDatasetDeserializer(Application).DeserializeList(elList);
		}
		/// <summary>
		///     Internal access method to retreive the default value for the given keyword from the given document type.
		/// </summary>
		/// <param name="keywordTypeID">The ID to retrieve.</param>
		/// <returns>The default keyword type value.</returns>
		String ICoreServiceAccess.GetKeywordTypeDefaultValueForDocumentType(long keywordTypeID, long documentTypeID)
		{
			var req = ServiceClient.CreateRequest("Core\\GetKeywordTypeDefaultValueForDocumentType");
			req.AddParameter("DocumentTypeID", documentTypeID);
			req.AddParameter("KeywordTypeID", keywordTypeID);
			var resp = ServiceClient.Execute(req);
			// A non-string or missing value yields null rather than throwing.
			return resp.Parameters.Values["defaultValue"] as String;
		}

		/// <summary>
		///     Internal access method for retrieving a list of users.
		/// </summary>
		/// <returns>The existing user list.</returns>
		UserList ICoreServiceAccess.GetUsers()
		{
			// This list bypasses the static cache, so each call fetches fresh user data from the
			// service.
			return GetListNoStaticCache<User, UserList>("Core\\GetUsers", "Unity",
				new UserDeserializer(Application));
		}

		/// <summary>
		///     Obtains a lock on the specified document.
		/// </summary>
		/// <param name="doc">The document to be locked.</param>
		/// <returns>Lock information for the given document.</returns>
		DocumentLock ICoreServiceAccess.LockDocument(Document doc)
		{
			var req = ServiceClient.CreateRequest("Core\\LockDocument");
			req.AddParameter("DocumentID", doc.ID);
			var resp = ServiceClient.Execute(req);
			// Here the key is lower-case "status", unlike "Status" in GetExistingLock.
			string status = Convert.ToString(resp.Parameters.Values["status"]);
			User lockUser = null;
			DocumentLockStatusInternal lockStatus;

			// The lock owner is only looked up when the response names one.
			if (resp["UserID"] != null)
			{
				var lockUserId = System.Convert.ToInt64(resp["UserID"]);
				lockUser = Application.Core.GetUser(lockUserId, true);
			}

			// An unrecognized or empty status throws ArgumentException, since there is no null
			// check as in GetExistingLock.
			lockStatus = (DocumentLockStatusInternal)Enum.Parse(typeof(DocumentLockStatusInternal), status, true);

			if (!resp.Parameters.Values.Contains("LockTime"))
			{
				return new DocumentLock(Application, doc, lockStatus, lockUser, null);
			}

			var lockTime = Public.Utility.EpochToDateTime(Convert.ToInt64(resp.Parameters.Values["LockTime"]));

			return new DocumentLock(Application, doc, lockStatus, lockUser, lockTime);
		}

		/// <summary>
		///     Prepares the streams for uploading
		/// </summary>
		/// <param name="pdList">List of access for the streams</param>
		/// <returns>A list of prepared stream</returns>
		StreamedFileList ICoreServiceAccess.PrepareStreams(IEnumerable<PageData> pdList)
		{
			StreamedFileList sfList = new StreamedFileList();
			foreach (PageData pd in pdList)
			{
				var s = pd.Stream;
				// A non-seekable stream reports length 0 here; its real length is only learned
				// later, when it is copied to a temp file in the upload loop.
				StreamedFile sf = new HC.StreamedFile { Length = s.CanSeek ? s.Length : 0 };
				sfList.Add(sf);
			}

			var req = ServiceClient.CreateRequest("Core\\PrepareStreams");
			req.AddParameter("StreamedFileList", sfList);

			var resp = ServiceClient.Execute(req);

			byte[] buffer = new byte[ServiceStream.StreamingOutputBufferSize];
			int i = 0;

			// This second pass walks pdList again and pairs each page with sfList[i] by position,
			// so the enumeration must yield the same pages in the same order both times. A
			// one-shot sequence would come up empty here, leaving the server-side streams
			// unfilled.
			foreach (var pd in pdList)
			{
				var s = pd.Stream;
				Stream seekableStream = null;

				try
				{
					// A non-seekable source is spooled to a temp file so its length is known
					// before the upload stream is sized; the temp copy then replaces the source
					// for the read loop below.
					long length = s.CanSeek ? s.Length : GetLengthForUnseekableStream(s, out seekableStream);
					if (seekableStream != null)
					{
						s = seekableStream;
					}

					// sfList is assumed to have been given its Ids by the PrepareStreams call
					// above; the list object sent in the request is the one read back here.
					var sf = sfList[i];

					bool shouldCloseOutgoingStream;
					// Whether to close depends on the transport. A ServiceStream is not closed
					// here, while a FileTransferStream is closed once all bytes are written.
					Stream o = CreateServiceStream(Application, sf.Id, length, out shouldCloseOutgoingStream);

					try
					{
						int n;
						while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
						{
							o.Write(buffer, 0, n);
						}
					}
					finally
					{
						if (shouldCloseOutgoingStream)
						{
							o.Close();
						}
					}
				}
				finally
				{
					// Disposing the temp copy deletes its file, because it was opened with
					// DeleteOnClose. This runs even if the upload throws.
					if (seekableStream != null)
					{
						seekableStream.Dispose();
					}
				}
				// The index only advances after a page is fully written, so it stays aligned with
				// sfList.
				++i;
			}
			return sfList;
		}

		/// <summary>
		///     Internal access method for purging documents.
		/// </summary>
		/// <param name="doc">The document to purge.</param>
		/// <param name="purgeFlags">The purge options to use when purging the document.</param>
		void ICoreServiceAccess.PurgeDocument(Document doc, PurgeFlags purgeFlags)
		{
			var req = ServiceClient.CreateRequest("Core\\PurgeDocument");
			req.AddParameter("DocumentID", doc.ID);
			req.AddParameter("PurgeFlags", purgeFlags);
			ServiceClient.Execute(req);
			// The local document is only updated after the server call returns, so a failed purge
			// leaves it untouched.
			doc.PurgeDocument();
		}

		/// <summary>
		///     Carries out the ReindexDocument service call.
		/// </summary>
		/// <param name="properties">Internal properties used to reindex the document.</param>
		/// <returns>The reindexed document.</returns>
		Document ICoreServiceAccess.Reindex(ReindexProperties properties)
		{
			var req = ServiceClient.CreateRequest("Core\\Reindex");
			req.AddParameter("DocumentID", properties.Document.ID);
			req.AddParameter("DocumentTypeID", properties.DocumentType.ID);
			// DocumentDate is sent only when set, so the server keeps its own value otherwise.
			if (properties.DocumentDate.HasValue)
			{
				req.AddParameter("DocumentDate", properties.DocumentDate.Value);
			}
			req.AddParameter("ModPackage", new KeywordModificationPackageSerializer().Serialize(properties.Package));
			req.AddParameter("options", (long)properties.Options);
			req.AddParameter("ExpandKeysets", properties.ExpandKeysets);

			var resp = ServiceClient.Execute(req);
			var el = resp.Parameters.AccessElement("Document") as Element;
			return new DocumentDeserializer(Application).Deserialize(el);
		}

		/// <summary>
		///     Carries out the ReindexRenditionProperties Renditions service call.
		/// </summary>
		/// <param name="properties">Internal properties used to reindex the Document.</param>
		/// <returns>The reindexed Document.</returns>
		Document ICoreServiceAccess.ReindexRendition(ReindexRenditionProperties properties)
		{
			var req = ServiceClient.CreateRequest("Core\\ReindexRendition");
			req.AddParameter("DocumentID", properties.Rendition.Revision.Document.ID);
			req.AddParameter("RevisionID", properties.Rendition.Revision.ID);
			// RenditionID is filled from the rendition's file type ID; the rendition is addressed
			// by its file type.
			req.AddParameter("RenditionID", properties.Rendition.FileType.ID);
			req.AddParameter("FileTypeID", properties.FileType.ID);
			req.AddParameter("options", Convert.ToInt64(properties.Options));

			var resp = ServiceClient.Execute(req);
			var el = resp.Parameters.AccessElement("Document") as Element;

			return new DocumentDeserializer(Application).Deserialize(el);
		}

		/// <summary>
		///     This is the internal access method for calling the StoreDocument service function.
		/// </summary>
		/// <param name="pageDataList">The page access to store.</param>
		/// <param name="props">The properties used to store the new document.</param>
		/// <returns>The newly stored Document.</returns>
		Document ICoreServiceAccess.StoreDocument(IEnumerable<PageData> pageDataList, StoreNewDocumentProperties props)
		{
			// Prepares and uploads the stream.
			var sfList = Utility.PrepareAndUploadStream(Application, pageDataList);

			var req = ServiceClient.CreateRequest("Core\\StoreDocument");
			// Add the StreamedFileList parameter (REQUIRED)
			req.AddParameter("StreamedFileList", sfList);
			// Add the DocumentTypeID parameter (REQUIRED)
			req.AddParameter("DocumentTypeID", props.DocumentType.ID);
			// Add the FileTypeID parameter (REQUIRED)
			req.AddParameter("FileTypeID", props.FileType.ID);

			// Add the Text Encoding (OPTIONAL)
			if (props.TextEncoding != null)
			{
				// The code page is sent as a string here, but the e-form overload sends it as a
				// long.
				req.AddParameter("TextEncoding", Convert.ToString(props.TextEncoding.CodePage));
			}

			// The page extensions are checked and flattened into one value before the request is
			// sent.
			string extensions = Utility.CheckFileExtensionsAndFlatten(pageDataList);

			req.AddParameter("Extensions", extensions);

			// Add the Comment parameter (OPTIONAL)
			if (!String.IsNullOrEmpty(props.Comment))
				req.AddParameter("Comment", props.Comment);

			req.AddParameter("DiskgroupID", props.DiskgroupID);

			// Add the CreationDate parameter (OPTIONAL)
			if (props.DocumentDate.HasValue)
				req.AddParameter("DocumentDate", props.DocumentDate.Value);

			req.AddParameter("ExpandKeysets", props.ExpandKeysets);

			// Add the ModPackage parameter (OPTIONAL)
			req.AddParameter("ModPackage", new KeywordModificationPackageSerializer().Serialize(props.Package));
			req.AddParameter("Options", (long)props.Options);

			// Retrieve and return a Document
			var resp = ServiceClient.Execute(req);
			var el = resp.Parameters.AccessElement("Document") as Element;
			return new DocumentDeserializer(Application).Deserialize(el);
		}

		/// <summary>
		///     This is the internal access method for calling the StoreDocument service function.
		/// </summary>
		/// <param name="props">The properties used to store the new document.</param>
		/// <returns>The newly stored Document.</returns>
		Document ICoreServiceAccess.StoreDocument(StoreNewEFormProperties props)
		{
			var req = ServiceClient.CreateRequest("Core\\StoreDocument");
			// Add the PostData parameter (REQUIRED)
			req.AddParameter("PostData", CreatePostDataElementList(props.Fields));
			// Add the DocumentTypeID parameter (REQUIRED)
			req.AddParameter("DocumentTypeID", props.DocumentType.ID);
			// Add the FileTypeID parameter (REQUIRED)
			req.AddParameter("FileTypeID", props.FileType.ID);
			// Add the extensions (REQUIRED)
			req.AddParameter("Extensions", "htm");
			// Add the Text Encoding (OPTIONAL)
			if (props.TextEncoding != null)
				req.AddParameter("TextEncoding", (long)props.TextEncoding.CodePage);
			// Add the Comment parameter (OPTIONAL)
			if (!String.IsNullOrEmpty(props.Comment))
				req.AddParameter("Comment", props.Comment);
			// Add the DiskgroupID parameter (OPTIONAL)
			req.AddParameter("DiskgroupID", props.DiskgroupID);
			if (props.DocumentDate.HasValue)
				req.AddParameter("DocumentDate", props.DocumentDate.Value);
			req.AddParameter("ExpandKeysets", props.ExpandKeysets);
			// Add the ModPackage parameter (OPTIONAL)
			req.AddParameter("ModPackage", new KeywordModificationPackageSerializer().Serialize(props.Package));
			req.AddParameter("Options", (long)props.Options);
			// Field serialization version 2 tells the server how to read the PostData list.
			req.AddParameter("FieldSerializationVersion", FieldSerializationVersion.Version2);

			// Retrieve and return a Document
			var resp = ServiceClient.Execute(req);
			var el = resp.Parameters.AccessElement("Document") as Element;
			return new DocumentDeserializer(Application).Deserialize(el);
		}

		Document ICoreServiceAccess.StoreEFormRevision(
			System.Collections.Generic.IEnumerable<PageData> pageDataList,
			StoreEFormRevisionProperties props)
		{
			// Prepares and uploads the stream.
			var sfList = Utility.PrepareAndUploadStream(Application, pageDataList);

			var req = ServiceClient.CreateRequest("Core\\StoreEFormRevision");
			// add the document id
			req.AddParameter("DocumentID", props.Document.ID);
			//adding revision id
			req.AddParameter("RevisionID", props.Document.LatestAllowedRevisionID);
			// Add the extensions (REQUIRED)
			req.AddParameter("Extensions", props.Document.DefaultFileType.Extension);
			// Add the StreamedFileList parameter (REQUIRED)
			req.AddParameter("StreamedFileList", sfList);
			// Add the Comment parameter (OPTIONAL)
			if (!String.IsNullOrEmpty(props.Comment))
				req.AddParameter("Comment", props.Comment);

			// Retrieve and return a Document
			var resp = ServiceClient.Execute(req);
			var el = resp.Parameters.AccessElement("Document") as Element;
			return new DocumentDeserializer(Application).Deserialize(el);
		}


        /// <summary>
        /// This is the internal access method for calling the StoreRedaction service function.
        /// </summary>
        /// <param name="props">The properties used to store the new redaction Document.</param>
        /// <returns>The newly stored Document.</returns>
        Document ICoreServiceAccess.StoreRedaction(StoreRedactionProperties props)
		{
			ElementList modifications = new ElementList("Modification");
			foreach (RedactionImageModification imageModification in props.ImageModifications)
			{
				Element modification = new Element("Modification");

				modification.Properties.Add("Flavor", imageModification.Flavor.ToString());
				modification.Properties.Add("Metric", imageModification.Metric.ToString());
				modification.Properties.Add("Page", imageModification.Page);

				// Location is nullable; a null value throws before the Rectangle fallback below is
				// reached, so that fallback never applies.
				if (imageModification.Location == null)
					throw ArgumentExceptions.ObjectNull("ImageModifications", "Location");

				Rectangle location = imageModification.Location ?? new Rectangle();
				modification.Properties.Add("X", location.X);
				modification.Properties.Add("Y", location.Y);
				modification.Properties.Add("Width", location.Width);
				modification.Properties.Add("Height", location.Height);

				// MarkupRevision is rejected only after its properties have been built, so a
				// single such entry fails the whole call and nothing is sent.
				// MarkupRevision (5) is named by value: its member is obsolete as an error.
				if (imageModification.Flavor == (RedactionFlavor)5)
				{
					throw ArgumentExceptions.Custom("props", "RedactionFlavor.MarkupRevision is not supported . Please use RedactionFlavor.MarkupText flavor instead.");
				}

				else if (imageModification.Flavor == RedactionFlavor.MarkupText)
				{
					// Only MarkupText modifications carry text and font settings; other flavors
					// send geometry only.
					modification.Properties.Add("MarkupText", imageModification.MarkupText);
					var fontSettingsElement = new FontSettingsSerializer().Serialize(imageModification.MarkupTextFontSettings);
					modification.Properties.Add("MarkupTextFontSettings",fontSettingsElement);
				}

				modifications.Add(modification);
			}

			var req = ServiceClient.CreateRequest("Core\\StoreRedaction");
			// Add the ParentDocumentID parameter
			req.AddParameter("ParentDocumentID", props.ParentDocument.ID);
			// Add the UseColor parameter
			req.AddParameter("UseColor", props.UseColor);
			// Add the Modifications paramter
			req.AddParameter("ImageModifications", modifications);

			// Retrieve and return a Document
			var resp = ServiceClient.Execute(req);
			var el = resp.Parameters.AccessElement("Document") as Element;
			return new DocumentDeserializer(Application).Deserialize(el);
		}

		/// <summary>
		///     This is the internal access method for calling the StoreRendition service function.
		/// </summary>
		/// <param name="pageDataList">The page access to store for the rendition.</param>
		/// <param name="props">The properties used to store the new rendition.</param>
		/// <returns>The newly stored Document.</returns>
		Document ICoreServiceAccess.StoreRendition(IEnumerable<PageData> pageDataList, StoreRenditionProperties props)
		{
			// Prepares and uploads the stream.
			var sfList = Utility.PrepareAndUploadStream(Application, pageDataList);

			var req = ServiceClient.CreateRequest("Core\\StoreRendition");
			// Add the StreamedFileList parameter (REQUIRED)
			req.AddParameter("StreamedFileList", sfList);
			// Add the ParentDocumentID parameter (REQUIRED)
			req.AddParameter("DocumentID", props.Revision.Document.ID);
			// Add the ParentRevisionID parameter (REQUIRED)
			req.AddParameter("RevisionID", props.Revision.ID);
			// Add the FileTypeID parameter (REQUIRED)
			req.AddParameter("FileTypeID", props.FileType.ID);

			string extensions = Utility.CheckFileExtensionsAndFlatten(pageDataList);

			req.AddParameter("Extensions", extensions);

			// Add the Comment parameter (OPTIONAL)
			if (!String.IsNullOrEmpty(props.Comment))
				req.AddParameter("Comment", props.Comment);

			// Retrieve and return a Document
			var resp = ServiceClient.Execute(req);
			var el = resp.Parameters.AccessElement("Document") as Element;
			return new DocumentDeserializer(Application).Deserialize(el);
		}

		/// <summary>
		///     This is the internal access method for calling the StoreDocument service function.
		/// </summary>
		/// <param name="pageDataList">The page access to store for the revision.</param>
		/// <param name="props">The properties used to store the new revision.</param>
		/// <returns>The newly stored Document.</returns>
		Document ICoreServiceAccess.StoreRevision(IEnumerable<PageData> pageDataList, StoreRevisionProperties props)
		{
			// Prepares and uploads the stream.
			var sfList = Utility.PrepareAndUploadStream(Application, pageDataList);

			var req = ServiceClient.CreateRequest("Core\\StoreRevision");
			// Add the StreamedFileList parameter (REQUIRED)
			req.AddParameter("StreamedFileList", sfList);
			// Add the DocumentID parameter
			req.AddParameter("DocumentID", props.Document.ID);
			// Add the FileTypeID parameter
			req.AddParameter("FileTypeID", props.FileType.ID);

			string extensions = Utility.CheckFileExtensionsAndFlatten(pageDataList);

			req.AddParameter("Extensions", extensions);

			// Add the Comment parameter (OPTIONAL)
			if (!String.IsNullOrEmpty(props.Comment))
				req.AddParameter("Comment", props.Comment);

			// Retrieve and return a Document
			var resp = ServiceClient.Execute(req);
			var el = resp.Parameters.AccessElement("Document") as Element;
			return new DocumentDeserializer(Application).Deserialize(el);
		}

		/// <summary>
		///     This is what calls the internal unlock service function in Unity
		/// </summary>
		/// <param name="docID">The ID of the document to unlock.</param>
		/// <returns>True, if and only if, the document was successfully unlocked.</returns>
		bool ICoreServiceAccess.UnlockDocument(long docID)
		{
			// Unlike the other calls, this request is created with an explicit "Unity" target.
			var unlockReq = ServiceClient.CreateRequest("Unity", "Core\\UnlockDocument");
			unlockReq.AddParameter("DocumentID", docID);

			var unlockResp = ServiceClient.Execute(unlockReq);

			return Convert.ToBoolean(unlockResp.Parameters.Values["result"]);
		}

		/// <summary>
		///     Internal access method to validate a value against a keyword type.
		/// </summary>
		/// <param name="keywordTypeID">The keyword type's ID.</param>
		/// <param name="value">The value to validate.</param>
		/// <returns>True if the value is valid for the keyword, otherwise False.</returns>
		bool ICoreServiceAccess.ValidateKeywordValue(long keywordTypeID, string value)
		{
			var req = ServiceClient.CreateRequest("Core\\ValidateKeywordValue");
			req.AddParameter("KeywordTypeID", keywordTypeID);
			req.AddParameter("Value", value);

			var resp = ServiceClient.Execute(req);
			return Convert.ToBoolean(resp.Parameters.Values["IsValid"]);
		}

		#endregion ICoreServiceAccess Members

		#region CoreServiceAccess Private Helper Members

		/// <summary>
		///     Helper function to put EForm post data into a form that can be passed to the web service.
		/// </summary>
		/// <param name="fields">The fields read from the form template.</param>
		/// <returns>The element list containing the post data this user filled out.</returns>
		private static ElementList CreatePostDataElementList(FieldList fields)
		{
			NameValueCollection nvc = new NameValueCollection(StringComparer.InvariantCultureIgnoreCase);
			foreach (Field field in fields)
			{
				// Field names get a "_" prefix, and null values are sent as empty strings. Keys
				// compare case-insensitively, so names that differ only in case are collected
				// under one key.
				nvc.Add("_" + field.Name, field.Value ?? String.Empty);
			}
			return PostDataUtility.ToElementList(nvc);
		}

		/// <summary>
		///     Gets the length of a non-seekable stream. Because some web service stubs can not handle
		///     non-seekable streams, this method copies the contents to a seekable stream which can be
		///     transferred instead.
		/// </summary>
		/// <param name="unseekableStream">The non-seekable input stream.</param>
		/// <param name="replacementStream">An output variable to hold the replacement seekable stream.</param>
		/// <returns>The length of the stream.</returns>
		private static long GetLengthForUnseekableStream(Stream unseekableStream, out Stream replacementStream)
		{
			string tempFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Stream tempFileStream = File.Create(tempFilePath, ServiceStream.StreamingOutputBufferSize, FileOptions.DeleteOnClose);
			replacementStream = tempFileStream;

			try
			{
				int nRead;
				byte[] buffer = new byte[ServiceStream.StreamingOutputBufferSize];
				// The using block disposes the caller's non-seekable stream once it is copied, so
				// the original stream cannot be read again after this call.
				using (Stream s = unseekableStream)
				{
					while ((nRead = unseekableStream.Read(buffer, 0, ServiceStream.StreamingOutputBufferSize)) > 0)
					{
						tempFileStream.Write(buffer, 0, nRead);
					}
				}
				long length = tempFileStream.Length;
				// Rewind so the caller reads the copy from the start. Without it the read loop
				// would get zero bytes.
				tempFileStream.Seek(0, SeekOrigin.Begin);
				return length;
			}
			catch (Exception)
			{
				// On failure the temp file is disposed, which deletes it, and the exception is
				// rethrown. replacementStream still refers to the disposed stream, so the caller
				// should not reuse it.
				if (tempFileStream != null)
				{
					tempFileStream.Dispose();
				}
				throw;
			}
		}

		/// <summary>
		///     Instantiates the correct <see cref="Stream" /> to use for output to Unity..
		/// </summary>
		/// <param name="app">The <see cref="Application" /> object.</param>
		/// <param name="guid">
		///     The unique identifer assigned by Unity to the <see cref="Stream" />
		///     to use for an upload.
		/// </param>
		/// <param name="incomingStreamLength"></param>
		/// <param name="canCloseStream">
		///     Indicates whether the returned <see cref="Stream" /> object can be closed after all data has
		///     been written to it.
		/// </param>
		/// <returns>A properly initialized <see cref="Stream" />.</returns>
		private static Stream CreateServiceStream(Application app, Guid guid, long incomingStreamLength, out bool canCloseStream)
		{
			canCloseStream = true;
			var standardClient = app.ServiceClient as IStandardSoapServiceClient;
			// Any client that is not a standard SOAP client falls back to a ServiceStream, and the
			// caller is told not to close it.
			if (standardClient == null)
			{
				canCloseStream = false;
				return new ServiceStream(app.ServiceClient, guid);
			}
			else
			{
				FileTransferStream ftStream = new FileTransferStream(standardClient, standardClient.URL, guid.ToString());
				// the length of the stream must be set before using it for output. This call will trigger the underlying client
				// to upload the stream if necessary before returning.
				try
				{
					// The length must be set before any Write. If it fails, the stream is disposed
					// here because the caller never receives it.
					ftStream.SetLength(incomingStreamLength);
				}
				catch (Exception)
				{
					ftStream.Dispose();
					throw;
				}
				return ftStream;
			}
		}

		#endregion CoreServiceAccess Private Helper Members

		#region List Retreieval

		/// <summary>
		///     Gets a list of all of the currency formats on this system.
		/// </summary>
		/// <returns>A list of all of the currency formats on this system.</returns>
		/// <exception cref="ApplicationException">No currency formats can be found on this system.</exception>
		/// <exception cref="UnauthorizedAccessException">
		///     The session does not have the privileges necessary to complete this
		///     action.
		/// </exception>
		/// <exception cref="NullReferenceException">
		///     An unexpected error has occurred: XML-Response element was not generated
		///     by web service.
		/// </exception>
		CurrencyFormatList ICoreServiceAccess.GetCurrencyFormatsByIdsOrNames(ICollection<long> ids, ICollection<string> names)
		{
			return GetPartialList<CurrencyFormat, CurrencyFormatList>("Core\\GetCurrencyFormatsByIdsOrNames",
				ids, names,
				new CurrencyFormatDeserializer(Application));
		}

		/// <summary>
		///     Gets a list of all of the currency formats on this system.
		/// </summary>
		/// <returns>A list of all of the currency formats on this system.</returns>
		/// <exception cref="ApplicationException">No currency formats can be found on this system.</exception>
		/// <exception cref="UnauthorizedAccessException">
		///     The session does not have the privileges necessary to complete this
		///     action.
		/// </exception>
		/// <exception cref="NullReferenceException">
		///     An unexpected error has occurred: XML-Response element was not generated
		///     by web service.
		/// </exception>
		CurrencyFormatList ICoreServiceAccess.GetCurrencyFormats()
		{
			return GetList<CurrencyFormat, CurrencyFormatList>("Core\\GetCurrencyFormats",
				new CurrencyFormatDeserializer(Application));
		}

		/// <summary>
		///     Gets a list of all of the custom queries on this sytem.
		/// </summary>
		/// <returns>A non-null list of all of the <see cref="CustomQuery"> instances on this system.</see>
		/// </returns>
		/// <exception cref="ApplicationException">No custom queries can be found on this system.</exception>
		/// <exception cref="UnauthorizedAccessException">
		///     The session does not have the privileges necessary to complete this
		///     action.
		/// </exception>
		/// <exception cref="NullReferenceException">
		///     An unexpected error has occurred: XML-Response element was not generated
		///     by web service.
		/// </exception>
		CustomQueryList ICoreServiceAccess.GetCustomQueries()
		{
			return GetList<CustomQuery, CustomQueryList>("Core\\GetCustomQueries",
				new CustomQueryDeserializer(Application));
		}

		/// <summary>
		///     Gets a list of all of the custom queries on this sytem.
		/// </summary>
		/// <returns>A non-null list of all of the <see cref="CustomQuery"> instances on this system.</see>
		/// </returns>
		/// <exception cref="ApplicationException">No custom queries can be found on this system.</exception>
		/// <exception cref="UnauthorizedAccessException">
		///     The session does not have the privileges necessary to complete this
		///     action.
		/// </exception>
		/// <exception cref="NullReferenceException">
		///     An unexpected error has occurred: XML-Response element was not generated
		///     by web service.
		/// </exception>
		CustomQueryList ICoreServiceAccess.GetCustomQueriesByIdsOrNames(ICollection<long> ids, ICollection<string> names)
		{
			return GetPartialList<CustomQuery, CustomQueryList>("Core\\GetCustomQueriesByIdsOrNames",
				ids, names,
				new CustomQueryDeserializer(Application));
		}

		/// <summary>
		///     Internal access method for retrieving the list of available document type groups.
		/// </summary>
		/// <returns>The list of available document type groups</returns>
		DocumentTypeGroupList ICoreServiceAccess.GetDocumentTypeGroupsByIdsOrNames(ICollection<long> ids, ICollection<string> names, out DocumentTypeGroupList globalList)
		{
			return GetPartialList<DocumentTypeGroup, DocumentTypeGroupList>("Core\\GetDocumentTypeGroupsByIdsOrNames",
				ids, names,
				new DocumentTypeGroupDeserializer(Application), out globalList);
		}

		/// <summary>
		///     Internal access method for retrieving the list of available document type groups.
		/// </summary>
		/// <returns>The list of available document type groups</returns>
		DocumentTypeGroupList ICoreServiceAccess.GetDocumentTypeGroups(out DocumentTypeGroupList globalList)
		{
			return GetList<DocumentTypeGroup, DocumentTypeGroupList>("Core\\GetDocumentTypeGroups",
				new DocumentTypeGroupDeserializer(Application),
				out globalList);
		}

		/// <summary>
		///     Internal access method for retrieving the list of available document types.
		/// </summary>
		/// <returns>The list of available document types</returns>
		DocumentTypeList ICoreServiceAccess.GetDocumentTypes(out DocumentTypeList globalDocTypes)
		{
			return GetList<DocumentType, DocumentTypeList>("Core\\GetDocumentTypes",
				new DocumentTypeDeserializer(Application),
				out globalDocTypes);
		}

		/// <summary>
		///     Internal access method for retrieving the list of available document types.
		/// </summary>
		/// <returns>The list of available document types</returns>
		DocumentTypeList ICoreServiceAccess.GetDocumentTypesByIDsAndNames(ICollection<long> docTypeIDs, ICollection<string> docTypeNames, out Int32 documentTypeListCount, out DocumentTypeList globalDocTypes)
		{
			DocumentTypeList documentTypeList = new DocumentTypeList();
			globalDocTypes = new DocumentTypeList();
			documentTypeListCount = 0;

			// Just return an empty list when no document types were requested by the caller because we don't want to end up
			// returning every document types in the repository when both docTypeIDs and docTypeNames were null
			// which when both list was empty then host would return every document types in the repo.
			// With the following code change, host will return Doc types only when either of the two lists are no empty.
			if ((null == docTypeIDs || docTypeIDs.Count == 0) && (null == docTypeNames || docTypeNames.Count == 0))
			{
				return documentTypeList;
			}

			var service = ServiceClient.CreateRequest("Core\\GetDocumentTypeList");

			StringBuilder requestParam = new StringBuilder();
			// IDs are sent comma-joined, so for example 3, 17 and 42 become "3,17,42".
			if (null != docTypeIDs && docTypeIDs.Count > 0)
			{
				foreach (long docTypeID in docTypeIDs)
				{
					if (requestParam.Length > 0)
					{
						requestParam.Append(",");
					}
					requestParam.Append(docTypeID.ToString());
				}

				service.AddParameter("ids", requestParam.ToString());
			}

			if (null != docTypeNames && docTypeNames.Count > 0)
			{
				// The builder is replaced so names are not appended after the ID string built
				// above.
				requestParam = new StringBuilder();
				foreach (string sValue in docTypeNames)
				{
					if (requestParam.Length > 0)
					{
						// Names are joined with this private-use character rather than a comma,
						// presumably so the separator does not collide with characters inside
						// names.
						requestParam.Append("\uF102");
					}
					requestParam.Append(sValue);
				}

				service.AddParameter("names", requestParam.ToString());
			}

			var response = ServiceClient.Execute(service);
			// The count is left at 0 when the response carries no "ct" value.
			if (response.Parameters.Values.ContainsKey("ct"))
			{
				documentTypeListCount = Convert.ToInt32(response["ct"]);
			}
			var element = response.Parameters.AccessList("list") as ElementList;
			var deserializer = new DocumentTypeDeserializer(Application);
			documentTypeList = deserializer.DeserializeList(element);

			element = response.Parameters.AccessList("glist") as ElementList;
			globalDocTypes = deserializer.DeserializeList(element);

			return documentTypeList;
		}

		/// <summary>
		///     Equivalent to executing GetList<FileType, FileTypeList> with no other parameters for the service.
		///     Get the file types on the given service.
		/// </summary>
		/// <returns>The available file types.</returns>
		FileTypeList ICoreServiceAccess.GetFileTypesByIdsOrNames(ICollection<long> ids, ICollection<string> names)
		{
			return GetPartialList<FileType, FileTypeList>("Core\\GetFileTypesByIdsOrNames",
				ids, names,
				new FileTypeDeserializer(Application));
		}

		/// <summary>
		///     Equivalent to executing GetList<FileType, FileTypeList> with no other parameters for the service.
		///     Get the file types on the given service.
		/// </summary>
		/// <returns>The available file types.</returns>
		FileTypeList ICoreServiceAccess.GetFileTypes()
		{
			return GetList<FileType, FileTypeList>("Core\\GetFileTypes",
				new FileTypeDeserializer(Application));
		}

		/// <summary>
		///     Gets the keyset list from Unity.
		/// </summary>
		/// <returns>An updated KeysetList from Unity..</returns>
		/// <exception cref="ApplicationException">ID or Name is null.</exception>
		/// <exception cref="ApplicationException">The request failed.</exception>
		KeysetList ICoreServiceAccess.GetKeysetsByIdsOrNames(ICollection<long> ids, ICollection<string> names, out KeysetList globalList)
		{
			return GetPartialList<Keyset, KeysetList>("Core\\GetKeysetsByIdsOrNames",
				ids, names,
				new KeysetDeserializer(Application), out globalList);
		}

		/// <summary>
		///     Gets the keyset list from Unity.
		/// </summary>
		/// <returns>An updated KeysetList from Unity..</returns>
		/// <exception cref="ApplicationException">ID or Name is null.</exception>
		/// <exception cref="ApplicationException">The request failed.</exception>
		KeysetList ICoreServiceAccess.GetKeysets(out KeysetList globalKeysetList)
		{
			return GetList<Keyset, KeysetList>("Core\\GetKeysets",
				new KeysetDeserializer(Application), out globalKeysetList);
		}

		/// <summary>
		///     Equivalent to executing GetList<KeywordRecordType, KeywordRecordTypeList> for the service.
		///     Get the keyword record types on the given service.
		/// </summary>
		/// <returns>The available keyword record types.</returns>
		KeywordRecordTypeList ICoreServiceAccess.GetKeywordRecordTypes()
		{
			return GetList<KeywordRecordType, KeywordRecordTypeList>("Core\\GetKeywordRecordTypes",
				new KeywordRecordTypeDeserializer(Application));
		}

		/// <summary>
		///     Gets the keyword record types on the given service, filtered by id or name.
		/// </summary>
		/// <returns>The available keyword record types.</returns>
		KeywordRecordTypeList ICoreServiceAccess.GetKeywordRecordTypesByIdsOrNames(ICollection<long> ids, ICollection<string> names)
		{
			return GetPartialList<KeywordRecordType, KeywordRecordTypeList>("Core\\GetKeywordRecordTypesByIdsOrNames",
				ids, names,
				new KeywordRecordTypeDeserializer(Application));
		}

		/// <summary>
		///     Equivalent to executing GetList<KeywordType, KeywordTypeList> for the service.
		///     Get the keyword types on the given service.
		/// </summary>
		/// <returns>The available keyword types.</returns>
		KeywordTypeList ICoreServiceAccess.GetKeywordTypes()
		{
			return GetList<KeywordType, KeywordTypeList>("Core\\GetKeywordTypes",
				new KeywordTypeDeserializer(Application));
		}

		/// <summary>
		///     Gets the keyword types on the given service, filtered by id or name.
		/// </summary>
		/// <returns>The available keyword types.</returns>
		KeywordTypeList ICoreServiceAccess.GetKeywordTypesByIdsOrNames(ICollection<long> ids, ICollection<string> names)
		{
			return GetPartialList<KeywordType, KeywordTypeList>("Core\\GetKeywordTypesByIdsOrNames",
				ids, names,
				new KeywordTypeDeserializer(Application));
		}

		/// <summary>
		///     Internal access method to retrieve the list of note types.
		/// </summary>
		/// <returns>A list of all note type ids and names.</returns>
		NoteTypeList ICoreServiceAccess.GetNoteTypesByIdsOrNames(ICollection<long> ids, ICollection<string> names, out NoteTypeList globalList)
		{
			return GetPartialList<NoteType, NoteTypeList>("Core\\GetNoteTypesByIdsOrNames",
				ids, names,
				new NoteTypeDeserializer(Application), out globalList);
		}

		/// <summary>
		///     Internal access method to retrieve the list of note types.
		/// </summary>
		/// <returns>A list of all note type ids and names.</returns>
		NoteTypeList ICoreServiceAccess.GetNoteTypes(out NoteTypeList globalList)
		{
			return GetList<NoteType, NoteTypeList>("Core\\GetNoteTypes",
				new NoteTypeDeserializer(Application), out globalList);
		}

		/// <summary>
		///     Get the available roles on the given service.
		/// </summary>
		/// <returns>The available roles.</returns>
		RoleList ICoreServiceAccess.GetRolesByIdsOrNames(ICollection<long> ids, ICollection<string> names)
		{
			return GetPartialList<Role, RoleList>("Core\\GetRolesByIdsOrNames",
				ids, names,
				new RoleDeserializer(Application));
		}

		/// <summary>
		///     Get the available roles on the given service.
		/// </summary>
		/// <returns>The available roles.</returns>
		RoleList ICoreServiceAccess.GetRoles()
		{
			return GetList<Role, RoleList>("Core\\GetRoles",
				new RoleDeserializer(Application));
		}

		/// <summary>
		///     Internal access method for retrieving a specific user.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="userName">The user name.</param>
		/// <param name="allowDeleted">Set to True if deleted user should be allowed; otherwise, set to False.</param>
		/// <param name="isGlobal">True if the User is Global.  This is set by reference.</param>
		/// <returns>specific user if found. Otherwise null.</returns>
		User ICoreServiceAccess.GetUser(long userId, string userName, bool allowDeleted, out bool isGlobal)
		{
			var service = ServiceClient.CreateRequest("Core\\GetUser");
			// The user name takes precedence; userId is sent only when the name is null or empty.
			if (String.IsNullOrEmpty(userName))
			{
				service.AddParameter("userId", userId);
			}
			else
			{
				service.AddParameter("userName", userName);
			}

			service.AddParameter("acceptDeletedUser", allowDeleted);

			var response = ServiceClient.Execute(service);
			// isGlobal is set even when no user is returned.
			isGlobal = Convert.ToBoolean(response.Parameters.Values["isGlobal"]);

			Element propList = null;
			// Version 2 clients get the user as a structured element; older ones get an XML string
			// parsed into an Element.
			if (response.SerializationContext.IsClientVersion2)
			{
				// A missing user returns null rather than throwing.
				if (!response.Parameters.Values.ContainsKey("user"))
				{
					return null;
				}
				propList = response.Parameters.AccessElement("user") as Element;
			}
			else
			{
				var xml = response.Parameters.Values["user"] as string;
				// An empty or missing XML string means no user was found.
				if (String.IsNullOrEmpty(xml))
				{
					return null;
				}
				propList = new Element();
				propList.ReadXml(xml);
			}

			return new UserDeserializer(Application).Deserialize(propList);
		}

		/// <summary>
		///     Internal access method to retrieve the list of user groups.
		/// </summary>
		/// <returns>A list of all user group ids and names.</returns>
		UserGroupList ICoreServiceAccess.GetUserGroupsByIdsOrNames(ICollection<long> ids, ICollection<string> names, out UserGroupList globalList)
		{
			return GetPartialList<UserGroup, UserGroupList>("Core\\GetUserGroupsByIdsOrNames",
				ids, names,
				new UserGroupDeserializer(Application), out globalList);
		}

		/// <summary>
		///     Internal access method to retrieve the data for all user groups, including
		///     memberships.
		/// </summary>
		/// <returns>A list of all user ids, names, and group memberships.</returns>
		UserGroupList ICoreServiceAccess.GetUserGroups()
		{
			// Unlike the other list calls, this passes true, the flag the summary ties to
			// including group memberships.
			return GetList<UserGroup, UserGroupList>("Core\\GetUserGroups",
				new UserGroupDeserializer(Application), true);
		}

		#endregion List Retreieval

		#endregion Members
	}
}
