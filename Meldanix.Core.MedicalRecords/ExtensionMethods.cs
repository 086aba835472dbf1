/*
 * Extension helpers for medical-records code. They cover chart status and control-system
 * predicates, and lookups that turn a document's or keyword list's keywords into chart meta data
 * values and assigning authorities. They also log deficiency transactions, place automatic
 * signature deficiency notes on image or text pages, and turn document sort choices into SQL text
 * or query order clauses. Chart meta data is fetched on each call from
 * ChartMetaData.GetChartMetaData by the session's data source name and indexed by
 * ChartMetaDataType. Most value lookups share one rule: a value comes back only when exactly one
 * keyword matches, otherwise an empty string or false. Both note-placement methods rely on
 * pageNumber for a 0-based page index.
 */
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data.DynamicQuery;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Workflow;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Core.MedicalRecords;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
	///<summary> Helper class </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// Determines if a chart is closed.
		/// </summary>
		/// <param name="status">The chart status.</param>
		/// <returns>True if the chart is closed.</returns>
		public static bool IsClosed(this ChartStatus status) {
			return status == ChartStatus.Closed;
		}

		/// <summary>
		/// Determines if a chart is not closed.
		/// </summary>
		/// <param name="status">The chart status.</param>
		/// <returns>True if the chart is not closed.</returns>
		public static bool IsNotClosed(this ChartStatus status) {
			return status != ChartStatus.Closed;
		}

		/// <summary>
		/// Determines if a MedicalControlSystem is MRMS.
		/// </summary>
		/// <param name="medicalControlSystem">The medical control system.</param>
		/// <returns>True if the system is MRMS.</returns>
		public static bool IsMRMS(this MedicalControlSystem medicalControlSystem) {
			return medicalControlSystem == MedicalControlSystem.MRMS;
		}

		/// <summary>
		/// Determines if a MedicalControlSystem is Epic.
		/// </summary>
		/// <param name="medicalControlSystem">The medical control system.</param>
		/// <returns>True if the system is Epic.</returns>
		public static bool IsEpic(this MedicalControlSystem medicalControlSystem) {
			return medicalControlSystem == MedicalControlSystem.Epic;
		}

		/// <summary>
		/// Determines if a MedicalControlSystem is not MRMS.
		/// </summary>
		/// <param name="medicalControlSystem">The medical control system.</param>
		/// <returns>True if the system is not MRMS.</returns>
		public static bool IsNotMRMS(this MedicalControlSystem medicalControlSystem) {
			return medicalControlSystem != MedicalControlSystem.MRMS;
		}

		/// <summary>
		///  Determines if a document type group has the medical records type flag set.
		/// </summary>
		/// <param name="documentTypeGroup">The document type group.</param>
		/// <returns>True if the group has the medical records type flag set.</returns>
		public static bool IsMedicalRecordsType(this DocumentTypeGroup documentTypeGroup) {
			return FlagUtility.IsFlagSet<DocumentTypeGroup.DTGFlagType>(
				documentTypeGroup.Flags, DocumentTypeGroup.DTGFlagType.MedicalRecords);

		}

		/// <summary>
		/// Determines if a document's type belongs to a Medical Container
		/// </summary>
		/// <param name="document">The document to evaluate </param>
		internal static bool IsInMedicalContainer(this Document document, Session session, ClinicalContainerType containerType)
		{
			// A null document gives false without touching the session. Otherwise the DocumentType
			// overload decides, which is true when the document type has at least one
			// DocumentTypeXContainer of containerType in the session's data source.
			return ((document != null) && IsInMedicalContainer(document.DocumentType, session.DataSourceName, containerType));
		}


		///<summary>
		/// IsLatestRevisionDefaultRenditionText
		///</summary>
		internal static bool IsLatestRevisionDefaultRenditionText(this Document document)
		{
			// A single-element array, so only a Text file type ID on the latest revision's default
			// rendition gives true.
			return IsLatestRevisionDefaultRenditionType(document, new FileTypes[] { FileTypes.Text } );
		}

		/// <summary>
		/// IsLatestRevisionDefaultRenditionHtml
		/// </summary>
		internal static bool IsLatestRevisionDefaultRenditionHtml(this Document document)
		{
			// Both HTML and WebArchive file type IDs count as an HTML rendition here.
			return IsLatestRevisionDefaultRenditionType(document, new FileTypes[] { FileTypes.HTML, FileTypes.WebArchive });
		}

		/// <summary>
		/// IsLatestRevisionDefaultRenditionType
		/// </summary>
		private static bool IsLatestRevisionDefaultRenditionType(this Document document, FileTypes[] fileTypes)
		{
			// The document, its latest revision, that revision's default rendition and the
			// rendition's file type are each passed through Guard before the file type ID is
			// compared.
			Guard.VerifyArgumentNotNull(document, "document");

			// The view privilege check on document types is overridden only while this using block
			// runs, so the revision and rendition are read inside it and the override ends when
			// the scope is disposed.
			using (document.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View)) {
				Revision rev = document.LatestRevision;
				Guard.VerifyArgumentNotNull(rev, "LatestRevision");

				Rendition rendition = rev.DefaultRendition;
				Guard.VerifyArgumentNotNull(rendition, "DefaultRendition");
				Guard.VerifyArgumentNotNull(rendition.FileType, "FileType");

				// The result is plain membership of the rendition's FileTypeID in the fileTypes
				// array the caller supplied.
				return fileTypes.Contains(document.LatestRevision.DefaultRendition.FileType.FileTypeID);
			}
		}

		/// <summary>
		/// AsGenericDataObject
		/// </summary>
		internal static GenericDataObject AsGenericDataObject(this Document document)
		{
			// Builds a row-like object keyed itemnum, itemname and itemTypenum from the document's
			// ID, name and document type ID, with dfcyCnt fixed at 0.
			GenericDataObject gdo = new GenericDataObject(null);
			gdo["itemnum"] = document.ID;
			gdo["itemname"] = document.Name;
			gdo["itemTypenum"] = document.DocumentType.ID;
			gdo["dfcyCnt"] = 0;
			return gdo;
		}

		/// <summary>
		/// Gets the chart value of the document's single keyword for the given metadata type,
		/// or an empty string if there is none or more than one.
		/// </summary>
		public static string GetKeywordMetaDataValueAsString(this Document document, Session session, ChartMetaDataType metaDataType) {
			string retVal = string.Empty;
			// The chain runs from the meta data for this type, to its KeywordTypeID found among
			// the document type's keyword types, to the document's keywords of that type. A null
			// at either lookup leaves the empty string.
			ChartMetaData metaData = ChartMetaData.GetChartMetaData(session.DataSourceName)[metaDataType];
			if (metaData != null) {
				KeywordType keywordType = document.DocumentType.KeywordTypes.Find(metaData.KeywordTypeID);
				if (keywordType != null) {
					var keywordsOfType = document.GetKeywordsOfType(keywordType);
					// Count() includes blank keywords, so a single blank keyword still passes and
					// is converted.
					if (keywordsOfType.Count() == 1) {
						// ConvertToChart receives the keyword's normalized string with the same
						// true, false arguments used by every conversion in this class.
						retVal = metaData.ConvertToChart(session, keywordsOfType.FirstOrDefault().GetNormalizedString(), true, false);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Callers get an empty string both when the assigning authority is absent and when the
		/// meta data does not use one; use the Try method to tell these apart.
		/// </summary>
		public static string GetKeywordMetaDataAssigningAuthorityValueAsString(this Document document, Session session, ChartMetaDataType metaDataType) {
			string assigningAuthorityValue;

			return (TryGetChartMetaDataAssigningAuthority(document, session, metaDataType, out assigningAuthorityValue))
				? assigningAuthorityValue
				: string.Empty;
		}

		/// <summary>
		/// The KeywordList form skips the document-type check and reads the assigning authority
		/// keyword straight from the list.
		/// </summary>
		public static string GetKeywordMetaDataAssigningAuthorityValueAsString(this KeywordList keywords, Session session, ChartMetaDataType metaDataType) {
			string assigningAuthorityValue;

			return (TryGetChartMetaDataAssigningAuthority(keywords, session, metaDataType, out assigningAuthorityValue))
				? assigningAuthorityValue
				: string.Empty;
		}

		/// <summary>
		/// Counts only non-blank keywords of the mapped keyword type, unlike
		/// GetKeywordMetaDataValueAsString. For example, two keywords of the type with one blank
		/// give 1. A missing meta data entry or keyword type gives 0.
		/// </summary>
		public static long GetKeywordMetaDataValueCount(this Document document, Session session, ChartMetaDataType metaDataType) {
			long retVal = 0;
			ChartMetaData metaData = ChartMetaData.GetChartMetaData(session.DataSourceName)[metaDataType];
			if (metaData != null) {
				KeywordType keywordType = document.DocumentType.KeywordTypes.Find(metaData.KeywordTypeID);
				if (keywordType != null)
					retVal = document.GetKeywordsOfType(keywordType).Count(k => !k.IsBlank);
			}
			return retVal;
		}

		/// <summary>
		/// Mirrors GetKeywordMetaDataValueCount but uses AssigningAuthorityKeywordTypeID, and
		/// returns 0 before any keyword lookup when the meta data does not use an assigning
		/// authority.
		/// </summary>
		public static long GetKeywordMetaDataAssigningAuthorityValueCount(this Document document, Session session, ChartMetaDataType metaDataType) {
			long retCount = 0;
			ChartMetaData metaData = ChartMetaData.GetChartMetaData(session.DataSourceName)[metaDataType];

			if (metaData == null || !metaData.UsesAssigningAuthority)
				return retCount;

			var keywordType = document.DocumentType.KeywordTypes.Find(metaData.AssigningAuthorityKeywordTypeID);
			if (keywordType != null)
				retCount = document.GetKeywordsOfType(keywordType).Count(k => !k.IsBlank);

			return retCount;
		}

		/// <summary>
		/// Works in the reverse direction from the document overload: each keyword's type is mapped
		/// back to meta data, and only keywords whose meta data type matches are converted.
		/// </summary>
		public static string GetKeywordMetaDataValueAsString(this KeywordList keywords, Session session, ChartMetaDataType metaDataType) {
			var metaDataList = ChartMetaData.GetChartMetaData(session.DataSourceName);
			var metaDataStrings = new List<string>();
			foreach (var k in keywords) {
				var md = metaDataList.GetMetaDataForKeywordType(k.KeywordType.ID);
				if (md != null && metaDataType == md.Type)
					metaDataStrings.Add(md.ConvertToChart(session, k.GetNormalizedString(), true, false));
			}
			// Every match is converted before the count is checked. Two matching keywords
			// therefore give an empty string even if their converted values are equal.
			return metaDataStrings.Count == 1 ? metaDataStrings[0] : string.Empty;
		}

		/// <summary>
		/// Returns the document's keywords for every keyword type of its document type. With
		/// includeBlanks, a keyword type that has no keyword on the document gets one newly created
		/// empty keyword, so every type is present in the list.
		/// </summary>
		public static KeywordList DocumentKeywords(this Document document, bool includeBlanks) {
			KeywordList keywords;

			KeywordTypeList docKeywordTypes = document.DocumentType.KeywordTypes;
			if (includeBlanks) {
				keywords = new KeywordList(document.GetKeywordsOfType(docKeywordTypes));
				foreach (KeywordType kwType in docKeywordTypes)
					keywords = new KeywordList(document.GetKeywordsOfType(docKeywordTypes));

				// For example, a document type with keyword types A, B and C on a document that
				// only has A keywords yields A's keywords plus one new empty keyword each for B
				// and C.
				foreach (KeywordType kwType in docKeywordTypes) {
					if (keywords.GetKeywordsOfType(kwType).Count == 0) {
						if (keywords.GetKeywordsOfType(kwType).Count == 0) {
							keywords.Add(Keyword.CreateNewKeyword(document.Session, kwType));
						}
					}
				}
			} else {
				// Without blanks, the list holds only keywords the document actually has.
				keywords = new KeywordList(document.GetKeywordsOfType(docKeywordTypes));
			}
			return keywords;
		}

		public static bool TryGetChartMetaData(this Document document, Session session, ChartMetaDataType metaDataType, out string metadataValue) {

			// metadataValue is assigned before any check, so it is set even when the method then
			// returns false.
			metadataValue = document.GetKeywordMetaDataValueAsString(session, metaDataType);
			// True here only means the meta data type is configured and the document's keyword
			// type container holds its keyword type. The value can still be empty when the
			// document has zero or several keywords of that type.
			ChartMetaData metaData = ChartMetaData.GetChartMetaData(session.DataSourceName)[metaDataType];

			if (metaData == null)
				return false;

			if (document.KeywordTypeContainer.KeywordTypes.Find(metaData.KeywordTypeID) == null)
				return false;

			return true;
		}

		public static bool TryGetChartMetaDataAssigningAuthority(this Document document, Session session, ChartMetaDataType metaDataType, out string metadataValue) {

			// Returns false with an empty value when the meta data is missing, does not use an
			// assigning authority, or the document type lacks the assigning authority keyword
			// type.
			metadataValue = string.Empty;
			ChartMetaData metaData = ChartMetaData.GetChartMetaData(session.DataSourceName)[metaDataType];

			if (metaData == null || !metaData.UsesAssigningAuthority)
				return false;

			if (document.DocumentType.KeywordTypes.Find(metaData.AssigningAuthorityKeywordTypeID) == null)
				return false;

			// Delegates to the KeywordList overload over DocumentKeywords(document, true), so a
			// keyword type with no value appears there as a single empty keyword.
			return (DocumentKeywords(document, true).TryGetChartMetaDataAssigningAuthority(session, metaDataType, out metadataValue));
		}

		public static bool TryGetChartMetaDataAssigningAuthority(this KeywordList keywords, Session session, ChartMetaDataType metaDataType, out string metadataValue) {
			// metadataValue starts empty so that each early false leaves it empty.
			metadataValue = string.Empty;
			ChartMetaData metaData = ChartMetaData.GetChartMetaData(session.DataSourceName)[metaDataType];

			if (metaData == null || !metaData.UsesAssigningAuthority)
				return false;

			var akeywords = keywords.GetKeywordsOfType(metaData.AssigningAuthorityKeywordTypeID);

			// Exactly one assigning authority keyword is required; zero or several give false with
			// an empty value.
			if (akeywords.Count<Meldanix.Common.Core.Keywords.Keyword>() != 1)
				return false;

			metadataValue = metaData.ConvertToChart(session, akeywords.FirstOrDefault<Meldanix.Common.Core.Keywords.Keyword>().GetNormalizedString(), true, false);
			// A converted value that is null or whitespace gives false, but metadataValue keeps
			// whatever ConvertToChart returned.
			return !string.IsNullOrWhiteSpace(metadataValue);
		}

		public static bool TryGetChartMetaData(this KeywordList keywords, Session session, ChartMetaDataType metaDataType, out string metadataValue) {
			return tryGetChartMetaData(keywords, session, metaDataType, out metadataValue);
		}

		/// <summary>
		/// The first matching keyword sets the converted value and true. A second keyword of the
		/// same meta data type clears the value and stops the scan with false. For example, two
		/// medical record number keywords "123" and "456" give false and "".
		/// </summary>
		private static bool tryGetChartMetaData(this KeywordList keywords, Session session, ChartMetaDataType metaDataType, out string metadataValue) {
			bool retVal = false;
			metadataValue = string.Empty;
			ChartMetaDataList metaDataList = ChartMetaData.GetChartMetaData(session.DataSourceName);
			try {
				foreach (var keyword in keywords) {
					ChartMetaData metaData = metaDataList.GetMetaDataForKeywordType(keyword.KeywordType.ID);
					if (metaData != null && metaDataType == metaData.Type) {
						if (!retVal) {
							metadataValue = metaData.ConvertToChart(session, keyword.GetNormalizedString(), true, false);
							retVal = true;
						} else {
							metadataValue = string.Empty;
							retVal = false; //How did we get here?
							break;
						}
					}
				}
			} catch {
				metadataValue = string.Empty;
				retVal = false;
			}
			return retVal;
		}

		/// <summary>
		/// The constructor that takes extraInfo is used only when extraInfo has a value. Each call
		/// creates and saves one log entry at once.
		/// </summary>
		public static void LogTransaction(this Session session, long chartID, DeficiencyTransactionLogAction action, long? extraInfo = null) {
			if (extraInfo != null) {
				DeficiencyTransactionLog tranLog = new DeficiencyTransactionLog(session, chartID, action, extraInfo.Value);
				tranLog.Save();
			} else {
				DeficiencyTransactionLog tranLog = new DeficiencyTransactionLog(session, chartID, action);
				tranLog.Save();
			}
		}

		/// <summary>
		/// Same logging, but the entry carries the document ID, assigned before Save, and never
		/// extra info.
		/// </summary>
		public static void LogTransaction(this Session session, long chartID, long documentID, DeficiencyTransactionLogAction action) {
			DeficiencyTransactionLog tranLog = new DeficiencyTransactionLog(session, chartID, action);
			tranLog.DocumentID = documentID;
			tranLog.Save();
		}

		internal static bool IsInMedicalContainer(this DocumentType documentType, string datasourcename, ClinicalContainerType containerType) {
			// A null document type gives false before any lookup.
			return ((documentType != null) && GetMedicalContainer(documentType, datasourcename, containerType) != null);
		}

		/// <summary>
		/// Returns the first DocumentTypeXContainer of the specified type, or null if none are assigned.
		/// </summary>
		internal static DocumentTypeXContainer GetMedicalContainer(this DocumentType documentType, string datasourceName, ClinicalContainerType containerType)
		{
			if (documentType == null) {
				return null;
			}

			// Assignments are read by data source name and document type ID; the first whose
			// ClinicalContainerType equals containerType is returned, else null.
			return DocumentTypeXContainer.GetDocumentTypeXContainers(datasourceName, documentType.ID)
				.FirstOrDefault(i => i.ClinicalContainerType == containerType);
		}

		internal static bool IsMedicalOrPatientDocumentType(this DocumentType documentType,
			string dataSourceName)
		{
			// customQueryId stays 0 when no medical system settings exist or no master patient
			// index query is set, which skips the custom query check.
			bool retVal = false;
			long customQueryId = 0;
			MedicalSystemSettings medSysSettings = MedicalSystemSettings.GetMedicalSystemSettings(dataSourceName);
			if (medSysSettings != null)
				customQueryId = medSysSettings.MasterPatientIndexCustomQueryID;

			if (customQueryId > 0) {
				CustomQuery customQuery = CustomQuery.GetCustomQueries(dataSourceName).Find(customQueryId);
				// True when the document type is among the document types of the custom query
				// configured as the master patient index query.
				retVal = (customQuery.GetDocumentTypes().Find(documentType.ID) != null);
			}

			// A document type assigned to the PatientDocumentsList container also qualifies.
			return retVal || documentType.IsInMedicalContainer(dataSourceName, ClinicalContainerType.PatientDocumentsList);
		}

		public static bool IsUpdatableSignatureTextType(this NoteType noteType) {
			// The note type ID is compared with each of the three MedRecNoteType values converted
			// to Int64.
			return noteType.ID == Convert.ToInt64(MedRecNoteType.SignatureNotApproved) ||
				noteType.ID == Convert.ToInt64(MedRecNoteType.DualSignatureNotApproved) ||
				noteType.ID == Convert.ToInt64(MedRecNoteType.DualSignatureResidentApproved);
		}

		public static void SetImageNotePropertiesForAutomaticDeficiency(this Note note, Session session, Document document, AutomaticDocumentDeficiencyType autoDeficiencyType, bool isDualSignature)
		{
			// The standard signature area is 1250 by 500 with a 50 margin. Below, width and height
			// are scaled by the page's pels per meter divided by 1000.
			const long SIG_STANDARD_IMAGE_WIDTH_PIXELS = 1250;
			const long SIG_STANDARD_IMAGE_HEIGHT_PIXELS = 500;
			const long SIG_STANDARD_IMAGE_MARGIN_PIXELS = 50;
			// The 300 defaults and the zero sizes are replaced by the page's bitmap header values.
			double docPageImageHorizontalPixelDPM = 300;
			long docPageImageWidth = 0;
			double docPageImageVerticalPixelDPM = 300;
			long docPageImageHeight = 0;
			long docBitsPerPixel = 0;

			// pageNumber gives a 0-based page index from the deficiency type's page setting and
			// the document's page count.
			long docPageNum = pageNumber(autoDeficiencyType, DocumentProperties.GetDocumentProperties(session, document, DocumentProperties.QueryFlags.GetPageCount));

			// Check whether page is black/white or gray-scale.
			using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.View, DocumentPrivilege.ViewImageText })) {
				// The chosen page of the latest revision's default rendition is loaded. The page
				// data and image are disposed once size, pels per meter and bit count are read.
				using (PageData pageData = new DocumentDataProvider(session).GetPage(document.DefaultRenditionOfLatestRevision, docPageNum, new GetPageProperties())) {
					using (Meldanix.Drawing.IImage img = Meldanix.Drawing.Image.FromStream(pageData.Stream)) {
						Meldanix.Drawing.BITMAPINFOHEADER bmhdr = img.GetBitmapInfoHeader();
						docPageImageHorizontalPixelDPM = bmhdr.XPelsPerMeter;
						docPageImageWidth = bmhdr.Width;
						docPageImageVerticalPixelDPM = bmhdr.YPelsPerMeter;
						docPageImageHeight = bmhdr.Height;
						docBitsPerPixel = img.GetInfo().Header.BitCount;
					}
				}
			}

			// For example, 3937 pels per meter gives 1250 * 3937 / 1000 = 4921.25, truncated to
			// 4921.
			long sigImageTotalWidthReq = (long) (SIG_STANDARD_IMAGE_WIDTH_PIXELS * docPageImageHorizontalPixelDPM / 1000.0);
			long sigImageTotalHeightReq = (long) (SIG_STANDARD_IMAGE_HEIGHT_PIXELS * docPageImageVerticalPixelDPM / 1000.0);

			// A dual signature doubles the required height.
			if (isDualSignature)
				sigImageTotalHeightReq *= 2;

			long newXPos = 0;
			long newYPos = 0;
			long multiplyFactor = 2;

			// A 1-bit page keeps factor 1 and the unscaled size. Any other bit count doubles both
			// required dimensions and uses factor 2 for the position.
			if (docBitsPerPixel == 1) {
				multiplyFactor = 1;
			}
			else {
				sigImageTotalHeightReq *= 2;
				sigImageTotalWidthReq *= 2;
			}

			// For example, XPos 10 at 3937 pels per meter with factor 2 gives 10 * 3937 * 2 / 100
			// = 787.4, truncated to 787.
			newXPos = (long) (autoDeficiencyType.XPos * docPageImageHorizontalPixelDPM * multiplyFactor / 100.0);
			newYPos = (long) (autoDeficiencyType.YPos * docPageImageVerticalPixelDPM * multiplyFactor / 100.0);
			note.Position = new position(newXPos, newYPos);
			note.Page = docPageNum;

			// Check to make sure img doesn't go off the right or bottom of the page
			// Note: This shouldn't happen because the image is being placed on the page
			// at the location specified by the system admin object setup.
			if ((note.Position.X + sigImageTotalHeightReq > docPageImageWidth) ||
				 (note.Position.Y + sigImageTotalHeightReq > docPageImageHeight)) {
				// When the placement fails the check, the note keeps the required size but moves
				// to 50, 50 on page index 0.
				note.Size = new size(sigImageTotalWidthReq, sigImageTotalHeightReq);
				newXPos = SIG_STANDARD_IMAGE_MARGIN_PIXELS;
				newYPos = SIG_STANDARD_IMAGE_MARGIN_PIXELS;
				note.Position = new position(newXPos, newYPos);
				note.Page = 0;
			}
			else {
				// When only the width runs past the page's right edge, the note is rotated and its
				// width and height are swapped.
				if ((note.Position.X + sigImageTotalWidthReq) > docPageImageWidth) {
					// If we do not change the flags, image will print with the wrong aspect ratio
					note.NoteFlags = NoteDisplayFlags.Image_RotateCounterClockwise;
					note.Size = new size(sigImageTotalHeightReq, sigImageTotalWidthReq);
				}
				else {
					note.Size = new size(sigImageTotalWidthReq, sigImageTotalHeightReq);
				}
			}

			using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View)) {
				// The note is tied to the latest revision's ID, read under a view privilege
				// override.
				note.DocumentRevisionID = document.LatestRevision.ID;
			}
		}

		private static long pageNumber(AutomaticDocumentDeficiencyType autoDeficiencyType, DocumentProperties docProps) {
			// The default of 1 becomes index 0 when no page number is set and the last page is not
			// configured.
			long retVal = 1;

			// A page number above the page count is clamped to the last page. For example, page 7
			// on a 5-page document gives 5, which is index 4.
			if (autoDeficiencyType.PageNum > 0) {
				if (autoDeficiencyType.PageNum > docProps.RenderingInfo.PageCount) {
					retVal = docProps.RenderingInfo.PageCount;
				} else {
					retVal = autoDeficiencyType.PageNum;
				}
			} else if (autoDeficiencyType.IsConfiguredForLastPage) {
				// With no positive page number and last-page configuration, a 5-page document
				// gives index 4.
				retVal = docProps.RenderingInfo.PageCount;
			}

			return retVal - 1; // Normalize the page index...
		}

		public static void SetTextNotePropertiesForAutomaticDeficiency(this Note note, Session session, Document document, AutomaticDocumentDeficiencyType autoDeficiencyType, bool isDualSignature)
		{
			using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.View, DocumentPrivilege.ViewImageText })) {
				// The page count is requested for the text rendition of the latest revision, which
				// also supplies font size and characters per line.
				DocumentProperties docProperties = DocumentProperties.GetDocumentProperties(session, document.DefaultRenditionOfLatestRevision, DocumentProperties.QueryFlags.GetPageCount, new DocumentProperties.QueryParameters { GetPageCountForText = true });
				long linesPerPage = DocumentTypeProperties.GetDocumentTypeProperties(document).LinesPerPage;

				long newYPos;
				long newXPos;
				long newSigDefPage;

				// note.Page is a 0-based page index. Multiplied by lines per page, it gives the
				// first line of that page. For example, index 2 at 60 lines per page gives 120.
				note.Page = pageNumber(autoDeficiencyType, docProperties);
				newSigDefPage = note.Page * linesPerPage;

				newXPos = autoDeficiencyType.XPos;
				newYPos = autoDeficiencyType.YPos;

				long fontHeight = docProperties.RenderingInfo.FontHeight;
				long fontWidth = docProperties.RenderingInfo.FontWidth;

				// Positions are converted to character cells by integer division. For example,
				// XPos 240 and YPos 30 with font 12 wide and 16 high give column 20 and row 1. A
				// font dimension of 0 would throw DivideByZeroException.
				long xNewPos = newXPos / fontWidth;
				long yNewPos = newYPos / fontHeight;

				// The row is raised to at least 1 before the page's line offset is added, so the
				// example row becomes 1 + 120 = 121.
				yNewPos = yNewPos < 1 ? 1 : yNewPos;
				yNewPos += newSigDefPage;

				note.Position = new position(xNewPos, yNewPos);
				note.NoteFlags = NoteDisplayFlags.Flag_MRMS_MergeIntoText;

				// The signature width in cells is 125 divided by font width, rounded. For example,
				// 125 / 12 = 10.42 gives 10.
				long width = (long) Math.Round((1.25 * 100) / fontWidth);

				double sigHgt = isDualSignature ? 1.0 : 0.5;
				// The height is 50 for a single signature or 100 for a dual one, divided by font
				// height and rounded. With font height 16 that is 3 or 6.
				long height = (long) Math.Round(sigHgt * 100 / fontHeight);

				// Characters per line bound the column in the overflow check below.
				long docPageWidth = docProperties.RenderingInfo.CharactersPerLine;

				//docPageWidth for number of characters per line, linesPerPage for the number of lines per page
				if (xNewPos + width > docPageWidth || newYPos / fontHeight + height > linesPerPage) {
					// The overflow test uses the row within the page, taken from YPos before
					// clamping and offset. The fallback position 5, 5 carries no page line offset,
					// and the size is kept.
					note.Position = new position(5, 5);
				}

				note.Size = new size(width, height);

				// The revision ID is read under an override of the note add-on view and view-only
				// document client privileges.
				using (session.Security.OverrideClientPrivilegeChecks(Meldanix.ClientPrivilege.NoteAddOnView | Meldanix.ClientPrivilege.DocumentViewOnly)) {
					note.DocumentRevisionID = document.LatestRevision.ID;
				}
			}
		}

		internal static void ClearDataSourceCache(this Session session) {
			// The whole cache of the session's data source is cleared, not a single entry.
			DataSource.GetCache(session.DataSourceName).Clear();
		}

		/// <summary>
		/// Builds an "alias.column ASC" or "alias.column DESC" fragment on the item date or item
		/// number column of the given alias.
		/// </summary>
		internal static string ToSql(this DocumentListSortType documentListSortType, string itemdataAlias) {
			string orderStr = string.Empty;

			switch (documentListSortType) {
				case DocumentListSortType.DateAsc:
					orderStr = string.Format("{0}.{1} ASC", itemdataAlias, itemdata.Columns.ITEMDATE);
					break;
				case DocumentListSortType.DateDesc:
					orderStr = string.Format("{0}.{1} DESC", itemdataAlias, itemdata.Columns.ITEMDATE);
					break;
				case DocumentListSortType.IDAsc:
					orderStr = string.Format("{0}.{1} ASC", itemdataAlias, itemdata.Columns.ITEMNUM);
					break;
				case DocumentListSortType.IDDesc:
					orderStr = string.Format("{0}.{1} DESC", itemdataAlias, itemdata.Columns.ITEMNUM);
					break;
				default:
					// Any sort type other than the four listed throws, so new sort types must be
					// added to this switch and to both AddDocumentSortOrder overloads.
					throw new InvalidOperationException("Unrecoginzed DocumentListSortType");
			}

			return orderStr;
		}

		/// <summary>
		/// Adds the same single-column mapping as ToSql to a join order clause, using the column
		/// from the given itemdata join table.
		/// </summary>
		internal static void AddDocumentSortOrder(this JoinOrderClause orderClause, JoinTable itemdataJoinTable, DocumentListSortType documentListSortType) {
			switch (documentListSortType) {
				case DocumentListSortType.DateAsc:
					orderClause.Add(itemdataJoinTable[itemdata.Columns.ITEMDATE], OrderType.Ascending);
					break;
				case DocumentListSortType.DateDesc:
					orderClause.Add(itemdataJoinTable[itemdata.Columns.ITEMDATE], OrderType.Descending);
					break;
				case DocumentListSortType.IDAsc:
					orderClause.Add(itemdataJoinTable[itemdata.Columns.ITEMNUM], OrderType.Ascending);
					break;
				case DocumentListSortType.IDDesc:
					orderClause.Add(itemdataJoinTable[itemdata.Columns.ITEMNUM], OrderType.Descending);
					break;
				default:
					throw new InvalidOperationException("Unrecognized DocumentListSortType");
			}
		}

		/// <summary>
		/// Date sorts add item number as a second key in the same direction, so documents sharing a
		/// date come out in a fixed order. ID sorts add only item number.
		/// </summary>
		internal static void AddDocumentSortOrder(this DynamicQuery qry, DocumentListSortType documentListSortType) {
			switch (documentListSortType) {
				case DocumentListSortType.DateAsc:
					qry.Add(Meldanix.Data.DynamicQuery.Order.AscendingBy.Column(itemdata.Columns.ITEMDATE).End);
					qry.Add(Meldanix.Data.DynamicQuery.Order.AscendingBy.Column(itemdata.Columns.ITEMNUM).End);
					break;
				case DocumentListSortType.DateDesc:
					qry.Add(Meldanix.Data.DynamicQuery.Order.DescendingBy.Column(itemdata.Columns.ITEMDATE).End);
					qry.Add(Meldanix.Data.DynamicQuery.Order.DescendingBy.Column(itemdata.Columns.ITEMNUM).End);
					break;
				case DocumentListSortType.IDAsc:
					qry.Add(Meldanix.Data.DynamicQuery.Order.AscendingBy.Column(itemdata.Columns.ITEMNUM).End);
					break;
				case DocumentListSortType.IDDesc:
					qry.Add(Meldanix.Data.DynamicQuery.Order.DescendingBy.Column(itemdata.Columns.ITEMNUM).End);
					break;
				default:
					throw new InvalidOperationException("Unrecognized DocumentListSortType");
			}
		}

		internal static bool IsApprovable(this DeficiencyStatus deficiencyStatus) {
			// Only Completed and DualCompleted count as approvable.
			return (DeficiencyStatus.Completed == deficiencyStatus ||
						DeficiencyStatus.DualCompleted == deficiencyStatus);
		}

		public static bool IsGenericTab(this UITab tab) {
			// A tab is generic only when it is none of the other, patient documents or personal
			// tabs.
			return (!tab.IsOtherTab && !tab.IsPatientDocsTab && !tab.IsPersonalTab);
		}

		public static IEnumerable<InClauseList> AsInClauseList<T>(this IEnumerable<IEnumerable<T>> list) {
			// A null outer sequence gives an empty result. Otherwise each inner sequence becomes
			// its own InClauseList.
			if (list == null)
				return Enumerable.Empty<InClauseList>();

			return list.Convert(l => new InClauseList(l));
		}

		public static long GetDeficiencyTypeDisplayName(this IDeficiency deficiency) {
			// Abstract is the fallback for any deficiency type not listed. The Abstract type
			// itself maps to AbstractEditAndCorrection.
			DeficiencyTypeDisplayName displayName = DeficiencyTypeDisplayName.Abstract;

			switch (deficiency.Type) {
				case DeficiencyType.EditAndCorrection:
					displayName = DeficiencyTypeDisplayName.EditAndCorrection;
					break;
				case DeficiencyType.Abstract:
					displayName = DeficiencyTypeDisplayName.AbstractEditAndCorrection;
					break;
				case DeficiencyType.DualDictation:
					displayName = DeficiencyTypeDisplayName.DualDictation;
					break;
				case DeficiencyType.Note:
					// A note deficiency splits on IsPhysicianQuery into the physician note or
					// plain note display name.
					if (deficiency.IsPhysicianQuery)
						displayName = DeficiencyTypeDisplayName.PhysicianNote;
					else
						displayName = DeficiencyTypeDisplayName.Note;
					break;
				case DeficiencyType.MissingDocElectronic:
					displayName = DeficiencyTypeDisplayName.NoteElectronic;
					break;
				case DeficiencyType.DeficiencyDuplicateDoc:
					displayName = DeficiencyTypeDisplayName.DuplicateDocument;
					break;
				case DeficiencyType.NoteDualSignaturePhys:
					displayName = DeficiencyTypeDisplayName.ToBeSigned;
					break;
				case DeficiencyType.NoteDualSignatureResident:
					displayName = DeficiencyTypeDisplayName.ToBeCosigned;
					break;
				case DeficiencyType.NoteDualSignatureCompleted:
					displayName = DeficiencyTypeDisplayName.SignatureComplete;
					break;
				case DeficiencyType.MissingDoc:
					displayName = DeficiencyTypeDisplayName.Corrections;
					break;
				case DeficiencyType.Minimum:
					displayName = DeficiencyTypeDisplayName.Deficient;
					break;
				case DeficiencyType.SignatureNote:
					displayName = DeficiencyTypeDisplayName.Signature;
					break;
				case DeficiencyType.ChartCondensed:
					displayName = DeficiencyTypeDisplayName.Condensed;
					break;
				case DeficiencyType.ChartExpanded:
					displayName = DeficiencyTypeDisplayName.Expanded;
					break;
			}
			// The enum value is returned as a long.
			return (long) displayName;
		}


		public static bool IsDualDictation(this ChartDeficiency deficiency) {
			return deficiency.Type == DeficiencyType.DualDictation;
		}

		/// <summary>
		/// Determines if a deficiency is in one of the pending completion statuses.
		/// </summary>
		public static bool IsPendingCompletion(this IDeficiency deficiency) {
			// Pending and DualPendingCoSignee are the only statuses treated as pending completion.
			return deficiency.Status == DeficiencyStatus.Pending
				|| deficiency.Status == DeficiencyStatus.DualPendingCoSignee;
		}

		/// <summary>
		/// Determines if the correction type requires that the chart contains no deficiencies or incomplete deficiency notes.
		/// </summary>
		/// <returns>True if the correction type requires zero incomplete deficiencies and notes.</returns>
		public static bool RequiresZeroDeficienciesAndNotes(this CorrectionType correctionType) {
			// Corrections that remove, dislodge or move pages or documents return false. Note,
			// transcription, addendum, amendment and reprint corrections return true. Invalid and
			// any unlisted value throw.
			switch (correctionType) {
				case CorrectionType.RemovePage:
				case CorrectionType.RemoveDislodgePage:
				case CorrectionType.MoveToCover:
				case CorrectionType.MoveDocBetweenCharts:
					return false;
				case CorrectionType.NoteToStandalone:
				case CorrectionType.TranscriptionToStandalone:
				case CorrectionType.MedRecVoiceAddendum:
				case CorrectionType.MedViewVoiceAddendum:
				case CorrectionType.Amendment:
				case CorrectionType.ReprintDocument:
				case CorrectionType.ReprintNote:
					return true;
				case CorrectionType.Invalid:
				default:
					throw new InvalidOperationException("Unrecognized CorrectionType");
			}
		}

		internal static long GetVVIPConfidentialityCodeID(this SystemSettingsList systemSettings) {
			long retVal = 0;
			// The setting holds the code ID as text.
			string idAsString = systemSettings[SystemSetting.VVIPConfidentialityCodeID];

			if (StringUtils.IsNotNullOrEmpty(idAsString)) {
				// Null or empty text leaves 0. Non-numeric text makes Convert.ToInt64 throw
				// FormatException.
				retVal = Convert.ToInt64(idAsString);
			}

			return retVal;
		}

		internal static IEnumerable<long> GetConfidentialityCodes(this Session session) {
			IEnumerable<long> retval;
			// The first request in a session loads the current user's confidentiality code IDs and
			// stores them in the session cache. Later requests return the cached item.
			if (!session.Cache.ContainsKey(CacheKey.ConfidentialityCodesForLoggedInUser)) {
				retval = UserGroupXConfidentialityCode.GetConfidentialityCodeIDsForCurrentUser(session);

				session.Cache.AddItem(CacheKey.ConfidentialityCodesForLoggedInUser, retval, true);
			} else
				retval = session.Cache.GetItem(CacheKey.ConfidentialityCodesForLoggedInUser)
					as IEnumerable<long>;

			return retval;
		}

		/// <summary>
		/// Adds the assigning authority keyword of the master patient index, when its chart meta data
		/// uses an assigning authority mapped to a keyword type.
		/// </summary>
		public static void AddAssigningAuthorityKeyword(this KeywordList keywords, Session session, ChartMetaDataList chartMetaData, MasterPatientIndex mpi) {
			// A null master patient index adds nothing. Otherwise its assigning authority is added
			// under the MasterPatientIndexNumber meta data.
			if (mpi != null)
				addAssigningAuthorityKeyword(keywords, session, chartMetaData[ChartMetaDataType.MasterPatientIndexNumber], mpi.MasterPatientIndexAssigningAuthority);
		}

		/// <summary>
		/// Adds the assigning authority keyword of the medical record number.
		/// </summary>
		public static void AddAssigningAuthorityKeyword(this KeywordList keywords, Session session, ChartMetaDataList chartMetaData, MedicalRecord mrn) {
			// Uses the MedicalRecordNumber meta data with the record's assigning authority code; a
			// null record adds nothing.
			if (mrn != null)
				addAssigningAuthorityKeyword(keywords, session, chartMetaData[ChartMetaDataType.MedicalRecordNumber], mrn.AssigningAuthorityCode);
		}

		/// <summary>
		/// Adds the assigning authority keyword of the chart ID number.
		/// </summary>
		public static void AddAssigningAuthorityKeyword(this KeywordList keywords, Session session, ChartMetaDataList chartMetaData, Chart chart) {
			// Uses the ChartIDNumber meta data with the chart's assigning authority; a null chart
			// adds nothing.
			if (chart != null)
				addAssigningAuthorityKeyword(keywords, session, chartMetaData[ChartMetaDataType.ChartIDNumber], chart.ChartAssigningAuthority);
		}

		private static void addAssigningAuthorityKeyword(KeywordList keywords, Session session, ChartMetaData metaData, string assigningAuthority) {
			// Missing meta data, or meta data without an assigning authority, leaves the list
			// unchanged.
			if (metaData == null || !metaData.UsesAssigningAuthority)
				return;

			// The keyword is created with ExceptionIfInvalid; a null result adds nothing to the
			// list.
			Keyword keyword = metaData.CreateAssigningAuthorityKeyword(session, assigningAuthority, Meldanix.FailureOptions.ExceptionIfInvalid);
			if (keyword != null)
				keywords.Add(keyword);
		}
	}
}
