/*
 * Implements the Unity "Core" service methods. Each reads its inputs from the request, works
 * through the session's storage, keyword, document type and lock APIs, and writes serialized
 * results into the response. Every service method first requires a session. Many methods then pick
 * either the full data-source list or the session's own list, and use the data-source list when
 * security override is on. Store methods fill a DocumentStorageProperties, get page data from
 * pooled streamed files or posted eform data, pass both to StorageProvider and then release the
 * streams. Lock methods share one dictionary of lock outcomes per session, keyed by document ID
 * and kept in the session cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Common;
using Meldanix.Core.Security;
using Meldanix.Core.Unity;
using Meldanix.Core.Unity.Services;
using Meldanix.Core.AdministrationServices;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Services.Common;
using Meldanix.Services;
using Meldanix.Unity;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Core.Unity.Utilities;
using Meldanix.Types.Serialization;
using Guard = Meldanix.Common.Guard;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using RedactionFlavor = Meldanix.Drawing.RedactionFlavor;
using RedactionMetric = Meldanix.Drawing.RedactionMetric;

namespace Meldanix.Core.Unity.Services
{

	[ServiceClass(typeof(UnityProvider), "Core")]
	partial class Core : ServiceClassBase
	{
   
		//Maximum amount of records we wish to return from any list of keyword values
		private const Int32 POSSIBLE_VALUES = 1000;


		/// <summary>
		/// Builds a new model over this call's request and response. The store and reindex methods
		/// read typed inputs such as DocumentID, FileTypeID, Comment, DocumentDate and ModPackage
		/// through it instead of GetRequestProperty, and use its GetPageData to turn the request's
		/// streamed files into page data.
		/// </summary>
		UnityServiceModel getServiceModelInstance()
		{
			return new UnityServiceModel(this, this.SoaRequest, this.SoaResponse);
		}

		/// <summary>
		/// Returns the whole data set of a keyword type, queried with an empty filter string.
		/// GetKeywordDropDownValues differs by passing the caller's partial value. A keyword type
		/// that has no data set is rejected before any query runs.
		/// </summary>
		[ServiceMethod("GetKeywordDataSet")]
		[ServiceParameter("ktID", true, ServiceParameterDirection.In)]
		[ServiceParameter("list", false, ServiceParameterDirection.Out)]
		void getKeywordDataSet()
		{
			ServiceUtility.RequireSession(this.Session);
			// ktID defaults to 0 when the caller omits it, and the lookup searches the data
			// source's full keyword type list.
			KeywordType kt = KeywordType.GetKeywordTypes(this.Session.DataSourceName).Find(GetRequestProperty("ktID", 0L));
			if (!kt.UsesDataSet)
			{
				throw new InvalidOperationException(String.Format("The keyword type: '{0}' does not have a keyword data set configured.", kt.Name));
			}
			// Serialization runs inside the using block, so the results are turned into the
			// response element before they are disposed.
			using (KeywordDataSetResults ds = KeywordDataSet.GetDataSet(Session, kt, String.Empty))
			{
				SoaResponse.AddParameter("list", UnitySerializer.Serialize(ds, Session));
			}
		}

		/// <summary>
		/// Serves type-ahead values for a keyword type. Types with a data set are filtered by
		/// partialValue through KeywordDataSet. Drop-down list types go through a KeywordQuery
		/// capped at POSSIBLE_VALUES entries. Any other type is refused. The access check against
		/// the user's available keyword types runs first, so a type outside that set fails with
		/// InvalidOperationException before either branch is tried.
		/// </summary>
		[ServiceMethod("GetKeywordDropDownValues")]
		[ServiceParameter("ktID", true, ServiceParameterDirection.In)]
		[ServiceParameter("partialValue", true, ServiceParameterDirection.In)]
		[ServiceParameter("list", false, ServiceParameterDirection.Out)]
		void getKeywordDropDownValues()
		{
			ServiceUtility.RequireSession(this.Session);
			KeywordType kt = KeywordType.GetKeywordTypes(this.Session.DataSourceName).Find(GetRequestProperty("ktID", 0L));
			if (!User.GetAvailableKeywordTypes(Session).Contains(kt))
			{
				throw new InvalidOperationException(String.Format("The user has no access to keyword type: '{0}' ({1}).", kt.Name, kt.ID));
			}
			// An omitted partialValue becomes an empty string and is passed as the filter in both
			// branches.
			string partialValue = GetRequestProperty("partialValue", "");
			if (kt.UsesDataSet)
			{
				using (KeywordDataSetResults ds = KeywordDataSet.GetDataSet(Session, kt, partialValue))
				{
					SoaResponse.AddParameter("list", UnitySerializer.Serialize(ds, Session));
				}
			}
			else if (kt.DropDownList)
			{
				// This branch is reached only when kt.UsesDataSet is false, and the query is told
				// so explicitly. Value carries the caller's partial text as the match value.
				KeywordQuery query = new KeywordQuery(Session);
				query.SetKeywordType(kt);
				query.Value = partialValue;
				query.UseDataSet = false;
				// Counts the keywords taken so far. With the cap of 1000, the loop adds the 1000th
				// keyword, sees the count reach 1000 and breaks, so at most 1000 values are
				// serialized even when the query yields more.
				Int32 retrievedValues = 0;
				using (KeywordResults rval = query.Execute())
				{
					List<Meldanix.Common.Core.Keywords.Keyword> rvalist = new List<Meldanix.Common.Core.Keywords.Keyword>();
					foreach (var k in rval)
					{
						rvalist.Add(k);
						retrievedValues++;
						if (retrievedValues >= POSSIBLE_VALUES)
						{
							break;
						}
					}
					SoaResponse.AddParameter("list", UnitySerializer.Serialize(rvalist, Session));
				}
			}
			else
			{
				// Reached when the type neither uses a data set nor is configured as a drop-down
				// list.
				throw new InvalidOperationException(String.Format("The keyword type: '{0}' ({1}) does not have a keyword data set configured.", kt.Name, kt.ID));
			}
		}
		
		/// <summary>
		/// Streams the output of one custom query back to the client. The list searched is
		/// requested with unityAPICustomQueryDelegate as the filter callback, so an ID whose query
		/// type that filter turns down ends in the same ArgumentException as an unknown ID.
		/// </summary>
		[ServiceMethod("GetCustomQueryData")]
		[ServiceParameter("id", true, ServiceParameterDirection.In)]
		[ServiceParameter("streamedFile", true, ServiceParameterDirection.Out)]
		void getCustomQueryData()
		{
			ServiceUtility.RequireSession(this.Session);
			CustomQueryList customQueryList = CustomQuery.GetCustomQueries(this.Session, unityAPICustomQueryDelegate);
			Int64 customId = GetRequestProperty("id", 0L);

			CustomQuery customQuery = customQueryList.Find(customId);
			if (customQuery == null)
			{
				throw new ArgumentException(String.Concat("Could not find CustomQuery with ID: ", customId));
			}

			// The query output is not put into the response itself. Its stream is registered in
			// the stream service pool under this StreamedFile, and only the StreamedFile
			// descriptor is returned as streamedFile.
			StreamedFile sFile = new StreamedFile(StreamingType.File);
			StreamService.AddStreamedFileToPool(sFile, customQuery.GetStream(Session));
			SoaResponse.AddParameter("streamedFile", sFile);
		}

		/// <summary>
		/// Accepts CustomQuery.AllowCustomQueryInUICallbackDelegate callback and checks CustomQuery type that determines if
		/// Query type is allowed to use within Unity
		/// </summary>
		/// <param name="cq">CustomQuery to test</param>
		/// <returns>true, if CustomQuery type is allowed within Unity, false otherwise</returns>
		internal static bool unityAPICustomQueryDelegate(CustomQuery cq)
		{
			// Works as an allow-list on the query type. The nine listed types return true and
			// every unlisted type returns false, so a type without a case here stays out of
			// GetCustomQueries and GetCustomQueryData.
			switch (cq.Type)
			{
				case CustomQueryType.DocumentList:		// 1
				case CustomQueryType.WorkView:			// 2
				case CustomQueryType.Keyword:			// 3
				case CustomQueryType.WorkflowList:		// 4
				case CustomQueryType.QueueList:			// 5
				case CustomQueryType.TaskView:			// 6
				case CustomQueryType.FullTextSearch:	// 7
				case CustomQueryType.CallbackWorkView:	// 10
				case CustomQueryType.HL7ImmunizationNORTH:	// 11
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Creates a new document from either pooled streamed files or, for eform file types only,
		/// posted form data. It applies the optional comment, disk group, date, options and keyword
		/// values from the ModPackage before StorageProvider stores it. When both StreamedFileList
		/// and PostData are present, the streamed files are used. Whatever page data was obtained
		/// is released in finally, even if storage throws.
		/// </summary>
		[ServiceMethod("StoreDocument")]
		[ServiceParameter("DocumentTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("FileTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("StreamedFileList", false, ServiceParameterDirection.In)]
		[ServiceParameter("PostData", false, ServiceParameterDirection.In)]
		[ServiceParameter("AllowLogging", false, ServiceParameterDirection.In)]
		[ServiceParameter("Extensions", true, ServiceParameterDirection.In)]
		[ServiceParameter("AutoName", false, ServiceParameterDirection.In)]
		[ServiceParameter("Comment", false, ServiceParameterDirection.In)]
		[ServiceParameter("DiskgroupID", false, ServiceParameterDirection.In)]
		[ServiceParameter("DocumentDate", false, ServiceParameterDirection.In)]
		[ServiceParameter("ExpandKeysets", false, ServiceParameterDirection.In)]
		[ServiceParameter("ModPackage", true, ServiceParameterDirection.In)]
		[ServiceParameter("Options", false, ServiceParameterDirection.In)]
		[ServiceParameter("FieldSerializationVersion", false, ServiceParameterDirection.In)]
		[ServiceParameter("Document", true, ServiceParameterDirection.Out)]
		[ServiceParameter("TextEncoding", false, ServiceParameterDirection.In)]
		void storeDocument()
		{
		    ServiceUtility.RequireSession(this.Session);
            var sm = this.getServiceModelInstance();
			StorageProvider _storageProvider = new StorageProvider(this.Session);
			DocumentStorageProperties storageProperties = new DocumentStorageProperties();
			if(sm.TextEncoding != null)
			{
				// TextEncoding is read as a numeric code page for Encoding.GetEncoding; for
				// example, 65001 selects UTF-8. When it is absent, the document's TextEncoding
				// property is left unset.
				storageProperties.DocumentProperties.TextEncoding = System.Text.Encoding.GetEncoding( Convert.ToInt32(sm.TextEncoding) );
			}
			storageProperties.SystemProperties.FileType = FileType.GetFileTypesForSystem(this.Session.DataSourceName).Find(sm.FileTypeID);

			long docTypeId = sm.DocumentTypeID;
			// The document type is looked up in the session's list, not the data source's. A type
			// missing from that list is rejected with the same ArgumentException as an unknown ID.
			storageProperties.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(this.Session).Find(docTypeId);
			if (storageProperties.DocumentProperties.DocumentType == null)
			{
				throw new ArgumentException("Invalid document type ID #" + docTypeId.ToString() + " specified.", "DocumentTypeID");
			}

			// Only the simple and complex eform display types set this flag, and it later decides
			// whether PostData is allowed. An eform file type also needs an electronic form
			// revision for the document type; otherwise storage is refused before any page data is
			// read.
			bool isEformFileType = false;
			if (storageProperties.SystemProperties.FileType.DisplayType == DisplayType.SimpleEForm ||
				storageProperties.SystemProperties.FileType.DisplayType == DisplayType.ComplexEForm)
			{
				if (ElectronicForm.GetElectronicFormRevision(Session, storageProperties.DocumentProperties.DocumentType, 0L, storageProperties.DocumentProperties.DocumentType.RevisionID, docTypeId) == null)
				{
					throw new InvalidOperationException(String.Format("An electronic form has not been configured for document type '{0}' (#{1}).",
						storageProperties.DocumentProperties.DocumentType.Name, storageProperties.DocumentProperties.DocumentType.ID));
				}
				isEformFileType = true;
			}
			// Both start as null so the finally block can tell which source, if any, was obtained
			// and release only that one.
			PageDataList pageData = null;
			Meldanix.Types.StreamedFileList qqsf = null;
			try
			{
				// The model returns the page data together with the pooled list behind it. That
				// list is what the finally block removes from the pool.
				if (SoaRequest["StreamedFileList"] != null)
				{
					sm.GetPageData(out pageData, out qqsf);
				}
				else if (SoaRequest["PostData"] != null)
				{
					if (!isEformFileType)
					{
						throw new InvalidOperationException("PostData can only be used to create EForm documents.");
					}
					// PostData needs a field serialization version. The optional
					// FieldSerializationVersion value is passed as a nullable Int64 to
					// GetRequiredFieldSerializationVersion, and the version it returns is used to
					// build the eform page data.
					FieldSerializationVersion fieldSerializationVersion = UnityServiceModel.GetRequiredFieldSerializationVersion(
						GetRequestProperty("FieldSerializationVersion", null as Int64?));
					pageData = sm.GetEFormPageData(this.Session, fieldSerializationVersion);
				}
				else
				{
					throw new ArgumentException("Request must either contain a streamed file list or post data.");
				}

				string comment = sm.Comment;
				if (!String.IsNullOrEmpty(comment))
				{
					storageProperties.DocumentProperties.Comment = comment;
				}
				// A disk group ID of zero or less, or a DocumentDate of DateTime.MinValue, counts
				// as not supplied and leaves the matching system property untouched.
				long diskgroupId = sm.DiskGroupID;
				if (diskgroupId > 0)
				{
					storageProperties.SystemProperties.DiskgroupID = diskgroupId;
				}
				DateTime docDate = sm.DocumentDate;
				if (docDate != DateTime.MinValue)
				{
					storageProperties.SystemProperties.DocumentDate = docDate;
				}
				storageProperties.KeywordProperties.ExpandKeywordSets = sm.ExpandKeysets;
				// Options uses -1 as its "absent" marker. Any value of zero or more is cast
				// straight to StorageOptions and replaces the default. For example, Options=0 sets
				// StorageOptions to 0, while omitting Options keeps the value
				// DocumentStorageProperties started with.
				Int64 options = GetRequestProperty("Options", -1L);
				if (options > -1L)
				{
					storageProperties.StorageOptions = (StorageOptions)options;
				}
				// ModPackage carries the keyword values. Guard throws if it is null, before any
				// keyword record is built and before anything is stored.
				Meldanix.Types.Element modPackage = sm.ModPackage;
				Guard.VerifyArgumentNotNull(modPackage, "modPackage");

				//create keyword record list. this list will be assigned to keyword properties,
				//if there is no iKeyProc, in the case, we'll need this list for indexing
				storageProperties.KeywordProperties.KeywordRecords = new Meldanix.Common.Core.Keywords.KeywordRecordList();

				//This one adds standalone keywords and SIKGs to the keyword record list
				ServiceUtility.AddStandaloneAndSIKGSToKeywordRecordList(this.Session, storageProperties.DocumentProperties.DocumentType, storageProperties.KeywordProperties.KeywordRecords, modPackage);
				// MIKGS records are added to the same list, after the standalone and SIKG records
				// written by the call above.
				ServiceUtility.AddMIKGSToKeywordRecordList(this.Session, storageProperties.KeywordProperties.KeywordRecords, modPackage);

				// Storage runs only after every property above has been set. The returned document
				// is serialized as the Document output.
				var d = _storageProvider.StoreNewDocument(pageData, storageProperties);

				Meldanix.Types.Element ele = UnitySerializer.Serialize(d);

				SoaResponse.AddParameter("Document", ele);
			}
			finally
			{
				// A pooled list is removed from the stream pool. The Dispose branch covers page
				// data that did not come from the pool, as on the PostData path.
				if (qqsf != null)
				{
					StreamService.RemoveStreamedFileListFromPool(qqsf);
				}
				else if (pageData != null)
				{
					pageData.Dispose();	// kind of redundant
				}
			}
		}

		/// <summary>
		/// Adds a new revision to an existing document from pooled streamed files. When
		/// GetOverrideSecurity is true for the session, StoreRevisions privilege checks are
		/// suppressed for the whole body. That override is disposed in finally, so later calls on
		/// the session are checked again.
		/// </summary>
		[ServiceMethod("StoreRevision")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("FileTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("StreamedFileList", true, ServiceParameterDirection.In)]
		[ServiceParameter("Extensions", true, ServiceParameterDirection.In)]
		[ServiceParameter("Comment", false, ServiceParameterDirection.In)]
		[ServiceParameter("Document", true, ServiceParameterDirection.Out)]
		[ServiceParameter("Revision", true, ServiceParameterDirection.Out)]
		void storeRevision()
		{
			ServiceUtility.RequireSession(this.Session);

			UnityServiceModel sm = this.getServiceModelInstance();
			StorageProvider _storageProvider = new StorageProvider(this.Session);
			Revision d;
			IDisposable overrideDocPrivDisposable = null;
			try
			{
				if (ServiceUtility.GetOverrideSecurity(Session))
				{
					overrideDocPrivDisposable = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreRevisions);
				}

				// A null result gets one message that covers both a missing document and one the
				// current user cannot access.
				Document doc = ServiceUtility.GetDocumentByIDWithDeletedCheck(this.Session, sm.DocumentID);
				if (doc == null)
				{
					throw new InvalidOperationException(String.Format("Document(# {0}) does not exist or the current user do not have access to it.", sm.DocumentID));
				}
				DocumentStorageProperties storageProperties = new DocumentStorageProperties();
				// Hashed eform data is not validated for revisions stored through this method.
				storageProperties.KeywordProperties.ValidateHashedEFormData = false;
				storageProperties.DocumentProperties.Document = doc;
				storageProperties.SystemProperties.FileType = FileType.GetFileTypesForSystem(this.Session.DataSourceName).Find(sm.FileTypeID);
				//have to replicate the check in StorageProvider
				if (storageProperties.SystemProperties.FileType.DisplayType.Equals(DisplayType.SAR) ||
					storageProperties.SystemProperties.FileType.DisplayType.Equals(DisplayType.EDR) ||
					storageProperties.SystemProperties.FileType.DisplayType.Equals(DisplayType.SimpleEForm)	||
					storageProperties.SystemProperties.FileType.DisplayType.Equals(DisplayType.ComplexEForm))
				{
					// For SAR, EDR and both eform display types, keyword processing is turned off
					// for the stored revision.
					storageProperties.KeywordProperties.ProcessKeywords = false;
				}

				PageDataList pageData;
				Meldanix.Types.StreamedFileList qqsf;
				// Reads the StreamedFileList parameter into page data and returns the pooled list,
				// so it can be released after storage.
				sm.GetPageData(out pageData, out qqsf);

				string comment = sm.Comment;
				if (!String.IsNullOrEmpty(comment))
				{
					storageProperties.DocumentProperties.Comment = comment;
				}

				// The response carries both the new Revision and the parent Document, each
				// serialized after StoreRevision returns.
				d = _storageProvider.StoreRevision(pageData, storageProperties);
				SoaResponse.AddParameter("Revision", UnitySerializer.Serialize(d));
				Meldanix.Types.Element ele = UnitySerializer.Serialize(storageProperties.DocumentProperties.Document);
				SoaResponse.AddParameter("Document", ele);
				// The pool entry is removed only on this path. If an earlier step throws, this
				// line is skipped and finally disposes only the privilege override.
				StreamService.RemoveStreamedFileListFromPool(qqsf);
			}
			finally
			{
				if (overrideDocPrivDisposable != null)
				{
					overrideDocPrivDisposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Stores page data as an extra rendition of an existing document. It follows the same
		/// steps as StoreRevision, but suppresses StoreRenditions checks under override and returns
		/// only the Document.
		/// </summary>
		[ServiceMethod("StoreRendition")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("FileTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.In)]
		[ServiceParameter("StreamedFileList", true, ServiceParameterDirection.In)]
		[ServiceParameter("Extensions", true, ServiceParameterDirection.In)]
		[ServiceParameter("Comment", false, ServiceParameterDirection.In)]
		[ServiceParameter("Document", true, ServiceParameterDirection.Out)]
		void storeRendition()
		{
			ServiceUtility.RequireSession(this.Session);

			UnityServiceModel sm = this.getServiceModelInstance();
			StorageProvider storageProvider = new StorageProvider(this.Session);
			IDisposable overrideDocPrivDisposable = null;
			try
			{
				if (ServiceUtility.GetOverrideSecurity(Session))
				{
					overrideDocPrivDisposable = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreRenditions);
				}

				DocumentStorageProperties storageProperties = new DocumentStorageProperties();

				Document doc = ServiceUtility.GetDocumentByIDWithDeletedCheck(this.Session, sm.DocumentID);
				storageProperties.SystemProperties.FileType = FileType.GetFileTypesForSystem(this.Session.DataSourceName).Find(sm.FileTypeID);
				storageProperties.DocumentProperties.Document = doc;
			
				//have to replicate the check in StorageProvider
				if (storageProperties.SystemProperties.FileType.DisplayType.Equals(DisplayType.SAR) ||
					storageProperties.SystemProperties.FileType.DisplayType.Equals(DisplayType.EDR) ||
					storageProperties.SystemProperties.FileType.DisplayType.Equals(DisplayType.SimpleEForm)	||
					storageProperties.SystemProperties.FileType.DisplayType.Equals(DisplayType.ComplexEForm))
				{
					storageProperties.KeywordProperties.ProcessKeywords = false;
				}

				PageDataList pageData;
				Meldanix.Types.StreamedFileList qqsf;
				sm.GetPageData(out pageData, out qqsf);

				string comment = sm.Comment;
				if (!String.IsNullOrEmpty(comment))
				{
					storageProperties.DocumentProperties.Comment = comment;
				}

				// The provider's return value is not used; the document fetched before storage is
				// what gets serialized as Document.
				storageProvider.StoreRendition(pageData, storageProperties);
				Meldanix.Types.Element ele = UnitySerializer.Serialize(doc);
				SoaResponse.AddParameter("Document", ele);
                StreamService.RemoveStreamedFileListFromPool(qqsf);
            }
			finally
			{
				if (overrideDocPrivDisposable != null)
				{
					overrideDocPrivDisposable.Dispose();
				}
			}
		}


		/// <summary>
		/// Stores a new revision of an eform document. It reads one rendition of the requested
		/// revision to take the document and file type from it, instead of taking FileTypeID from
		/// the request. Keyword processing is always off here. A non-revisable document type makes
		/// a plain Exception stop the call before any page data is read.
		/// </summary>
		[ServiceMethod("StoreEFormRevision")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.In)]
		[ServiceParameter("StreamedFileList", true, ServiceParameterDirection.In)]
		[ServiceParameter("Extensions", true, ServiceParameterDirection.In)]
		[ServiceParameter("Comment", false, ServiceParameterDirection.In)]
		[ServiceParameter("Document", true, ServiceParameterDirection.Out)]
		void storeEFormRevision()
		{
			ServiceUtility.RequireSession(this.Session);

			UnityServiceModel sm = this.getServiceModelInstance();

			IDisposable overrideDocPrivDisposable = null;
			try
			{
				if (ServiceUtility.GetOverrideSecurity(Session))
				{
					overrideDocPrivDisposable = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreRevisions);
				}

				// DocumentID and RevisionID default to 0 and Comment to an empty string when
				// absent. An empty comment leaves the storage comment unset.
				Int64 docId = GetRequestProperty("DocumentID", 0L);
				Int64 revisionId = GetRequestProperty("RevisionID", 0L);
				string comment = GetRequestProperty("Comment", String.Empty);

				Revision rev = ServiceUtility.GetRevision(this.Session, docId, revisionId);
				// The rendition is looked up with the constant 24 inside the revision. Its
				// Document and FileType then drive the whole store.
				Rendition r = rev.Renditions.Find(24L);
				Document doc = r.Document;
				if (!doc.DocumentType.Options.Revisable)
				{
					throw new Exception("Revision cannot be stored. Document Type '" + doc.DocumentType.Name + "' is not reviseable");
				}

				DocumentStorageProperties storageProperties = new DocumentStorageProperties();

				storageProperties.DocumentProperties.Document = doc;
				storageProperties.SystemProperties.FileType = r.FileType;
				storageProperties.KeywordProperties.ProcessKeywords = false;

				if (!String.IsNullOrEmpty(comment))
				{
					storageProperties.DocumentProperties.Comment = comment;
				}

				PageDataList pageData;
				Meldanix.Types.StreamedFileList qqsf;
				sm.GetPageData(out pageData, out qqsf);
				StorageProvider storageProvider = new StorageProvider(this.Session);
				storageProvider.StoreRevision(pageData, storageProperties);
				Meldanix.Types.Element ele = UnitySerializer.Serialize(storageProperties.DocumentProperties.Document);
				SoaResponse.AddParameter("Document", ele);
                StreamService.RemoveStreamedFileListFromPool(qqsf);
            }
			finally
			{
				if (overrideDocPrivDisposable != null)
				{
					overrideDocPrivDisposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Assigns a document the document type given by DocumentTypeID. It optionally sets the
		/// document date and storage options, then applies keyword changes from the ModPackage. The
		/// ModPackage is checked against keyword security before the document is loaded. The Index
		/// privilege is checked on the document's current type, after any override has been opened.
		/// </summary>
		[ServiceMethod("Reindex")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("DocumentTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("DocumentDate", false, ServiceParameterDirection.In)]
		[ServiceParameter("KeywordRecords", false, ServiceParameterDirection.In)]
		[ServiceParameter("ExpandKeysets", false, ServiceParameterDirection.In)]
		[ServiceParameter("ModPackage", true, ServiceParameterDirection.In)]
		[ServiceParameter("options", false, ServiceParameterDirection.In)]
		[ServiceParameter("Document", true, ServiceParameterDirection.Out)]
		void reindex()
		{
		    ServiceUtility.RequireSession(this.Session);
			UnityServiceModel sm = this.getServiceModelInstance();
			Meldanix.Types.Element modPackage = sm.ModPackage;

			//Ensure that the ModPackage has the correct security permissions to perform the keyword changes
			ServiceUtility.VerifyKeywordContainerChanges(this.Session, modPackage);

			Int64 docId = sm.DocumentID;
			Int64 dtId = sm.DocumentTypeID;
			// DocumentDate arrives as an epoch number, with -1 meaning absent. The date test below
			// is != -1 while the options test is > -1, so a negative date other than -1 is still
			// converted.
			Int64 ep = GetRequestProperty("DocumentDate", -1L);
			Int64 lOptions = GetRequestProperty("options", -1L);
			StorageProvider storageProvider = new StorageProvider(this.Session);
			IDisposable overrideDocPrivDisposable = null;

			try
			{
				if (ServiceUtility.GetOverrideSecurity(Session))
				{
					overrideDocPrivDisposable = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Index);
				}
				Document doc = ServiceUtility.GetDocumentByIDWithDeletedCheck(this.Session, docId);
				// The privilege is tested against the document's current type, not the target
				// dtId. When the user lacks it, SessionDoesNotHaveRightsException names the user
				// and the document.
				if (User.GetDocumentTypePrivileges(this.Session, DocumentPrivilege.Index, doc.DocumentType.ID))
				{
					DocumentStorageProperties storageProperties = new DocumentStorageProperties();
					storageProperties.DocumentProperties.Document = doc;
					storageProperties.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(this.Session).Find(dtId);
					storageProperties.KeywordProperties.KeywordRecords = doc.KeywordRecords; //Preserve original keywords
					storageProperties.KeywordProperties.ExpandKeywordSets = sm.ExpandKeysets;

					if (ep != -1)
					{
						storageProperties.SystemProperties.DocumentDate = Meldanix.Public.Utility.EpochToDateTime(ep);
					}
					if (lOptions > -1L)
					{
						storageProperties.StorageOptions = (StorageOptions)lOptions;
					}

					// Reindexing uses the document's existing keyword records. The ModPackage
					// changes are saved only afterwards, against the same storage properties.
					storageProvider.ReindexDocument(storageProperties);

					//Save any previously stripped keyword values
					ServiceUtility.SaveDocumentKeywordChanges(this.Session, storageProperties, modPackage);

					var ele = UnitySerializer.Serialize(storageProperties.DocumentProperties.Document);
					SoaResponse.AddParameter("Document", ele);
				}
				else
				{
					throw new SessionDoesNotHaveRightsException(string.Format("User '{0}' ({1}) does not have privileges to reindex document #{2}", this.Session.User.Name, this.Session.User.ID.ToString(), docId.ToString()));
				}
			}
			finally
			{
				if (overrideDocPrivDisposable != null)
				{
					overrideDocPrivDisposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Changes the file type of one rendition of a document. The document is reindexed under
		/// its current document type, and ChangeFileType marks the FileType set here as the change
		/// to apply. The Index privilege is required, just as in Reindex.
		/// </summary>
		[ServiceMethod("ReindexRendition")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.In)]
		[ServiceParameter("RenditionID", true, ServiceParameterDirection.In)]
		[ServiceParameter("FileTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("options", false, ServiceParameterDirection.In)]
		[ServiceParameter("Document", true, ServiceParameterDirection.Out)]
		void reindexRendition()
		{
		    ServiceUtility.RequireSession(this.Session);
			UnityServiceModel sm = this.getServiceModelInstance();
			Int64 docId = sm.DocumentID;
			Int64 rev = sm.RevisionID;
			Int64 rend = sm.RenditionID;
			Int64 ft = sm.FileTypeID;
			Int64 lOptions = GetRequestProperty("options", -1L);

			StorageProvider storageProvider = new StorageProvider(this.Session);
			IDisposable overrideDocPrivDisposable = null;

			try
			{
				if (ServiceUtility.GetOverrideSecurity(Session))
				{
					overrideDocPrivDisposable = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Index);
				}
				Document doc = ServiceUtility.GetDocumentByIDWithDeletedCheck(this.Session, docId);
				if (User.GetDocumentTypePrivileges(this.Session, DocumentPrivilege.Index, doc.DocumentType.ID))
				{
					DocumentStorageProperties storageProperties = new DocumentStorageProperties();
					storageProperties.DocumentProperties.Document = doc;
					// Reading the rendition runs under a nested override of
					// OverrideRetentionOnRevProcess, disposed as soon as the rendition is fetched.
					// The outer Index override, if any, stays open until finally.
					using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.OverrideRetentionOnRevProcess))
					{
						storageProperties.DocumentProperties.Rendition = doc.Revisions[rev].Renditions[rend];
					}
					storageProperties.DocumentProperties.DocumentType = doc.DocumentType;
					storageProperties.DocumentProperties.ChangeFileType = true;
					// FileType.FromID is used here, instead of searching the system file type list
					// as the store methods do.
					storageProperties.SystemProperties.FileType = FileType.FromID(this.Session.DataSourceName, ft);
					if (lOptions > -1L)
					{
						storageProperties.StorageOptions = (StorageOptions)lOptions;
					}

					storageProvider.ReindexDocument(storageProperties);

					var ele = UnitySerializer.Serialize(storageProperties.DocumentProperties.Document);
					SoaResponse.AddParameter("Document", ele);
				}
				else
				{
					throw new SessionDoesNotHaveRightsException("User does not have privileges to reindex document.");
				}
			}
			finally
			{
				if (overrideDocPrivDisposable != null)
				{
					overrideDocPrivDisposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Creates a redacted document from a parent document and a list of image modifications.
		/// Each modification has a flavor, a metric, a 1-based page and a rectangle. Markup text
		/// modifications also carry font settings, and their text height is computed from the
		/// target page's vertical DPI. StoreRedaction receives only an empty page list, which is
		/// disposed after the call.
		/// </summary>
		[ServiceMethod("StoreRedaction")]
		[ServiceParameter("ParentDocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("UseColor", false, ServiceParameterDirection.In)]
		[ServiceParameter("ImageModifications", true, ServiceParameterDirection.In)]
		[ServiceParameter("Document", true, ServiceParameterDirection.Out)]
		void storeRedaction()
		{
		    ServiceUtility.RequireSession(this.Session);
			StorageProvider storageProvider = new StorageProvider(this.Session);
			IDisposable overrideDocPrivDisposable = null;
			try
			{
				if (ServiceUtility.GetOverrideSecurity(Session))
				{
					overrideDocPrivDisposable = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreRevisions);
				}

				DocumentStorageProperties documentStorageProps = new DocumentStorageProperties();
				documentStorageProps.DocumentProperties.Document = ServiceUtility.GetDocumentByIDWithDeletedCheck(this.Session, GetRequestProperty("ParentDocumentID", 0L));
				documentStorageProps.PageLayoutProperties.UseColor = GetRequestProperty("UseColor", false);

				var mods = this.GetRequestElementList("ImageModifications");
				foreach (Meldanix.Types.Element el in mods)
				{
					IImageModification modification = ImageModification.GetModification();

					// Flavor and Metric are parsed by name ignoring case, so "markuptext" and
					// "MarkupText" both work. An unknown name makes Enum.Parse throw
					// ArgumentException, which ends the whole request with nothing stored.
					modification.Properties.Flavor = (RedactionFlavor)Enum.Parse(typeof(RedactionFlavor), Convert.ToString(el.Properties["Flavor"]), true);
					if (modification.Properties.Flavor == RedactionFlavor.MarkupRevision)
					{
						throw new System.InvalidOperationException("RedactionFlavor.MarkupRevision is not supported . Please use RedactionFlavor.MarkupText flavor instead.");
					}
					modification.Properties.Metric = (RedactionMetric)Enum.Parse(typeof(RedactionMetric), Convert.ToString(el.Properties["Metric"]), true);
					// Pages arrive 1-based and are stored 0-based; Page 3 becomes 2. That 0-based
					// index is also used below to read the page's DPI.
					modification.Properties.Page = (Convert.ToInt64(el.Properties["Page"]) - 1);
                    if(modification.Properties.Flavor == RedactionFlavor.MarkupText)
					{
						modification.Properties.MarkupText = this.GetPropertyFromElement(el, "MarkupText", String.Empty);
						Meldanix.Types.Element fontProperties = new Meldanix.Types.Element();
						// Font settings are optional. Without them an empty element is searched,
						// so each font property takes the default given in its own call: not bold,
						// empty name, black, size 12, no strikeout, underline or italic.
						fontProperties = this.GetPropertyFromElement(el, "MarkupTextFontSettings", fontProperties);
						Byte nOne  = 1;
						Byte nZero = 0;
						// Bold maps to weight 700 and regular to 400. Strikeout, underline and
						// italic become the bytes 1 and 0.
						Int32 fontWeight = (Convert.ToBoolean(this.GetPropertyFromElement(fontProperties, "Bold", false))) ? 700 : 400;
						modification.Properties.MarkupTextFontWeight = fontWeight;
						modification.Properties.MarkupTextFontName = this.GetPropertyFromElement(fontProperties, "Name", String.Empty);
						// The default colour is black in Win32 COLORREF form, passed as Int64 to
						// match how the element stores it, then narrowed with CastToInt32.
						modification.Properties.MarkupTextFontColor = Common.OnBaseUtility.CastToInt32(this.GetPropertyFromElement(fontProperties, "Color", (Int64)System.Drawing.ColorTranslator.ToWin32(Color.Black) ));
						modification.Properties.MarkupTextFontStrikeout = Convert.ToBoolean(this.GetPropertyFromElement(fontProperties, "Strikeout", false)) ? nOne : nZero;
						modification.Properties.MarkupTextFontUnderline = Convert.ToBoolean(this.GetPropertyFromElement(fontProperties, "Underline", false)) ? nOne : nZero;
						modification.Properties.MarkupTextFontItalic    = Convert.ToBoolean(this.GetPropertyFromElement(fontProperties, "Italic", false)) ? nOne : nZero;
						// Size is cast to Int64, so the stored value must be an Int64. The Font
						// constructor below reads it as points.
						Int64 size = (Int64)this.GetPropertyFromElement(fontProperties, "Size", 12L);
						Int64 dpi;
						// Both privilege checks are suppressed only while the page is read from
						// the default rendition of the latest revision. The page index is the
						// 0-based value computed above.
						using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.OverrideRetentionOnRevProcess, DocumentPrivilege.ViewRedactions }))
						{
							dpi = documentStorageProps.DocumentProperties.Document.DefaultRenditionOfLatestRevision.Pages[Common.OnBaseUtility.CastToInt32(modification.Properties.Page)].VerticalDPI;
						}
						using (Font font = new System.Drawing.Font(modification.Properties.MarkupTextFontName, size))
                        {
							// Font.GetHeight(dpi) gives the line spacing in pixels at that
							// resolution. A 12-point font at 300 DPI has an em size of 50 pixels,
							// and GetHeight adds the font's spacing on top, so the stored height
							// is somewhat larger.
							modification.Properties.MarkupTextFontHeight = Common.OnBaseUtility.CastToInt32(font.GetHeight(dpi));
						}
					}
					// X, Y, Width and Height are read from every modification and form the
					// rectangle as given, with no scaling here.
					Int32 x = Common.OnBaseUtility.ConvertToInt32(el.Properties["X"]);
					Int32 y = Common.OnBaseUtility.ConvertToInt32(el.Properties["Y"]);
					Int32 w = Common.OnBaseUtility.ConvertToInt32(el.Properties["Width"]);
					Int32 h = Common.OnBaseUtility.ConvertToInt32(el.Properties["Height"]);
					modification.Properties.Location = new Rectangle(x, y, w, h);
					documentStorageProps.DocumentProperties.ImageModifications.Add(modification);
				}

				// The returned document is serialized as Document while the empty page list is
				// still alive, and the list is disposed afterwards.
				using (PageDataList newPages = new PageDataList())
				{
					var ele = UnitySerializer.Serialize(storageProvider.StoreRedaction(newPages, documentStorageProps));
					SoaResponse.AddParameter("Document", ele);
				}
			}
			finally
			{
				if (overrideDocPrivDisposable != null)
				{
					overrideDocPrivDisposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Only registers the request's streamed files in the pool. Nothing is stored and no output
		/// is returned.
		/// </summary>
		[ServiceMethod("PrepareStreams")]
		[ServiceParameter("StreamedFileList", true, ServiceParameterDirection.In)]
		void prepareStreams()
		{
			ServiceUtility.RequireSession(this.Session);
			//In order to retrieve streams they need to be added to the stream service's "pool".
			StreamService.AddStreamedFileListToPool(StreamedFileList.FromRequest(this.SoaRequest, "StreamedFileList"), false);
		}

		/// <summary>
		/// Sets or updates the most recent Document Lock Status for a given document.
		/// </summary>
		/// <param name="docID">The ID of the document to add cache a lock status for</param>
		/// <param name="status">The status of the document</param>
		private void addToUnityAPIDocumentLockCache(long docID, DocumentLockStatus status)
		{
			// The per-session dictionary is created on the first add and kept in the session cache
			// under one fixed key, which all three lock cache helpers share. Dictionary.Add throws
			// ArgumentException when the document ID is already present, so a caller replacing an
			// entry must remove it first.
			Dictionary<long, DocumentLockStatus> documentLockCache = Session.Cache.GetItem(CacheKey.UnityAPILockedDocuments) as Dictionary<long, DocumentLockStatus>;
			if (documentLockCache == null)
			{
				documentLockCache = new Dictionary<long, DocumentLockStatus>();
				Session.Cache.AddItem(CacheKey.UnityAPILockedDocuments, documentLockCache);
			}
			documentLockCache.Add(docID, status);
		}

		/// <summary>
		/// Retrieves the most recent Document lock status for a given document ID
		/// </summary>
		/// <param name="docID">The ID of the document to find a lock for</param>
		/// <returns>An existing lock within the Unity API Document Lock Cache. This value can be null if the session doesn't have a lock open for the provided document ID.</returns>
		private DocumentLockStatus getLockStatusFromUnityAPIDocumentLockCache(long docID)
		{
			// A missing dictionary and a missing entry both give null. LockDocument treats null as
			// "not yet locked in this session", and GetExistingLock as "nothing to report".
			Dictionary<long, DocumentLockStatus> documentLockCache = Session.Cache.GetItem(CacheKey.UnityAPILockedDocuments) as Dictionary<long, DocumentLockStatus>;
			if (documentLockCache == null)
			{
				return null;
			}

			DocumentLockStatus outLock;
			if (!documentLockCache.TryGetValue(docID, out outLock))
			{
				//No lock for this document currently cached
				return null;
			}
			
			return outLock;
		}

		/// <summary>
		/// Removes a document lock from the cache.
		/// </summary>
		/// <param name="docID">The ID of the document to remove a lock status from</param>
		private bool removeLockstatusFromUnityAPIDocumentLockCache(long docID)
		{
			// Each failure is logged and returned as false instead of thrown, so callers go on
			// either way. The result is true only when an entry existed and was removed.
			Dictionary<long, DocumentLockStatus> documentLockCache = Session.Cache.GetItem(CacheKey.UnityAPILockedDocuments) as Dictionary<long, DocumentLockStatus>;
			if (documentLockCache == null)
			{
				ErrorViewerWriter.WriteMessage("Unity Document Lock Cache on Session {0} could not be found while unlocking document {1}.", Session.ID, docID);
				return false;
			}
			DocumentLockStatus currentStatus;
			if (!documentLockCache.TryGetValue(docID, out currentStatus))
			{
				ErrorViewerWriter.WriteMessage("Unity Document Lock Cache on Session {0} did not have a record of a lock on document {1}.", Session.ID, docID);
				return false;
			}

			if (!documentLockCache.Remove(docID))
			{
				ErrorViewerWriter.WriteMessage("Unity Document Lock Cache on Session {0} failed to remove the record of the lock on document {1}.", Session.ID, docID);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Locks a document for this session and caches the outcome, success or failure, by
		/// document ID. With a cached Success, the lock is not touched and ErrorAlreadyLocked is
		/// returned. With a cached error, locking is tried again, and the cache entry is replaced
		/// only if TryLock succeeds. On the first call the outcome is cached even when locking
		/// fails, which is what sends later calls for that document down the retry path.
		/// </summary>
		[ServiceMethod("LockDocument")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("Status", true, ServiceParameterDirection.Out)]
		[ServiceParameter("UserID", false, ServiceParameterDirection.Out)]
		[ServiceParameter("LockTime", false, ServiceParameterDirection.Out)]
		void lockDocument()
		{
		    ServiceUtility.RequireSession(this.Session);

			long docId = GetRequestProperty("DocumentID", 0L);
			Document doc;

			DocumentLockStatus lockStatus = getLockStatusFromUnityAPIDocumentLockCache(docId);
			if (lockStatus != null)
			{
				switch (lockStatus.Status)
				{
					case DocumentLock.Success:
						SoaResponse.AddParameter("Status", DocumentLock.ErrorAlreadyLocked.ToString());
						return;
					case DocumentLock.ErrorAlreadyLocked:
					case DocumentLock.ErrorCheckedOut:
					case DocumentLock.ErrorOther:
					case DocumentLock.ErrorUserLocked:
						// Support re-using a stale lock.
						doc = ServiceUtility.GetDocument(this.Session, docId);
						// If the retry fails, the holder's ID is added when known and the cache
						// keeps the earlier failure. Status below still reports this attempt's
						// status.
						if (!doc.TryLock(Meldanix.LockTypes.Unity, out lockStatus))
						{
							if (lockStatus.UserWithLock != null)
							{
								this.SoaResponse.AddParameter("UserID", lockStatus.UserWithLock.ID);
							}
						}
						else
						{
							// The entry is removed before it is added because the cache dictionary
							// rejects duplicate keys. The document itself is cached only when the
							// new status is Success.
							removeLockstatusFromUnityAPIDocumentLockCache(docId);
							addToUnityAPIDocumentLockCache(docId, lockStatus);
							if (lockStatus.Status == DocumentLock.Success)
							{
								ServiceUtility.AddDocumentToCache(this.Session, doc);
							}
						}
						SoaResponse.AddParameter("Status", lockStatus.Status.ToString());
						break;
				}
				// A cached status not listed in the switch adds no Status, but LockTime is still
				// returned when set. The cached Success case has already returned, so it never
				// reaches here.
				if (lockStatus.LockTime.HasValue)
				{
					SoaResponse.AddParameter("LockTime", lockStatus.LockTime);
				}
			}
			else
			{
				doc = ServiceUtility.GetDocument(this.Session, docId);
				// UserID is added only when the lock failed and a holder is known. Status and
				// LockTime are reported either way, before the outcome is cached.
				if (!doc.TryLock(LockTypes.Unity, out lockStatus) && lockStatus.UserWithLock != null)
				{
					this.SoaResponse.AddParameter("UserID", lockStatus.UserWithLock.ID);
				}
				SoaResponse.AddParameter("Status", lockStatus.Status.ToString());
				if (lockStatus.LockTime.HasValue)
				{
					SoaResponse.AddParameter("LockTime", lockStatus.LockTime);
				}

				// Cache document lock for context of the session
				addToUnityAPIDocumentLockCache(docId, lockStatus);
				if (lockStatus.Status == DocumentLock.Success)
				{
					ServiceUtility.AddDocumentToCache(this.Session, doc);
				}
			}
		}

		/// <summary>
		/// Reports the cached lock outcome without touching the lock itself. No cache entry gives
		/// an empty response. A cached Success, ErrorAlreadyLocked or ErrorUserLocked status is
		/// reported, and the holder's UserID is added for the two error statuses when known. Other
		/// cached errors report no Status. LockTime is added in every case where it is set.
		/// </summary>
		[ServiceMethod("GetExistingLock")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("Status", false, ServiceParameterDirection.Out)]
		[ServiceParameter("UserID", false, ServiceParameterDirection.Out)]
		[ServiceParameter("LockTime", false, ServiceParameterDirection.Out)]
		void getExistingLock()
		{
			ServiceUtility.RequireSession(this.Session);
			Int64 docId = GetRequestProperty("DocumentID", 0L);

			var prevLock = getLockStatusFromUnityAPIDocumentLockCache(docId);
			if (prevLock == null)
			{
				return;
			}
			if (prevLock.Status == DocumentLock.Success)
			{
				// some clients require a success status to be returned.  For impacted clients, this will 
				// cause them to call LockDocument, which will re-lock the document.  This is
				// a workaround for other potential issues for impacted clients.
				SoaResponse.AddParameter("Status", DocumentLock.Success.ToString());
			}
			else
				if (prevLock.Status == DocumentLock.ErrorAlreadyLocked || prevLock.Status == DocumentLock.ErrorUserLocked)
				{
					// UserID here is the user recorded as holding the lock, when one is known.
					SoaResponse.AddParameter("Status", prevLock.Status);
					if (prevLock.UserWithLock != null)
					{
						SoaResponse.AddParameter("UserID", prevLock.UserWithLock.ID);
					}
				}
			if (prevLock.LockTime.HasValue)
			{
				SoaResponse.AddParameter("LockTime", prevLock.LockTime);
			}
			return;
		}

		/// <summary>
		/// Releases the Unity lock on the document and returns whether that worked. The session's
		/// lock cache entry is removed only on success, so after a failed unlock LockDocument still
		/// sees the cached status. The document is dropped from the document cache in both cases.
		/// </summary>
		[ServiceMethod("UnlockDocument")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("result", true, ServiceParameterDirection.Out)]
		void unlockDocument()
		{
			ServiceUtility.RequireSession(this.Session);
			Int64 docId = GetRequestProperty("DocumentID", 0L);
			var d = ServiceUtility.GetDocument(this.Session, docId);
			bool success = d.TryUnlock(Meldanix.LockTypes.Unity);
			this.SoaResponse.AddParameter("result", success);

			// Clear lock cache.
			if (success)
			{
				this.removeLockstatusFromUnityAPIDocumentLockCache(docId);
			}

			// Clear the document cache to force a re-fetch in the future.
			ServiceUtility.RemoveDocumentFromCache(Session, d);
		}

		/// <summary>
		/// Deletes the document and drops it from the session's document cache. A null lookup is
		/// turned into DocumentNotFoundException.
		/// </summary>
		[ServiceMethod("DeleteDocument")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		void deleteDocument()
		{
			ServiceUtility.RequireSession(this.Session);
			Int64 docID = GetRequestProperty("documentId", 0L);
			var doc = ServiceUtility.GetDocument(this.Session, docID);
			if (doc == null)
			{
				throw new DocumentNotFoundException("Unable to find Document for the given Document ID:" + docID.ToString());
			}
			doc.Delete();
			ServiceUtility.RemoveDocumentFromCache(Session, doc);
		}

		/// <summary>
		/// Purges the document with the caller's PurgeFlags. The flags are read as an unsigned
		/// 64-bit value and cast to the enum without filtering, so bits outside EverythingButLogs
		/// only add a log warning and are still passed to Document.Purge.
		/// </summary>
		[ServiceMethod("PurgeDocument")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("PurgeFlags", true, ServiceParameterDirection.In)]
		void purgeDocument()
		{
			ServiceUtility.RequireSession(this.Session);
			Int64 docID = GetRequestProperty("documentId", 0L);
			var doc = ServiceUtility.GetDocument(this.Session, docID);
			if (doc == null)
			{
				throw new DocumentNotFoundException("Unable to find Document for the given Document ID:" + docID.ToString());
			}
			PurgeFlags inPurgeFlags = (Meldanix.PurgeFlags)Convert.ToUInt64(this.SoaRequest["PurgeFlags"]);
			warnAboutPurgeFlag(inPurgeFlags);
			Document.Purge(this.Session, doc, inPurgeFlags);
			ServiceUtility.RemoveDocumentFromCache(Session, doc);
		}

		/// <summary>
		/// The Unity client sends only Document, Keywords, Pages and PageFiles; any other bit is
		/// passed on to the purge as it is, with a warning in the log.
		/// </summary>
		private static void warnAboutPurgeFlag(PurgeFlags purgeFlags)
		{
			// Masking with the complement of EverythingButLogs keeps only the bits outside that
			// set. Flags that are a subset of EverythingButLogs give 0 and nothing is logged; any
			// other bit makes the result nonzero and logs the warning.
			if ((purgeFlags & ~PurgeFlags.EverythingButLogs) != 0)
			{
				Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Warning,
					"PurgeDocument was called with purge flags outside the Unity API's set: " + purgeFlags);
			}
		}

		/// <summary>
		/// Returns the session's privilege mask for one document type, as Int64. With security
		/// override the type is searched in the data-source list, otherwise in the session's list,
		/// so without override a type missing from the session list is reported as not found.
		/// </summary>
		[ServiceMethod("GetDocumentTypePrivileges")]
		[ServiceParameter("DocumentTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("Privileges", true, ServiceParameterDirection.Out)]
		void getDocumentTypePrivileges()
		{
			ServiceUtility.RequireSession(this.Session);
			var dtID = Convert.ToInt64(this.SoaRequest["DocumentTypeID"]);
			DocumentType docType = null;
			DocumentTypeList docTypeList;
			if (ServiceUtility.GetOverrideSecurity( this.Session ))
			{
				docTypeList = DocumentType.GetDocumentTypes(Session.DataSourceName);
			}
			else
			{
				docTypeList = DocumentType.GetDocumentTypes(this.Session);
			}

			if (docTypeList != null)
			{
				docType = docTypeList.Find(dtID);
			}

			if (docType == null)
			{
				throw new InvalidOperationException("Unable to find document type for the given document type ID:" + dtID.ToString());
			}
			this.SoaResponse.AddParameter("Privileges", (Int64)docType.GetDocumentTypePrivileges(this.Session));
		}

		/// <summary>
		/// Uses the same lookup as GetDocumentTypePrivileges, but tests the PrivilegeFlags value,
		/// read as an unsigned 64-bit number, and returns a single boolean.
		/// </summary>
		[ServiceMethod("CheckDocumentTypePermission")]
		[ServiceParameter("DocumentTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("PrivilegeFlags", true, ServiceParameterDirection.In)]
		[ServiceParameter("IsAllowed", true, ServiceParameterDirection.Out)]
		void checkDocumentTypePermission()
		{
			ServiceUtility.RequireSession(this.Session);
			var dtID = Convert.ToInt64(this.SoaRequest["DocumentTypeID"]);
			DocumentPrivilege docPrivFlag = (Meldanix.DocumentPrivilege)Convert.ToUInt64(this.SoaRequest["PrivilegeFlags"]);
			DocumentType docType = null;

			DocumentTypeList docTypeList;
			if (ServiceUtility.GetOverrideSecurity(this.Session))
			{
				docTypeList = DocumentType.GetDocumentTypes(Session.DataSourceName);
			}
			else
			{
				docTypeList = DocumentType.GetDocumentTypes(this.Session);
			}

			if (docTypeList != null)
			{
				docType = docTypeList.Find(dtID);
			}

			if (docType == null)
			{
				throw new InvalidOperationException("Unable to find document type for the given document type ID:" + dtID.ToString());
			}
			this.SoaResponse.AddParameter("IsAllowed", docType.GetDocumentTypePrivilege(this.Session, docPrivFlag));
		}

		/// <summary>
		/// Checks whether Value parses as a localized value of the keyword type, without storing
		/// anything. The keyword value object is created only for this test, and the type is looked
		/// up across the data source by ID.
		/// </summary>
		[ServiceMethod("ValidateKeywordValue")]
		[ServiceParameter("KeywordTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("Value", true, ServiceParameterDirection.In)]
		[ServiceParameter("IsValid", true, ServiceParameterDirection.Out)]
		void validateKeywordValue()
		{
			ServiceUtility.RequireSession(this.Session);
			long kwTypeID = Convert.ToInt64(this.SoaRequest["KeywordTypeID"]);
			KeywordType keywordType = KeywordType.FromID(this.Session.DataSourceName, kwTypeID);
			if (keywordType != null)
			{
				IKeywordValue val = keywordType.CreateKeywordValue(this.Session);
				// ReturnNullOnFailure makes a failed parse come back through the result instead of
				// as an exception, and that result becomes IsValid. A missing Value makes ToString
				// throw a NullReferenceException before any test.
				this.SoaResponse.AddParameter("IsValid", val.TrySetLocalizedValue(this.SoaRequest["Value"].ToString(), Meldanix.FailureOptions.ReturnNullOnFailure));
			}
			else
			{
				throw new InvalidOperationException("Unable to find keyword type for given keyword type ID: " + kwTypeID.ToString());
			}
		}
		
		/// <summary>
		/// Returns the default value a keyword type has for one document type. Currency defaults
		/// are parsed with the type's currency format and written back with Convert.ToString. Date
		/// defaults are parsed with Convert.ToDateTime and written back with Convert.ToString,
		/// under the current culture. A default that fails to parse in either case becomes an empty
		/// string instead of an error.
		/// </summary>
		[ServiceMethod("GetKeywordTypeDefaultValueForDocumentType")]
		[ServiceParameter("DocumentTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("KeywordTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("defaultValue", true, ServiceParameterDirection.Out)]
		void getKeywordTypeDefaultValueForDocumentType()
		{
			ServiceUtility.RequireSession(this.Session);
			long docTypeID = Convert.ToInt64(this.SoaRequest["DocumentTypeID"]);
			DocumentTypeList docTypeList;
			if (ServiceUtility.GetOverrideSecurity( this.Session ))
			{
				docTypeList = DocumentType.GetDocumentTypes(Session.DataSourceName);
			}
			else
			{
				docTypeList = DocumentType.GetDocumentTypes(this.Session);
			}

			DocumentType documentType = null;
			if (docTypeList != null)
			{
				documentType = docTypeList.Find(docTypeID);
			}

			if (documentType == null)
			{
				throw new InvalidOperationException("Unable to find document type for the given document type ID:" + docTypeID.ToString());
			}
			long kwTypeID = Convert.ToInt64(this.SoaRequest["KeywordTypeID"]);
			// The keyword type must be on this document type. A keyword type that exists in the
			// system but is not assigned to the document type is reported as not found.
			KeywordType keywordType = documentType.KeywordTypes.Find(kwTypeID);
			if (keywordType != null)
			{
				string defaultValue = keywordType.DefaultValue(this.Session, documentType);
				if (keywordType.IsCurrencyKind)
				{
					decimal tempCurrencyValue;
					// For example, with a currency format whose decimal separator is a comma,
					// "1234,50" parses to 1234.50, which Convert.ToString then writes in the
					// server's culture. A default that fails to parse is sent as an empty string.
					if (Meldanix.Common.Core.CurrencyFormatUtility.TryParseLocalizedString(keywordType.CurrencyFormat, defaultValue, out tempCurrencyValue) == Meldanix.Common.Core.LocalizedStringParseResult.Success)
					{
						defaultValue = Convert.ToString(tempCurrencyValue);
					}
					else
					{
						defaultValue = string.Empty;
					}
				}
				else if (keywordType.IsDateKind())
				{
					try
					{
						// Any exception from the date conversion is caught, so an unparseable
						// default is returned as an empty string.
						defaultValue = Convert.ToString(Convert.ToDateTime(defaultValue));
					}
					catch
					{
						defaultValue = string.Empty;
					}
				}

				this.SoaResponse.AddParameter("defaultValue", defaultValue);
			}
			else
			{
				throw new InvalidOperationException("Unable to find keyword type for given keyword type ID: " + kwTypeID.ToString());
			}
		}

		/// <summary>
		/// Passes the data-source list, the session's list and an element factory to
		/// BuildExcludedList. This method adds no response parameter itself, so the declared list
		/// and excludedIDs outputs are left to that call.
		/// </summary>
		[ServiceMethod("GetDocumentTypes")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		[ServiceParameter("excludedIDs", true, ServiceParameterDirection.Out)]
		void getDocumentTypes()
		{
			ServiceUtility.RequireSession(Session);

			var globalList = DocumentType.GetDocumentTypes(Session.DataSourceName);
			var localList = DocumentType.GetDocumentTypes(Session);

			UnityServiceModel.BuildExcludedList<DocumentType>("DocumentType", globalList, localList,
				(session, dt) => { return UnitySerializer.CreateElement(this.Session, dt, true); }, Session);
		}

		/// <summary>
		/// ct is always the count of the session's list. When ids or names are given, list holds
		/// the session matches. glist is filled from the data-source list only when the session
		/// produced no match, and is empty otherwise. For example, a name missing from the session
		/// list gives an empty list and a glist with the global match. With neither ids nor names,
		/// only ct is returned.
		/// </summary>
		[ServiceMethod("GetDocumentTypeList")]
		[ServiceParameter("ids", false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("list", false, ServiceParameterDirection.Out)]
		[ServiceParameter("glist", false, ServiceParameterDirection.Out)]
		[ServiceParameter("ct", true, ServiceParameterDirection.Out)]
		void getDocumentTypeList()
		{
			ServiceUtility.RequireSession(Session);

			string ids = GetRequestProperty("ids", String.Empty);
			string names = GetRequestProperty("names", String.Empty);

			var docTypeList = DocumentType.GetDocumentTypes(Session);

			SoaResponse.AddParameter("ct", (Int64)docTypeList.Count);


			if (!String.IsNullOrEmpty(ids) ||
				!String.IsNullOrEmpty(names))
			{
				var list = UnityServiceModel.BuildIncludedList<DocumentType>("DocumentType", ids, names, docTypeList,
					(session, dt) => { return UnitySerializer.CreateElement(this.Session, dt, true); }, Session);

				// list is added to the response before the variable is reused for glist, so the
				// session result is already recorded.
				ServiceMethodContext.Current.Response.AddParameter("list", list);

				if (list.Count == 0)
				{
					docTypeList = DocumentType.GetDocumentTypes(Session.DataSourceName);
					list = UnityServiceModel.BuildIncludedList<DocumentType>("DocumentType", ids, names, docTypeList,
					(session, dt) => { return UnitySerializer.CreateElement(this.Session, dt, true); }, Session);
				}
				else
				{
					list = new ElementList();
				}
				ServiceMethodContext.Current.Response.AddParameter("glist", list);
			}
		}

		/// <summary>
		/// Follows the GetDocumentTypes pattern for keysets; here the element factory takes no
		/// extra flag.
		/// </summary>
		[ServiceMethod("GetKeysets")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		[ServiceParameter("excludedIDs", true, ServiceParameterDirection.Out)]
		void getKeysets()
		{
			ServiceUtility.RequireSession(Session);

			var globalList = Keyset.GetKeysets(Session.DataSourceName);
			var localList = Keyset.GetKeysets(Session);

			UnityServiceModel.BuildExcludedList<Keyset>("Keyset", globalList, localList,
				(session, ks) => { return UnitySerializer.CreateElement(this.Session, ks); }, Session);
		}

		/// <summary>
		/// Follows the GetDocumentTypes pattern for document type groups, under the element name
		/// "DocumentTypeGroups".
		/// </summary>
		[ServiceMethod("GetDocumentTypeGroups")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		[ServiceParameter("excludedIDs", true, ServiceParameterDirection.Out)]
		void getDocumentTypeGroup()
		{
			ServiceUtility.RequireSession(Session);

			var globalList = DocumentTypeGroup.GetDocumentTypeGroups(Session.DataSourceName);
			var localList = DocumentTypeGroup.GetDocumentTypeGroups(Session);

			UnityServiceModel.BuildExcludedList<DocumentTypeGroup>("DocumentTypeGroups", globalList, localList,
				(session, dtg) => { return UnitySerializer.CreateElement(this.Session, dtg); }, Session);
		}
		
		/// <summary>
		/// Returns all keyword types in the data source, not a session list, appending each
		/// serialized element with AddFast.
		/// </summary>
		[ServiceMethod("GetKeywordTypes")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		void getKeywordTypes()
		{
			ServiceUtility.RequireSession(this.Session);
            var list = new ElementList("KeywordType");
			var kwcList = KeywordType.GetKeywordTypes(this.Session.DataSourceName);
			foreach (KeywordType kw in kwcList)
			{
                list.AddFast(UnitySerializer.CreateElement(this.Session, kw));
			}
			SoaResponse.AddParameter("list", list);
		}

		/// <summary>
		/// Lists every keyword record type in the data source, built the same way as
		/// GetKeywordTypes.
		/// </summary>
		[ServiceMethod("GetKeywordRecordTypes")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		void getKeywordRecordTypes()
		{
			ServiceUtility.RequireSession(this.Session);
			var list = new ElementList("KeywordRecordType");
			var kwcList = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes(this.Session.DataSourceName);
			foreach (Meldanix.Common.Core.Keywords.KeywordRecordType kw in kwcList)
			{
				list.AddFast(UnitySerializer.CreateElement(this.Session, kw));
			}
			SoaResponse.AddParameter("list", list);
		}

		/// <summary>
		/// Follows the GetDocumentTypes pattern for note types, comparing the data-source list with
		/// the session list.
		/// </summary>
		[ServiceMethod("GetNoteTypes")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		[ServiceParameter("excludedIDs", true, ServiceParameterDirection.Out)]
		void getNoteTypes()
		{
			ServiceUtility.RequireSession(Session);

			var globalList = NoteType.GetNoteTypes(Session.DataSourceName);
			var localList = NoteType.GetNoteTypes(Session);

			UnityServiceModel.BuildExcludedList<NoteType>("NoteTypes", globalList, localList,
				(session, nt) => { return UnitySerializer.CreateElement(this.Session, nt); }, Session);
		}

		/// <summary>
		/// Every system file type except JPGPageImageCached400 is listed.
		/// </summary>
		[ServiceMethod("GetFileTypes")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		void getFileTypes()
		{
			ServiceUtility.RequireSession(this.Session);
    		var list = new ElementList("FileType");
			var ftcList = FileType.GetFileTypesForSystem(this.Session.DataSourceName);
			foreach (FileType ft in ftcList)
			{
				//hide this one per old api behavior
				if (ft.FileTypeID != Meldanix.FileTypes.JPGPageImageCached400 )
				{
					list.AddFast(UnitySerializer.CreateElement(this.Session, ft));
				}
			}
			SoaResponse.AddParameter("list", list);
		}

		/// <summary>
		/// The provider result is cast to CurrencyFormatList; if the provider returns another type,
		/// the cast throws InvalidCastException.
		/// </summary>
		[ServiceMethod("GetCurrencyFormats")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		void getCurrencyFormats()
		{
			ServiceUtility.RequireSession(this.Session);
            var list = new ElementList("CurrencyFormat");
			var currencyFormatsList = (Meldanix.Common.Core.CurrencyFormatList)Session.CurrencyFormatProvider.GetCurrencyFormatsFromDataSource();
			foreach (Meldanix.Common.Core.CurrencyFormat cf in currencyFormatsList)
			{
                list.AddFast(UnitySerializer.CreateElement(this.Session, cf));
			}
			SoaResponse.AddParameter("list", list);
		}


		/// <summary>
		/// Uses the same Unity filter as GetCustomQueryData, so each query listed here can also be
		/// run there by its ID.
		/// </summary>
		[ServiceMethod("GetCustomQueries")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		void getCustomQueries()
		{
			ServiceUtility.RequireSession(this.Session);
            var list = new ElementList("CustomQuery");
			var customQueryList = CustomQuery.GetCustomQueries(this.Session, unityAPICustomQueryDelegate);
			foreach (CustomQuery cq in customQueryList)
			{
                list.AddFast(UnitySerializer.CreateElement(this.Session, cq));
			}
			SoaResponse.AddParameter("list", list);
		}

		/// <summary>
		/// Serializes every entry of AllUsers from the data source's cached user info, one element
		/// per user.
		/// </summary>
		[ServiceMethod("GetUsers")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		void getUsers()
		{
			ServiceUtility.RequireSession(this.Session);
            var list = new ElementList("User");
			var userInfoList = UserInfoList.GetCachedUserInfo(this.Session.DataSourceName).AllUsers;
			foreach (UserInfo ui in userInfoList)
			{
                list.AddFast(UnitySerializer.Serialize(ui));
			}
			SoaResponse.AddParameter("list", list);
		}

		/// <summary>
		/// Takes all user groups from the cached group provider for the data source and converts
		/// them in one call.
		/// </summary>
		[ServiceMethod("GetUserGroups")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		void getUserGroups()
		{
			ServiceUtility.RequireSession(Session);

			var globalGroups = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(Session.DataSourceName).AllUserGroups;
			SoaResponse.AddParameter("list", UserGroupService.ConvertUserGroupsToElemList(globalGroups));
		}

		/// <summary>
		/// Roles are read for the data source through UnityServiceDataAccess and serialized one by
		/// one without the session.
		/// </summary>
		[ServiceMethod("GetRoles")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		void getRoles()
		{
			ServiceUtility.RequireSession(this.Session);

			var dataAccess = new UnityServiceDataAccess(Session.DataSourceName);

			var list = new ElementList("Role");
			foreach (var role in dataAccess.GetAllRoles())
			{
				list.AddFast(UnitySerializer.Serialize(role));
			}
			
			SoaResponse.AddParameter("list", list);
		}

		/// <summary>
		/// Forms are serialized with _eformSerializer, so each element carries dtID, docID and
		/// revID.
		/// </summary>
		[ServiceMethod("GetEFormTemplates")]
		[ServiceParameter("list", true, ServiceParameterDirection.Out)]
		void getEFormTemplates()
		{
			ServiceUtility.RequireSession(Session);

			var list = ElectronicForm.GetElectronicForms(Session);
			SoaResponse.AddParameter("list", _eformSerializer.CreateElementList(list, Session));
		}

		/// <summary>
		/// ids and names are parsed into lists. GetMatchingLists searches the session's groups for
		/// items and the data-source groups for globalItems, which it returns through its out
		/// parameter.
		/// </summary>
		[ServiceMethod("GetDocumentTypeGroupsByIdsOrNames")]
		[ServiceParameter("ids",   false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		[ServiceParameter("globalItems", false, ServiceParameterDirection.Out)]
		void GetDocumentTypeGroupsByIdsOrNames()
		{
			ServiceUtility.RequireSession(this.Session);

			var ids = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			DocumentTypeGroupList globalItems;
			var items = ListUtility.GetMatchingLists(ids, names, DocumentTypeGroup.GetDocumentTypeGroups(Session), DocumentTypeGroup.GetDocumentTypeGroups(Session.DataSourceName), out globalItems);

			SoaResponse.AddParameter("items", ListUtility.CreateElementList(Session, items, UnitySerializer.CreateElement));
			SoaResponse.AddParameter("globalItems", ListUtility.CreateElementList(Session, globalItems, UnitySerializer.CreateElement));
		}

		/// <summary>
		/// Only the data-source list is searched, so this method has no globalItems output.
		/// </summary>
		[ServiceMethod("GetKeywordTypesByIdsOrNames")]
		[ServiceParameter("ids", false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		void getKeywordTypesByIdsOrNames()
		{
			ServiceUtility.RequireSession(Session);

			var ids   = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			var items = ListUtility.GetMatchingList<KeywordType, Meldanix.Common.Core.Keywords.KeywordTypeList>(ids, names, KeywordType.GetKeywordTypes(Session.DataSourceName));

			SoaResponse.AddParameter("items", ListUtility.CreateElementList<KeywordType>(Session, items, UnitySerializer.CreateElement));
		}

		/// <summary>
		/// Matches keyword record types in the data-source list only, like
		/// GetKeywordTypesByIdsOrNames.
		/// </summary>
		[ServiceMethod("GetKeywordRecordTypesByIdsOrNames")]
		[ServiceParameter("ids", false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		void GetKeywordRecordTypesByIdsOrNames()
		{
			ServiceUtility.RequireSession(Session);

			var ids = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			var items = ListUtility.GetMatchingList<Meldanix.Common.Core.Keywords.KeywordRecordType, Meldanix.Common.Core.Keywords.KeywordRecordTypeList>(ids, names, Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes(Session.DataSourceName));

			SoaResponse.AddParameter("items", ListUtility.CreateElementList<Meldanix.Common.Core.Keywords.KeywordRecordType>(Session, items, UnitySerializer.CreateElement));
		}

		/// <summary>
		/// Matches system file types only. Unlike GetFileTypes, no file type is left out here.
		/// </summary>
		[ServiceMethod("GetFileTypesByIdsOrNames")]
		[ServiceParameter("ids", false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		void GetFileTypesByIdsOrNames()
		{
			ServiceUtility.RequireSession(Session);

			var ids = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			var items = ListUtility.GetMatchingList<Meldanix.Core.FileType, Meldanix.Core.FileTypeList>(ids, names, FileType.GetFileTypesForSystem(Session.DataSourceName));

			SoaResponse.AddParameter("items", ListUtility.CreateElementList(Session, items, UnitySerializer.CreateElement));
		}

		/// <summary>
		/// Searches the session's note types for items and the data-source note types for
		/// globalItems.
		/// </summary>
		[ServiceMethod("GetNoteTypesByIdsOrNames")]
		[ServiceParameter("ids", false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		[ServiceParameter("globalItems", false, ServiceParameterDirection.Out)]
		void getNoteTypesByIdsOrNames()
		{
			ServiceUtility.RequireSession(Session);

			var ids = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			NoteTypeList globalItems;
			var items = ListUtility.GetMatchingLists(ids, names, NoteType.GetNoteTypes(Session), NoteType.GetNoteTypes(Session.DataSourceName), out globalItems);

			SoaResponse.AddParameter("items", ListUtility.CreateElementList(Session, items, UnitySerializer.CreateElement));
			SoaResponse.AddParameter("globalItems", ListUtility.CreateElementList(Session, globalItems, UnitySerializer.CreateElement));
		}

		/// <summary>
		/// The administration service is obtained while reauthentication for user and group changes
		/// is suppressed, and that ends once the service exists. If reading its UserGroups throws,
		/// the exception is discarded and groups stays null when it is matched against the
		/// data-source groups.
		/// </summary>
		[ServiceMethod("GetUserGroupsByIdsOrNames")]
		[ServiceParameter("ids",   false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		[ServiceParameter("globalItems", false, ServiceParameterDirection.Out)]
		void GetUserGroupsByIdsOrNames()
		{
			ServiceUtility.RequireSession(Session);

			var ids   = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			IAdministrationService service;

			using(Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				service = Session.GetAdministrationService(null);
			}

			UserGroupList groups = null;

			try
			{
				groups = service.UserGroups;
			}
			catch
			{
			}

			UserGroupList matchedGroups;
			var items = ListUtility.GetMatchingLists(ids, names, 
				groups,
				UserGroup.GetUserGroups(Session.DataSourceName), out matchedGroups);

			SoaResponse.AddParameter("items",       UserGroupService.ConvertUserGroupsToElemList(items));
			SoaResponse.AddParameter("globalItems", UserGroupService.ConvertUserGroupsToElemList(matchedGroups));
		}

		/// <summary>
		/// Searches every custom query in the data source, without the Unity type filter used by
		/// GetCustomQueries.
		/// </summary>
		[ServiceMethod("GetCustomQueriesByIdsOrNames")]
		[ServiceParameter("ids",   false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		public void getCustomQuerysByIdsOrNames()
		{
			ServiceUtility.RequireSession(Session);

			var ids = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			var items = ListUtility.GetMatchingList<Meldanix.Core.CustomQuery, Meldanix.Core.CustomQueryList>(ids, names, CustomQuery.GetCustomQueries(Session.DataSourceName));

			SoaResponse.AddParameter("items", ListUtility.CreateElementList(Session, items, UnitySerializer.CreateElement));
		}

		/// <summary>
		/// A positive userId takes precedence over userName. Each lookup tries the cached user list
		/// first and falls back to FromID or FromName on the session. When no user qualifies, no
		/// output is added; whenever a user is returned, isGlobal is true.
		/// </summary>
		[ServiceMethod("GetUser")]
		[ServiceParameter("userId", false, ServiceParameterDirection.In)]
		[ServiceParameter("userName", false, ServiceParameterDirection.In)]
		[ServiceParameter("acceptDeletedUser", false, ServiceParameterDirection.In)]
		[ServiceParameter("user", false, ServiceParameterDirection.Out)]
		[ServiceParameter("isGlobal", false, ServiceParameterDirection.Out)]
		void getUser()
		{
			ServiceUtility.RequireSession(Session);

			UserInfoList userList = UserInfoList.GetCachedUserInfo(Session.DataSourceName).AllUsers;

			string        userName = GetRequestProperty("userName", String.Empty);
			Int64         userId   = GetRequestProperty("userId", 0L);
			Boolean acceptDeletedUser = GetRequestProperty("acceptDeletedUser", false);
			UserInfo user     = null;

			if (userId > 0)
			{
				user = userList.Find(userId) ?? UserInfo.FromID(Session, userId);
			}
			else if (!String.IsNullOrEmpty(userName))
			{
				user = userList.Find(userName) ?? UserInfo.FromName(Session, userName);
			}

			// A user that is not deleted always passes. A deleted user passes only when
			// acceptDeletedUser is true; for example, deleted with acceptDeletedUser false gives
			// false | false.
			if (user != null && ((!user.IsDeleted) | acceptDeletedUser))
			{
				this.SoaResponse.AddParameter("user", UnitySerializer.Serialize(user));
				this.SoaResponse.AddParameter("isGlobal", true);
			}
		}

		/// <summary>
		/// Roles are matched in the data-source list and serialized with Serialize instead of
		/// CreateElement, so no session is passed.
		/// </summary>
		[ServiceMethod("GetRolesByIdsOrNames")]
		[ServiceParameter("ids", false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		void GetRolesByIdsOrNames()
		{
			ServiceUtility.RequireSession(Session);

			var ids = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			var items = ListUtility.GetMatchingList<IRole>(ids, names,
				Role.GetRoles(Session.DataSourceName));

			SoaResponse.AddParameter("items", ListUtility.CreateElementList(items, UnitySerializer.Serialize));
		}

		/// <summary>
		/// Casts the provider result to CurrencyFormatList as GetCurrencyFormats does, before
		/// matching ids and names.
		/// </summary>
		[ServiceMethod("GetCurrencyFormatsByIdsOrNames")]
		[ServiceParameter("ids", false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		public void getCurrencyFormatsByIdsOrNames()
		{
			ServiceUtility.RequireSession(Session);

			var ids = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			var items = ListUtility.GetMatchingList<Meldanix.Common.Core.CurrencyFormat, Meldanix.Common.Core.CurrencyFormatList>(ids, names, (Meldanix.Common.Core.CurrencyFormatList)Session.CurrencyFormatProvider.GetCurrencyFormatsFromDataSource());

			SoaResponse.AddParameter("items", ListUtility.CreateElementList<Meldanix.Common.Core.CurrencyFormat>(Session, items, UnitySerializer.CreateElement));
		}

		/// <summary>
		/// Searches the session's keysets for items and the data-source keysets for globalItems.
		/// </summary>
		[ServiceMethod("GetKeysetsByIdsOrNames")]
		[ServiceParameter("ids", false, ServiceParameterDirection.In)]
		[ServiceParameter("names", false, ServiceParameterDirection.In)]
		[ServiceParameter("items", false, ServiceParameterDirection.Out)]
		[ServiceParameter("globalItems", false, ServiceParameterDirection.Out)]
		void getKeysetsByIdsOrNames()
		{
			ServiceUtility.RequireSession(Session);

			var ids = GetRequestProperty("ids", String.Empty).ToLongList();
			var names = GetRequestProperty("names", String.Empty).ToStringList();

			KeysetList globalItems;
			var items = ListUtility.GetMatchingLists(ids, names, Keyset.GetKeysets(Session), Keyset.GetKeysets(Session.DataSourceName), out globalItems);

			SoaResponse.AddParameter("items", ListUtility.CreateElementList(Session, items, UnitySerializer.CreateElement));
			SoaResponse.AddParameter("globalItems", ListUtility.CreateElementList(Session, globalItems, UnitySerializer.CreateElement));
		}

		/// <summary>
		/// Built once for the class. It writes each ElectronicForm's document type, document and
		/// revision IDs under dtID, docID and revID, and GetEFormTemplates uses it to build its
		/// list.
		/// </summary>
		private static readonly ElementSerializer<ElectronicForm> _eformSerializer = ElementSerializerFactory.BuildSerializer<ElectronicForm>()
			.AddValue<Int64>("dtID", e => e.DocumentTypeID)
			.AddValue<Int64>("docID", e => e.DocumentID)
			.AddValue<Int64>("revID", e => e.RevisionID)
			.CreateSerializer();

	}
}
