/*
 * Serves document operations as named service methods: reading document info, metadata, properties
 * and revision and version lists; editing keywords, the document date, pages and page rotations;
 * reading and storing EForm fields; and running document queries with optional paging. Each
 * handler first requires a session. It then reads its inputs from SoaRequest, either directly or
 * through a fresh UnityServiceModel, and acts on document, rendition or query objects before
 * writing results to SoaResponse. Page edits share getRenditionForPageManipulation and
 * listParamToPageList, and they commit through a document editor's Execute. Paged queries keep
 * their result set in a PagingManager cache under a returned key, so ExecutePagedDocumentQuery
 * must run before GetNextPageForDocumentQuery or ClearPagedDocumentQuery can use that key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.IDOL;
using Meldanix.Core.Audit;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Unity.Modules;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Services.Common;
using Microsoft.Extensions.Logging;
using Meldanix.Types;
using StringComparer = System.StringComparer;

namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Registered under the "Document" name for UnityProvider. The ServiceMethod and
	/// ServiceParameter attributes on each private handler declare the request and return
	/// parameters it takes part in.
	/// </summary>
	[ServiceClass(typeof(UnityProvider), "Document")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Most couplings are to ServiceModel object. Which may not exist at a point in time. This class will be replaced as part of version 2(updated unity) of soa")]
	internal class DocumentService : ServiceClassBase
	{
		#region Private Member Variables

		/// <summary>
		/// Prefix passed to the paging cache for ordinary document query results. isIDOLQueryID
		/// treats any paging key that does not start with this text as a full-text result set.
		/// </summary>
		private const string DOCUMENT_QUERY_PREFIX = "DQ";
		/// <summary>
		/// Prefix passed to the paging cache for full-text result sets. Routing never checks for
		/// it, because every key not starting with DOCUMENT_QUERY_PREFIX takes the full-text path.
		/// </summary>
		private const string IDOL_QUERY_PREFIX = "IDOL";
		/// <summary>
		/// Matches generated EForm keyword field names, case-insensitively, in two forms that end
		/// in an underscore and a number from 1 upward. In the numeric form, "OBKEY__105_1"
		/// captures KeywordNumber 105. In the name form, "OBKEY_Account_Number_2" captures
		/// KeywordName "Account_Number", because the greedy .+ leaves only the last "_2" for the
		/// suffix.
		/// </summary>
		private static readonly Regex _eFormKeywordRegEx = new Regex(@"^OBKEY_((_(?<KeywordNumber>\d+))|(?<KeywordName>.+))_[1-9]\d*$", RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
		/// <summary>
		/// Prefix-only match, with no end anchor, so "OBDocumentDate" and "obBtnSave" both match.
		/// filterFields uses it to hide reserved form fields from callers.
		/// </summary>
		private static readonly Regex _otherOnBaseReserverNamesRegEx = new Regex(@"^OB(Btn|Dataset|DocumentDate|FromDate|ToDate|Property|RevisionComment|DocumentType)", RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

		#endregion

		#region Private Methods

		/// <summary>
		/// Each call builds a new model over the current request and response. A handler that needs
		/// several model values keeps one instance in a local variable.
		/// </summary>
		private UnityServiceModel getServiceModelInstance()
		{
			return new UnityServiceModel(this, SoaRequest, SoaResponse);
		}

		#endregion

		[ServiceMethod("GetDocumentInfo")]
		[ServiceParameter("DocID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("includeKeywords", false, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveRevisions", false, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveNotes", false, ServiceParameterDirection.Request)]
		[ServiceParameter("documentInfo", false, ServiceParameterDirection.RetVal)]
		private void getDocumentInfo()
		{
			// The remaining service methods also open with this call, so no handler runs without a
			// session.
			ServiceUtility.RequireSession(Session);
			Document doc = ServiceUtility.GetDocument(Session, docID);
			
			// A missing or deleted document does not raise an error. The optional documentInfo
			// return value is simply left out of the response.
			if (doc != null && doc.Status != DocumentStatus.Deleted)
			{
				// The serialization options come from the request through the model, so parameters
				// such as includeKeywords or retrieveNotes control what the serialized document
				// contains.
				SoaResponse.AddParameter("documentInfo", UnitySerializer.Serialize(doc, this.getServiceModelInstance().DocumentSerializationOptions));
			}
		}

		[ServiceMethod("GetDocumentMetaData")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("MetaData", true, ServiceParameterDirection.RetVal)]
		private void getDocumentMetaData()
		{
			ServiceUtility.RequireSession(Session);

			// The ID is read through the model from the "DocumentID" parameter. This differs from
			// getDocumentInfo, which uses the docID property over the lowercase "docID" parameter.
			long docID = this.getServiceModelInstance().DocumentID;
			Document doc = ServiceUtility.GetDocument(Session, docID);

			Element MetaData = new Element("MetaData");
			// Both dates go to the client as epoch values through BelviZaEmptyTime.ToEpochTime.
			MetaData["DocumentDate"] = BelviZaEmptyTime.ToEpochTime(doc.DocumentDate);
			MetaData["DateStored"] = BelviZaEmptyTime.ToEpochTime(doc.DateStored);
			// The status enum is returned as its numeric value.
			MetaData["Status"] = (long)doc.Status;
			MetaData["CreatedBy"] = doc.UserID;
			MetaData["LatestAllowedRevID"] = doc.LatestRevisionID;
			MetaData["MaxRevID"] = doc.MaximumRevisionID;

			SoaResponse.AddParameter("MetaData", MetaData);
		}

		[ServiceMethod("GetDocumentProperties")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("FileTypeID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("DocumentProperties", true, ServiceParameterDirection.RetVal)]
		private void getDocumentProperties()
		{
			ServiceUtility.RequireSession(Session);
			UnityServiceModel model = this.getServiceModelInstance();
			// Identifies the rendition by three IDs (document, revision and file type) taken from
			// the model.
			Rendition rend = ServiceUtility.GetRendition(Session, model.DocumentID, model.RevisionID, model.FileTypeID);

			// Purposefully ignoring 'ScanStock' queryflag since General Proporties Dialog didn't provide this.
			DocumentProperties.QueryFlags flags = DocumentProperties.QueryFlags.BasicFileProperties;

			// The property set is built for the chosen rendition, limited by the flags above, and
			// serialized into one element.
			Element props = UnitySerializer.Serialize(DocumentProperties.GetDocumentProperties(Session, rend, flags));
			SoaResponse.AddParameter("DocumentProperties", props);
		}


		[ServiceMethod("GetRevisionsAndVersions")]
		[ServiceParameter("docID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("revisions", true, ServiceParameterDirection.RetVal)]
		[ServiceParameter("versions", false, ServiceParameterDirection.RetVal)]
		private void getRevisionsAndVersions()
		{
			ServiceUtility.RequireSession(Session);
			Document doc = ServiceUtility.GetDocument(Session, docID);

			// Unlike getDocumentInfo, a missing document here is an error. The message covers both
			// "does not exist" and "no access".
			if (doc == null)
			{
				throw new InvalidOperationException(string.Format("Document(# {0}) does not exist or the current user does not have access to it.", docID));
			}

			ElementList revisions;
			// Note-viewing privilege checks are relaxed only while the revisions are serialized.
			// Disposing the override at the end of the using block restores normal checks before
			// versions are read.
			using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ser_priv_viewDocumentNotes))
			{
				revisions = UnitySerializer.Serialize(doc.Revisions);
			}

			// Versions are returned only when the document type allows versioning. Otherwise the
			// optional "versions" value is absent from the response.
			if (doc.DocumentType.Options.AllowVersioning)
			{
				ElementList versions = UnitySerializer.Serialize(doc.Versions);
				SoaResponse.AddParameter("versions", versions);
			}

			SoaResponse.AddParameter("revisions", revisions);
		}

		[ServiceMethod("ApplyKeywordChanges")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("ModPackage", true, ServiceParameterDirection.Request)]
		[ServiceParameter("Document", true, ServiceParameterDirection.RetVal)]
		private void applyKeywordChanges()
		{
			ServiceUtility.RequireSession(Session);

			// The whole edit runs inside this scope, so any privilege override it grants covers
			// fetching, checking and saving. The scope is released on exit, including when one of
			// the checks below throws.
			using (WorkflowOverrides.MaybeOverrideDocumentTypePrivilege(
				   Session,
				   DocumentPrivilege.ser_priv_modifyDocumentKeywords | DocumentPrivilege.ser_priv_viewDocumentNotes))
			{
				// A missing DocumentID defaults to 0. In that case the lookup fails and the null
				// check below raises the error.
				long docID = GetRequestProperty("DocumentID", 0L);
				Document doc = ServiceUtility.GetDocument(Session, docID, false);

				if (doc == null)
				{
					throw new InvalidOperationException(string.Format("Could not find document with ID {0}.", docID));
				}

				// Can only modify keywords on Active documents
				if (doc.Status != DocumentStatus.Active && doc.Status != DocumentStatus.Scanned)
				{
					throw new InvalidOperationException("Keywords can only be modified on an active document");
				}

				// The privilege is still tested explicitly, so the outcome depends on what the
				// override above granted.
				if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.ser_priv_modifyDocumentKeywords, doc))
				{
					throw new InvalidOperationException("User does not have rights to modify Document Keywords.");
				}

				Element modPackage = GetRequestElement("ModPackage");

				// Save any KT changes
				ServiceUtility.SaveDocumentKeywordChanges(Session, doc, modPackage);

				// The full document is serialized after the save, so the caller receives its
				// updated keywords.
				SoaResponse.AddParameter("Document", UnitySerializer.Serialize(doc));
			}
		}

		[ServiceMethod("ApplyPropertyChanges")]
		[ServiceParameter("docID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("DocumentDate", false, ServiceParameterDirection.Request)]
		[ServiceParameter("DocumentDate", false, ServiceParameterDirection.RetVal)]
		private void applyPropertyChanges()
		{
			ServiceUtility.RequireSession(Session);

			using (WorkflowOverrides.MaybeOverrideDocumentTypePrivilege(Session, DocumentPrivilege.ser_priv_modifyDocumentProperties))
			{
				// This reads the lowercase "docID" parameter through the docID property, not the
				// model.
				Document doc = ServiceUtility.GetDocument(Session, docID);

				if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.ser_priv_modifyDocumentProperties, doc))
				{
					throw new InvalidOperationException("User does not have rights to modify Document properties.");
				}

				DocumentStorageProperties dsp = new DocumentStorageProperties();
				// The storage properties mark the store as an update of the existing document
				// rather than a new one.
				dsp.DocumentProperties.StorageType = StorageType.Update;

				// -1 is the default when "DocumentDate" is absent. The request value is an epoch
				// number, which EpochToDateTime converts below.
				long docDate = SoaRequest.GetParameter<long>("DocumentDate", -1L);  // Pull it out ourselves so we can turn it into a .NET DateTime object
				// When no date is supplied, nothing is stored and no "DocumentDate" value is
				// returned, so the call has no effect.
				if (docDate != -1)
				{
					doc.DocumentDate = Public.Utility.EpochToDateTime(docDate);
					StorageHandler.StoreDocument(Session, doc, dsp);
					// The stored date is echoed back so the client can confirm the value that was
					// applied.
					SoaResponse.AddParameter("DocumentDate", doc.DocumentDate);
				}
			}
		}

		[ServiceMethod("DeletePages")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("FileTypeID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("PagesToDelete", true, ServiceParameterDirection.Request)]
		[ServiceParameter("NewPageCount", true, ServiceParameterDirection.RetVal)]
		private void deletePages()
		{
			ServiceUtility.RequireSession(Session);

			// Every page-editing method locates its rendition through this shared helper.
			Rendition rend = getRenditionForPageManipulation();

			int[] pageIds;
			// Only the index array is used here. The helper also checks that every listed page
			// exists, and it throws before the revisable check if one does not.
			listParamToPageList(rend, "PagesToDelete", out pageIds);

			if (rend.Document.DocumentType.Options.Revisable)
			{
				throw new InvalidOperationException(string.Concat("Cannot delete pages on document #(", rend.Document.ID.ToString(), "). Document marked as revisable."));
			}

			// Opened with the Revise action. Disposing the editor at the end of the using block
			// releases it, whether or not Execute ran.
			using (PageBasedDocumentEditor editor = rend.GetDocumentEditor(DocumentEditor.Action.Revise, true) as PageBasedDocumentEditor)
			{
				// Removals run from the highest index to the lowest so that no earlier removal
				// shifts a page still waiting to be removed. For example, "1|3" becomes [3, 1]:
				// page 3 is removed first, so page 1 keeps its index.
				Array.Sort(pageIds);
				Array.Reverse(pageIds);
				foreach (int pageId in pageIds)
				{
					editor.RemovePage(pageId);
				}
				editor.Execute();
			}

			// The count is read after Execute, so it reflects the removals.
			SoaResponse.AddParameter("NewPageCount", (long)rend.Pages.Count);
		}

		[ServiceMethod("AddPages")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("FileTypeID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("StreamedFileList", true, ServiceParameterDirection.Request)]
		[ServiceParameter("Extensions", true, ServiceParameterDirection.Request)]
		[ServiceParameter("InsertBeforePageIndex", true, ServiceParameterDirection.Request)]
		[ServiceParameter("NewPageCount", true, ServiceParameterDirection.RetVal)]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void addPages()
		{
			ServiceUtility.RequireSession(Session);
			UnityServiceModel model = this.getServiceModelInstance();
			Rendition rend;
			PageDataList pages = null;
			StreamedFileList streamedFileList;
			// Set only when ServiceUtility.GetOverrideSecurity allows it. The finally block
			// disposes the override even if adding pages fails.
			IDisposable overrideSecurityDispose = null;
			try
			{
				if (ServiceUtility.GetOverrideSecurity(Session))
				{
					overrideSecurityDispose = Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ser_priv_addPage);
				}

				long insertBeforePageIndex = GetRequestProperty("InsertBeforePageIndex", 0L);
				rend = getRenditionForPageManipulation();
				// Fills both out parameters from the request. The pages list is disposed in
				// finally, while the streamed file list leaves the stream pool only after the
				// whole operation succeeds.
				model.GetPageData(out pages, out streamedFileList);

				// We'll add in the back until we reach the input page
				long targetBackIndex = 0;
				// Clamps the insert position. With 5 existing pages, any request of 5 or more
				// appends at 5, 0 or below inserts at the front, and 3 inserts at 3. Each new page
				// then takes the next position.
				if (insertBeforePageIndex >= rend.Pages.Count)
				{
					// Just given an absurdly large number to tell us to tack to the end
					targetBackIndex = rend.Pages.Count;
				}
				else if (insertBeforePageIndex < 1)
				{
					targetBackIndex = 0;
				}
				else
				{
					targetBackIndex = insertBeforePageIndex;
				}

				// The "as" cast yields null for a rendition whose editor is not an
				// ImageDocumentEditor, and the check below turns that case into an error.
				using (ImageDocumentEditor editor = rend.GetDocumentEditor(DocumentEditor.Action.Revise, true) as ImageDocumentEditor)
				{
					if (editor == null)
					{
						throw new InvalidOperationException(string.Format("Cannot add a page to document rendition. Rendition {0} of document ({1}) is not page-based", rend.ID, rend.DocumentID));
					}

					StorageProvider storageProvider = new StorageProvider(Session);

					// One PageData item may produce several document pages. All of them are
					// inserted one after another.
					foreach (PageData data in pages)
					{
						// Each item gets storage properties that copy the rendition's document
						// type and file type, so the created pages match the target rendition.
						DocumentStorageProperties dsProps = new DocumentStorageProperties();
						dsProps.DocumentProperties.DocumentType = rend.Document.DocumentType;
						dsProps.SystemProperties.FileType = rend.FileType;

						// Create the document pages. Since we're adding, we need to be able to set the
						// rendition of the page after it's been created.
						DocumentPageList docPages = storageProvider.CreatePages(data, dsProps);
						foreach (DocumentPage page in docPages)
						{
							page.Rendition = rend;
							// The post-increment keeps the new pages in input order. Inserting at
							// 3 and then 4 places the second page after the first rather than
							// before it.
							editor.AddPage((int)targetBackIndex++, page, true);
						}
					}

					// Nothing is committed until this call. A failure while creating pages throws
					// before Execute, so none of the pages are added.
					editor.Execute();
				}
			}
			finally
			{
				if (overrideSecurityDispose != null)
				{
					overrideSecurityDispose.Dispose();
				}

				if (pages != null)
				{
					pages.Dispose();
				}
			}

			// The count is read after Execute, so it includes the added pages.
			SoaResponse.AddParameter("NewPageCount", (long)rend.Pages.Count);
			StreamService.RemoveStreamedFileListFromPool(streamedFileList);
		}

		[ServiceMethod("MovePage")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("FileTypeID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("PageIndex", true, ServiceParameterDirection.Request)]
		[ServiceParameter("InsertBeforePageIndex", true, ServiceParameterDirection.Request)]
		private void movePage()
		{
			ServiceUtility.RequireSession(Session);

			Rendition rend = getRenditionForPageManipulation();

			// Only image-format renditions are accepted. For other display types the method throws
			// before the editor opens.
			if (rend.FileType.DisplayType != DisplayType.ImageFileFormat)
			{
				throw new InvalidOperationException(string.Concat("Document #(", rend.Document.ID.ToString(), ") FileType #(", rend.FileType.ID.ToString(), ") is not of display type Image File Format. Cannot Move Page."));
			}

			long pageIndex = GetRequestProperty("PageIndex", 0L);
			long insertBeforePageIndex = GetRequestProperty("InsertBeforePageIndex", 0L);

			// A rejected index is reported as a one-based page number. For example, index 7 is
			// reported as "page# 8".
			if (pageIndex < 0 || pageIndex > rend.Pages.Count)
			{
				throw new ArgumentException("Unable to find the requested page# " + (pageIndex + 1));
			}

			using (PageBasedDocumentEditor editor = rend.GetDocumentEditor(DocumentEditor.Action.Revise, true) as PageBasedDocumentEditor)
			{
				// Clamps the destination. With 5 pages, any index of 5 or more moves the page to
				// index 4, and 0 or below moves it to index 0. This differs from addPages, which
				// uses the page count itself as the end position.
				if (insertBeforePageIndex >= rend.Pages.Count)
				{
					editor.MovePage((int)pageIndex, rend.Pages.Count - 1);
				}
				else if (insertBeforePageIndex < 1)
				{
					editor.MovePage((int)pageIndex, 0);
				}
				else
				{
					editor.MovePage((int)pageIndex, (int)insertBeforePageIndex);
				}
				editor.Execute();
			}
		}

		[ServiceMethod("SetRotations")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("FileTypeID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("PageIndices", true, ServiceParameterDirection.Request)]
		[ServiceParameter("Rotations", true, ServiceParameterDirection.Request)]
		private void rotatePage()
		{
			ServiceUtility.RequireSession(Session);

			int[] pageIds;
			Rendition rend = getRenditionForPageManipulation();
			// Indices are pipe-separated, for example "0|2", and each must match a page that
			// exists. The rotations string must list the same number of entries in the same order.
			DocumentPageList pages = listParamToPageList(rend, "PageIndices", out pageIds);

			// Each entry is a rotation code from 0 to 3, standing for 0, 90, 180 and 270 degrees.
			// For example, "1|3" rotates the first listed page to 90 degrees and the second to
			// 270.
			string[] rotStr = GetRequestProperty("Rotations", string.Empty).Split(new char[] { '|' });
			if (rotStr.Length != pages.Count)
			{
				throw new ArgumentException("Number of page indices do not match rotations", "Rotations");
			}

			// A direct cast is used here, so an editor of another type throws InvalidCastException
			// instead of producing null.
			using (PageBasedDocumentEditor editor = (PageBasedDocumentEditor)rend.GetDocumentEditor(DocumentEditor.Action.Revise, true))
			{
				for (int i = 0; i < pages.Count; ++i)
				{
					DocumentPage page = pages[i];

					// The page's current rotation in degrees. It is needed because the editor is
					// given a relative turn, not the absolute target.
					int currRotation = pageRotatonToIntValue(page.Rotation);
					int newRot = -1;
					switch (rotStr[i])
					{
						case "0":
							newRot = 0;
							break;
						case "1":
							newRot = 90;
							break;
						case "2":
							newRot = 180;
							break;
						case "3":
							newRot = 270;
							break;
						default:
							throw (new ArgumentException(string.Format("Invalid rotation [" + rotStr[i] + "] specified", "Rotations")));
					}

					// subtract page's existing rotation from 360 add action's new rotation then normalize to value between 0 and 360
					int compRotation = (360 - currRotation + newRot) % 360;

					PageRotation selectedRotation = intValueToPageRotation(compRotation);

					// Pages are addressed by the parsed indices, kept in step with the page list
					// so that entry i in each refers to the same page.
					editor.SetPageRotation(pageIds[i], selectedRotation, RotationSettingMode.Normal);
				}
				
				// All rotations are committed together in one Execute call after the loop.
				editor.Execute();
			}
		}

		/// <summary>
		/// Maps a rotation to degrees. Counterclockwise90 counts as 270, and any other enum value
		/// counts as 0.
		/// </summary>
		private int pageRotatonToIntValue(PageRotation pageRotation)
		{
			int rot;
			switch (pageRotation)
			{
				case (PageRotation.Unrotated):
					rot = 0;
					break;

				case (PageRotation.Clockwise90):
					rot = 90;
					break;

				case (PageRotation.Clockwise180):
					rot = 180;
					break;

				case (PageRotation.Counterclockwise90):
					rot = 270;
					break;

				default:
					rot = 0;
					break;
			}

			return rot;
		}

		/// <summary>
		///  Converts an integer value to a PageRotation value
		/// </summary>
		/// <param name="pageRotation">integer page rotation value</param>
		/// <returns>PageRotation value</returns>
		private PageRotation intValueToPageRotation(int pageRotation)
		{
			PageRotation rot;
			switch (pageRotation)
			{
				case (0):
					rot = PageRotation.Unrotated;
					break;

				case (90):
					rot = PageRotation.Clockwise90;
					break;

				case (180):
					rot = PageRotation.Clockwise180;
					break;

				case (270):
					rot = PageRotation.Counterclockwise90;
					break;

				default:
					rot = PageRotation.Unrotated;
					break;
			}

			return rot;
		}

		/// <summary>
		/// Reads the stored EForm field data of the requested revision as PostData and returns the
		/// rendition through the out parameter. Both getEFormFields and storeEFormFields build on
		/// it.
		/// </summary>
		private PostData getEForm(out Rendition rend)
		{
			long docID = GetRequestProperty("DocumentID", 0L);
			long revisionID = GetRequestProperty("RevisionID", 0L);

			Revision rev = ServiceUtility.GetRevision(Session, docID, revisionID);

			// The rendition is found with the fixed key 24. If the revision has no such rendition,
			// the request fails with an ArgumentException.
			rend = rev.Renditions.Find(24L);
			if (rend == null)
			{
				throw new ArgumentException("Unable to find the EForm rendition.");
			}

			DocumentPage page = rend.Pages[0];

			PostData formData;

			// A null first page gives an empty field set instead of an error.
			if (page != null)
			{
				// The first page's stream is decoded with that page's own text encoding. The using
				// block closes the stream once parsing finishes.
				using (Stream stream = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(Session).GetStream(page))
				{
					formData = PostData.FromStreamWithEncoding(stream, rend.Pages[0].TextEncoding, false);
				}
			}
			else
			{
				return new PostData();
			}

			return formData;
		}

		[ServiceMethod("GetEFormFields")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("FieldSerializationVersion", false, ServiceParameterDirection.Request)]
		[ServiceParameter("Fields", true, ServiceParameterDirection.RetVal)]
		[ServiceParameter("FieldSerializationVersion", false, ServiceParameterDirection.RetVal)]
		private void getEFormFields()
		{
			ServiceUtility.RequireSession(Session);

			// The version is optional. When it is absent, null is passed and
			// GetFieldSerializationVersion chooses the version.
			FieldSerializationVersion fieldSerializationVersion = UnityServiceModel.GetFieldSerializationVersion(GetRequestProperty(
				"FieldSerializationVersion",
				(long?) null));

			Rendition rendition;
			PostData fields = getEForm(out rendition);

			// Filter the base set of fields to remove reserved names and entries that match an existing keyword type
			fields = filterFields(rendition.Document, fields);

			// Switches the response to client version 2 when it is not already set. The fields
			// element is then written with version 2 serialization.
			if (!SoaResponse.SerializationContext.IsClientVersion2)
			{
				// Write fields as explicit serialization to CV2
				SoaResponse.SerializationContext.SetClientVersion(ClientVersion.V2);
			}
			SoaResponse.AddParameter("Fields", UnitySerializer.CreateElement(fields, fieldSerializationVersion));
			// The version actually used is returned so the client can parse "Fields" correctly.
			SoaResponse.AddParameter("FieldSerializationVersion", (long) fieldSerializationVersion);
		}

		[ServiceMethod("StoreEFormFields")]
		[ServiceParameter("DocumentID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("RevisionID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("Fields", true, ServiceParameterDirection.Request)]
		[ServiceParameter("FieldSerializationVersion", false, ServiceParameterDirection.Request)]
		private void storeEFormFields()
		{
			ServiceUtility.RequireSession(Session);

			Rendition rendition;
			PostData fields = getEForm(out rendition);
			Document doc = rendition.Document;
			// The required variant is used here, unlike getEFormFields, because the key format of
			// the incoming fields depends on it.
			FieldSerializationVersion fieldSerializationVersion = UnityServiceModel.GetRequiredFieldSerializationVersion(GetRequestProperty(
				"FieldSerializationVersion",
				(long?)null));

			Element fieldsElement = GetRequestElement("Fields");

			// Remove any existing values for keys we're setting.
			var keysToReset = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
			foreach (string existingFieldName in fields.FieldNames)
			{
				foreach (string existingFieldValue in fields.GetValues(existingFieldName))
				{
					if (!keysToReset.Contains(existingFieldName))
					{
						// Saving this to remove it later.
						keysToReset.Add(existingFieldName);
					}
				}
			}
			foreach (DictionaryEntry de in fieldsElement.Properties)
			{
				string value = de.Value as string;
				// Under Version2 each incoming key carries one leading character, which is
				// dropped. For example, "xAmount" becomes "Amount". Under other versions the key
				// is used as sent.
				string key = fieldSerializationVersion == FieldSerializationVersion.Version2 ? ((string)de.Key)?.Substring(1) : (string)de.Key;
				// Fields with empty elements will return as the property type, fields with a value will return as a string. Convert to string now
				if(keysToReset.Contains(key))
				{
					fields.RemoveField(key);
				}
				if (!string.IsNullOrEmpty(value))
				{
					// Only add if non-empty to not set empty values
					fields.Add(key, value);
				}
			}

			// The merged field set is turned into page data, which the storage calls below write
			// back.
			using (var pageData = fields.CreatePageData(Session.DataSourceName))  // Let the C# deal with disposal
			{
				StorageProvider sp = new StorageProvider(Session);
				IDisposable security = null;
				try
				{
					// The privilege override is optional. The finally block disposes it even when
					// storing throws.
					if (ServiceUtility.GetOverrideSecurity(Session))
					{
						security = Session.Security.OverrideDocumentTypePrivilegeChecks(
							DocumentPrivilege.ser_priv_revise | DocumentPrivilege.ser_priv_viewDocumentNotes | DocumentPrivilege.ser_priv_addPage
							);
					}

					// Revisable document types get a new revision. Other types have their existing
					// content overwritten, and that path also passes the document type. In both
					// cases keyword processing is switched off, so form fields are not applied to
					// keywords.
					if (doc.DocumentType.Options.Revisable)
					{
						DocumentStorageProperties dsProps = new DocumentStorageProperties();
						dsProps.DocumentProperties.Document = doc;
						dsProps.SystemProperties.FileType = rendition.FileType;
						dsProps.KeywordProperties.ProcessKeywords = false;

						using (var pdList = new PageDataList(pageData))
						{
							sp.StoreRevision(pdList, dsProps);
						}
					}
					else
					{
						DocumentStorageProperties dsProps = new DocumentStorageProperties();
						dsProps.DocumentProperties.Document = doc;
						dsProps.DocumentProperties.DocumentType = doc.DocumentType;
						dsProps.SystemProperties.FileType = rendition.FileType;
						dsProps.KeywordProperties.ProcessKeywords = false;

						using (var pdList = new PageDataList(pageData))
						{
							sp.StoreDocumentOverwrite(pdList, dsProps);
						}
					}
				}
				finally
				{
					if (security != null)
					{
						security.Dispose();
					}
				}
			}

            // Saving audit items
			TransactionLogAuditEntryList modFields = new TransactionLogAuditEntryList();
			// One audit entry is written for each incoming field, including empty ones. Entries
			// use the raw request key, so a Version2 key keeps its leading character.
			foreach (DictionaryEntry de in fieldsElement.Properties)
			{
				LogTransactionItem.DocModFieldModified item =
				AuditEntry.NewEntry<LogTransactionItem.DocModFieldModified>(Session);
				item.Document = rendition.Document;
				item.FieldName = de.Key.ToString();
				item.FieldValue = de.Value.ToString();
				modFields.Add(item);
			}
			// Save the log item list
			modFields.Save(Session.DataSourceName);
		}



		/// <summary>
		/// Determines whether a field key matches the generated key format for a keyword type on a document
		/// </summary>
		/// <param name="document">The document on which to look for keywords</param>
		/// <param name="key">The EForm field key to evaluate.</param>
		private static bool isAKeywordTypeOnDocument(Document document, string key)
		{
			// See _eFormKeywordRegEx for the accepted key forms. A key that does not match can
			// never count as a keyword field.
			Match match = _eFormKeywordRegEx.Match(key);

			if (match.Success)
			{
				Group numGroup = match.Groups["KeywordNumber"];
				// With ExplicitCapture and the alternation, only one of the two groups succeeds
				// for a match. A numeric key whose keyword type ID is not on the document
				// therefore falls through to return false.
				if (numGroup != null && numGroup.Success)
				{
					long kwTypeID = long.Parse(numGroup.Value);
					if (document.DocumentType.KeywordTypes.Find(kwTypeID) != null)
					{
						return true;
					}
				}

				Group nameGroup = match.Groups["KeywordName"];
				if (nameGroup != null && nameGroup.Success)
				{
					// Underscores stand for spaces in the name form. For example, "Account_Number"
					// is looked up as the keyword type "Account Number".
					string nameKey = nameGroup.Value.Replace('_', ' ');
					// Keyword Type names are local - so will be local here
					if (document.DocumentType.KeywordTypes.Find(nameKey) != null)
					{
						return true;
					}
				}

			}

			return false;
		}

		/// <summary>
		/// Filters the OnBase-specific fields from the view of the EForm caller
		/// </summary>
		/// <param name="document">The document on which to evaluate the form fields</param>
		/// <param name="fields">The set of fields to filter</param>
		private static PostData filterFields(Document document, PostData fields)
		{
			PostData filteredFields = new PostData();

			foreach (string key in fields.FieldNames)
			{
				// A key is dropped if it starts with a reserved prefix or is the generated key of
				// a keyword type on this document.
				if (_otherOnBaseReserverNamesRegEx.IsMatch(key) || isAKeywordTypeOnDocument(document, key))
				{
					continue;
				}

				foreach (string value in fields.GetValues(key))
				{
					filteredFields.Add(key, value);
				}
			}

			return filteredFields;
		}

		/// <summary>
		/// Parses a pipe-separated list of page indices from the named request parameter. The
		/// indices go into pageIds and the matching pages are returned in the same order. For
		/// example, "0|2|5" yields pageIds [0, 2, 5] and those three pages.
		/// </summary>
		private DocumentPageList listParamToPageList(Rendition rend, string paramName, out int[] pageIds)
		{
			string[] pageIDsParam = GetRequestProperty(paramName, string.Empty).Split(new char[] { '|' });
			pageIds = new int[pageIDsParam.Length];

			DocumentPageList docPages = new DocumentPageList();

			int pageIndex = 0;
			foreach (string page in pageIDsParam)
			{
				pageIds[pageIndex] = OnBaseUtility.ConvertToInt32(page);
				// Pages are looked up by their position in the rendition's page list, and the
				// result is null-checked below.
				DocumentPage dp = rend.Pages[pageIds[pageIndex]];
				if (dp == null)
				{
					// Reports the index text exactly as the caller sent it.
					throw new ApplicationException("Unable to find page# " + page);
				}
				docPages.Add(dp);
				pageIndex++;
			}

			return docPages;
		}

		/// <summary>
		/// Reads DocumentID, RevisionID and FileTypeID from the request, each defaulting to 0 when
		/// absent, and resolves the rendition they identify.
		/// </summary>
		private Rendition getRenditionForPageManipulation()
		{
			long docID = GetRequestProperty("DocumentID", 0L);
			long revisionID = GetRequestProperty("RevisionID", 0L);
			long fileTypeID = GetRequestProperty("FileTypeID", 0L);

			Rendition rend = ServiceUtility.GetRendition(Session, docID, revisionID, fileTypeID);

			return rend;
		}

		/// <summary>
		/// Reads the lowercase "docID" request parameter as a long. Convert.ToInt64 turns a null
		/// value into 0.
		/// </summary>
		long docID
		{
			get { return Convert.ToInt64(SoaRequest.Parameters.Values["docID"]); }
		}


		[ServiceMethod("ExecuteCountDocumentQuery")]
		[ServiceParameter("query", true, ServiceParameterDirection.Request)]
		[ServiceParameter("count", true, ServiceParameterDirection.RetVal)]
		private void executeCountDocumentQuery()
		{
			ServiceUtility.RequireSession(Session);

			Element docQryElement = GetRequestElement("query");

			// An empty or missing full-text string selects the ordinary document query. Any text
			// selects the full-text search.
			string docQueryFullTextSearch = getFullTextSearchString(docQryElement);

			long retcount = 0;

			//If it's not an instance of full text search query.
			if (String.IsNullOrEmpty(docQueryFullTextSearch))
			{
				DocumentQuery docQuery = UnitySerializer.DeserializeDocumentQuery(docQryElement, Session);
				retcount = docQuery.ExecuteCount();
			}
			else // Full Text Search.
			{
				// In the full-text case the count is the number of result entries the search
				// returned.
				retcount = executeFullTextQuery(docQryElement).Count;
			}

			SoaResponse.AddParameter("count", retcount);
		}

		[ServiceMethod("ExecuteDocumentQuery")]
		[ServiceParameter("query", true, ServiceParameterDirection.Request)]
		[ServiceParameter("maxDocs", true, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveKeywords", true, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveRevisions", false, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveNotes", false, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveColumns", false, ServiceParameterDirection.Request)]
		[ServiceParameter("results", true, ServiceParameterDirection.RetVal)]
		[ServiceParameter("columnInfo", false, ServiceParameterDirection.RetVal)]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Even though we are re-throwing this is expected - final attempt to suppress this message in the code analysis failed on overloads.", MessageId = "Meldanix.Core.Unity.Services.DocumentService.catchQueryMeterException(System.Exception)")]
		private void executeDocumentQuery()
		{
			ServiceUtility.RequireSession(Session);
			// A missing maxDocs defaults to 0 and is passed on as the document limit.
			long maxDocs = GetRequestProperty("maxDocs", 0L);
			Element docQryElement = GetRequestElement("query");

			UnitySerializer.DocumentSerializationOptions dsOptions = getServiceModelInstance().DocumentSerializationOptions;

			string docQueryFullTextSearch = getFullTextSearchString(docQryElement);

			//If it's not an instance of full text search query.
			if (String.IsNullOrEmpty(docQueryFullTextSearch))
			{
				DocumentQuery docQuery = UnitySerializer.DeserializeDocumentQuery(docQryElement, Session);

				try
				{
					// The results are disposed when the using block ends, so nothing is kept for
					// later paging here.
					using (DocumentResults docResults = docQuery.Execute())
					{
						addDocumentResultsColumnInfoToResponse(docResults, dsOptions);
						addDocumentResultsToResponse(docResults, maxDocs, dsOptions);
					}
				}
				catch (InvalidOperationException ex)
				{
					// Converts a query-meter failure into a MeldanixException with the
					// QUERY_METER_EXCEEDED code. Any other InvalidOperationException is rethrown
					// unchanged.
					catchQueryMeterException(ex);
					throw;
				}
			}
			else //FullText Search.
			{
				// Full-text results are serialized through the text-search helpers instead of the
				// DocumentResults helpers.
				ServerResults serverResults = executeFullTextQuery(docQryElement);
				addTextSearchResultsColumnInfoToResponse(serverResults, dsOptions);
				List<ServerResultGroup> serverResultGroup = serverResults.GetAsList();
				addTextSearchDocumentResultsToResponse(serverResultGroup, maxDocs, dsOptions);
			}
		}

		[ServiceMethod("ExecutePagedDocumentQuery")]
		[ServiceParameter("query", true, ServiceParameterDirection.Request)]
		[ServiceParameter("pagesize", true, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveKeywords", true, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveRevisions", false, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveNotes", false, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveColumns", false, ServiceParameterDirection.Request)]
		[ServiceParameter("results", true, ServiceParameterDirection.RetVal)]
		[ServiceParameter("columnInfo", false, ServiceParameterDirection.RetVal)]
		[ServiceParameter("PagingGUID", true, ServiceParameterDirection.RetVal)]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Even though we are re-throwing this is expected - final attempt to suppress this message in the code analysis failed on overloads.", MessageId = "Meldanix.Core.Unity.Services.DocumentService.catchQueryMeterException(System.Exception)")]
		private void executePagedDocumentQuery()
		{
			ServiceUtility.RequireSession(Session);

			UnityServiceModel model = getServiceModelInstance();

			Element docQryElement = GetRequestElement("query");

			UnitySerializer.DocumentSerializationOptions dsOptions = model.DocumentSerializationOptions;

			string docQueryFullTextSearch = getFullTextSearchString(docQryElement);

			string key = string.Empty;
			if (String.IsNullOrEmpty(docQueryFullTextSearch))
			{
				// Unlike executeDocumentQuery, the results are not disposed here, because they
				// stay in the paging cache. ClearPagedDocumentQuery disposes them later.
				DocumentQuery docQuery = UnitySerializer.DeserializeDocumentQuery(docQryElement, Session);
				DocumentResults results;
				try
				{
					results = docQuery.Execute();
				}
				catch (InvalidOperationException ex)
				{
					catchQueryMeterException(ex);
					throw;
				}
				// Return column info on first request for paged data
				addDocumentResultsColumnInfoToResponse(results, dsOptions);

				// Return page size or less. PageSize optional, default to 0. If 0 return none.
				addDocumentResultsToResponse(results, model.PageSize, dsOptions);

				// Create new paging instance to save results into cache - if paging size <= pagesize.
				PagingManager<DocumentResults> resultsCache = new PagingManager<DocumentResults>(Session, CacheKey.AcrossServersUser1_Levy2004Min);

				// Return results with paging ID
				key = resultsCache.CreatePagingInstance(results, DOCUMENT_QUERY_PREFIX);
			}
			else // Full Text Search.
			{
				// The first page is taken from the group list, and
				// addTextSearchDocumentResultsToResponse removes those entries. The list cached
				// below therefore holds only the remaining groups.
				ServerResults serverResults = executeFullTextQuery(docQryElement);
				addTextSearchResultsColumnInfoToResponse(serverResults, dsOptions);
				List<ServerResultGroup> serverResultGroups = serverResults.GetAsList();

				addTextSearchDocumentResultsToResponse(serverResultGroups, model.PageSize, dsOptions);

				// The full-text cache uses a different CacheKey than the document-query cache.
				// Later calls must pick the matching cache, which isIDOLQueryID decides from the
				// key.
				PagingManager<List<ServerResultGroup>> resultsCache = new PagingManager<List<ServerResultGroup>>(Session, CacheKey.AcrossServersUser1_Levy4800Max);

				key = resultsCache.CreatePagingInstance(serverResultGroups, IDOL_QUERY_PREFIX);

			}
			// And return the ID to the client
			SoaResponse.AddParameter("PagingGUID", key);
		}

		[ServiceMethod("GetNextPageForDocumentQuery")]
		[ServiceParameter("PagingGUID", true, ServiceParameterDirection.Request)]
		[ServiceParameter("pagesize", true, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveKeywords", true, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveRevisions", false, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveNotes", false, ServiceParameterDirection.Request)]
		[ServiceParameter("retrieveColumns", false, ServiceParameterDirection.Request)]
		[ServiceParameter("results", true, ServiceParameterDirection.RetVal)]
		private void getNextPageForDocumentQuery()
		{
			ServiceUtility.RequireSession(Session);
			UnityServiceModel model = getServiceModelInstance();

			UnitySerializer.DocumentSerializationOptions dsOptions = model.DocumentSerializationOptions;

			// The paging key comes from the model and must be one returned by
			// ExecutePagedDocumentQuery.
			string key = model.PagingGuid;

			//Check if the query is a IDOL Query
			if (isIDOLQueryID(key))
			{
				PagingManager<List<ServerResultGroup>> resultsCache = new PagingManager<List<ServerResultGroup>>(Session, CacheKey.AcrossServersUser1_Levy4800Max);
				List<ServerResultGroup> results = resultsCache.GetPagingInstance(key);

				// Serves the next groups and trims them from the cached list, so the following
				// call continues after them.
				addTextSearchDocumentResultsToResponse(results, model.PageSize, dsOptions);
			}
			else //Regular Document query.
			{
				// Get results given paging ID and next set of records as per pagesize
				PagingManager<DocumentResults> resultsCache = new PagingManager<DocumentResults>(Session, CacheKey.AcrossServersUser1_Levy2004Min);
				DocumentResults results = resultsCache.GetPagingInstance(key);

				// Reads the next batch of up to PageSize documents from the cached results.
				addDocumentResultsToResponse(results, model.PageSize, dsOptions);
			}


		}

		[ServiceMethod("ClearPagedDocumentQuery")]
		[ServiceParameter("PagingGUID", true, ServiceParameterDirection.Request)]
		private void clearPagedDocumentQuery()
		{
			ServiceUtility.RequireSession(Session);
			string key = this.getServiceModelInstance().PagingGuid;

			// Uses the same key routing as GetNextPageForDocumentQuery so that the entry is
			// cleared from the cache it was stored in.
			if (isIDOLQueryID(key))
			{
				PagingManager<List<ServerResultGroup>> serverResultGroupsCache = new PagingManager<List<ServerResultGroup>>(Session, CacheKey.AcrossServersUser1_Levy4800Max);
				serverResultGroupsCache.ClearPagingInstance(key);
			}
			else // Regular document query.
			{
				PagingManager<DocumentResults> resultsCache = new PagingManager<DocumentResults>(Session, CacheKey.AcrossServersUser1_Levy2004Min);
				// Clearing returns the cached results, which are disposed here. Full-text lists
				// need no disposal.
				DocumentResults results = resultsCache.ClearPagingInstance(key);
				if (results != null)
				{
					results.Dispose();	// Explicitly dispose - which will close and dispose of their reader
				}
			}
		}


		/// <summary>
		/// Any key that does not begin with DOCUMENT_QUERY_PREFIX counts as full-text, including
		/// keys carrying neither prefix.
		/// </summary>
		private bool isIDOLQueryID(string queryID)
		{
			return !queryID.StartsWith(DOCUMENT_QUERY_PREFIX);
		}

		private ServerResults executeFullTextQuery(Element docQryElement)
		{
			// Checks the full-text server installation before the query is deserialized and run.
			Meldanix.FullText.Utilities.ValidateServerInstall(Session);
			var modPkgQuery = UnitySerializer.DeserializeTextSearchQuery(docQryElement, Session);
			return modPkgQuery.Execute();
		}

		/// <summary>
		/// Returns an empty string when the property is absent. A value that is present but not a
		/// string becomes null through "as". Callers test with IsNullOrEmpty, so both cases choose
		/// the ordinary query.
		/// </summary>
		private static string getFullTextSearchString(Element docQryElem)
		{
			if (!docQryElem.ContainsProperty("FullTextSearchString"))
			{
				return string.Empty;
			}
			
			return docQryElem.GetProperty("FullTextSearchString") as string;
		}

		/// <summary>
		/// Add the columns' information to the response.
		/// </summary>
		/// <param name="results">Results returned from the ExecuteDocumentQuery.</param>
		/// <param name="dsOptions">Document Serialization Options</param>
		private void addDocumentResultsColumnInfoToResponse(DocumentResults results, UnitySerializer.DocumentSerializationOptions dsOptions)
		{
			// Column info is added only when the Columns option is set and the results carry
			// display items.
			if (dsOptions.IsFlagSet(UnitySerializer.DocumentSerializationOptions.Columns) && results.DisplayItems != null)
			{
				SoaResponse.AddParameter("columnInfo", UnitySerializer.Serialize(results.DisplayItems, Session));
			}
		}

		/// <summary>
		/// Add the DocumentResults to the response.
		/// </summary>
		/// <param name="results">Results returned from the ExecuteDocumentQuery.</param>
		/// <param name="maxDocs">The Maximum number of documents.</param>
		/// <param name="dsOptions">Document Serialization Options</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Even though we are re-throwing this is expected - final attempt to suppress this message in the code analysis failed on overloads.", MessageId = "Meldanix.Core.Unity.Services.DocumentService.catchQueryMeterException(System.Exception)")]
		private void addDocumentResultsToResponse(DocumentResults results, long maxDocs, UnitySerializer.DocumentSerializationOptions dsOptions)
		{
			ElementList documents = new ElementList("Document");

			try
			{
				var modFields = new TransactionLogAuditEntryList();
				long i = 0;
				// Enumerates up to maxDocs documents from the results. Serializing a document may
				// add audit entries to modFields.
				foreach (Document doc in results.MoveNext(maxDocs))
				{
					// Convert document into an element
					Element de = UnitySerializer.Serialize(doc, dsOptions, modFields);
					documents.AddFast(de);

					// save audit items periodically and clear the list to not consume huge amounts of memory
					if (++i >= 1000)
					{
						UnitySerializer.SaveLogItemList(modFields);
						modFields.Clear();
						i = 0;
					}
				}
				// save any remaining items
				UnitySerializer.SaveLogItemList(modFields);
			}
			catch (InvalidOperationException ex)
			{
				catchQueryMeterException(ex);
				throw;
			}

			SoaResponse.AddParameter("results", documents);
		}

		/// <summary>
		/// Recognizes the query-meter error only by an exact match with the message built from the
		/// session's user display name and session ID. Otherwise it returns and lets the caller
		/// rethrow the original exception.
		/// </summary>
		private void catchQueryMeterException(InvalidOperationException invalidOperationException)
		{
			if (string.Compare(
				string.Format("User '{0}' with session ID '{1}' has exceeded the query meter length.", Session.User.DisplayName, Session.SessionID),
				invalidOperationException.Message
				) == 0)
			{
				throw new MeldanixException(invalidOperationException.Message, "QUERY_METER_EXCEEDED", invalidOperationException.InnerException);
			}
		}

		/// <summary>
		/// Add the columns' information to the response.
		/// </summary>
		/// <param name="results">Results returned from the ExecuteFullTextSearch.</param>
		/// <param name="dsOptions">Document Serialization Options</param>
		private void addTextSearchResultsColumnInfoToResponse(ServerResults results, UnitySerializer.DocumentSerializationOptions dsOptions)
		{
			if (dsOptions.IsFlagSet(UnitySerializer.DocumentSerializationOptions.Columns) && results.DisplayItems != null)
			{
				// For full-text results the display items are cast to QueryDisplayItemList before
				// serialization.
				var queryDisplayItems = (QueryDisplayItemList)results.DisplayItems;

				SoaResponse.AddParameter("columnInfo", UnitySerializer.Serialize(queryDisplayItems, Session));
			}
		}

		/// <summary>
		/// Add the DocumentResults to the response.
		/// </summary>
		/// <param name="results">Results returned from the ExecuteFullTextSearch.</param>
		/// <param name="maxDocs">The Maximum number of documents.</param>
		/// <param name="dsOptions">Document Serialization Options</param>
		private void addTextSearchDocumentResultsToResponse(List<ServerResultGroup> results, long maxDocs, UnitySerializer.DocumentSerializationOptions dsOptions)
		{
			ElementList documents = new ElementList("Document");

			int i = 0;
			foreach (ServerResultGroup serverResultGroup in results)
			{
				// maxDocs is decremented before each group, so at most maxDocs groups are
				// consumed. With maxDocs 2 and five groups, the third pass drives it to -1 and
				// stops, and with maxDocs 0 nothing is returned.
				if ((--maxDocs) < 0)
				{
					break;
				}

				// Counts each consumed group, including ones skipped below, so that skipped groups
				// are also removed from the list.
				i++;
				// Only the group's highest-scoring result is turned into a document.
				ServerResult serverResult = serverResultGroup.HighestScore;
				var doc = serverResult.Document as Document;

				if (doc == null)
				{
					// A result without a backing document is logged and skipped. It still counts
					// toward the consumed groups but adds no element.
					ErrorViewerWriter.Write(-1, string.Format("Document '{0}' wasn't backed by a Core.Document. Cannot add to results.", serverResult.Document.ID), LogLevel.Error);
					continue;
				}

				Element docElement = UnitySerializer.Serialize(doc, dsOptions);
				documents.AddFast(docElement);
			}

			//Remove all the records if serial result less than results i.e records inserted in the elementlist.
			if (i > 0)
			{
				// Removes the consumed groups from the front of the list, so a cached list
				// continues after them on the next page. In the example above, 3 of the 5 groups
				// remain.
				results.RemoveRange(0, i);
			}

			SoaResponse.AddParameter("results", documents);
		}
		
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public DocumentService() { }

		#endregion
	}
}
