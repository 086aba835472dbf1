/*
 * The partial Module class writes an agenda item's motions and votes into XML, joins minute text,
 * saves agenda outline trees recursively, and stores streams as new documents or revisions. Each
 * archive method rewinds the stream, builds storage properties from a document type and file type,
 * adds keywords from meeting and agenda item fields, then creates page data and stores it through
 * a StorageProvider on the shared _session. Legacy keyword filling first gathers field-to-keyword
 * mappings from the meeting type, the item type title and the item text types into one list, then
 * fills each keyword type of the document type from it. When validation is on, a required keyword
 * type left without a value stops the archive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Text;
using Meldanix.Applications.AgendaMinutes;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes;
using Meldanix.PDF;
using Meldanix.Types;
using Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration;
using Meldanix;
using Meldanix.Entity;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using AgendaFieldToKeywordMapping = Meldanix.Core.Applications.AgendaMinutes.Services.Module.LegacyAgendaFieldToKeywordMapping;
using AgendaFieldToKeywordMappingList = Meldanix.Core.Applications.AgendaMinutes.Services.Module.LegacyAgendaFieldToKeywordMappingList;
using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Microsoft.Extensions.Logging;
using Minute = Meldanix.Applications.AgendaMinutes.Common.Model.Minute;
using SectionText = Meldanix.Core.Applications.AgendaMinutes.Data.SectionText;
using MeetingType = Meldanix.Core.Applications.AgendaMinutes.Data.MeetingType;
using AgendaItemType = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItemType;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
	/// <summary>
	/// Summary description for Module.
	/// </summary>
	public partial class Module
	{
		/// <summary>
		/// Appends the motions of the agenda item, with their votes, to the item node
		/// </summary>
		private void getItemMotions(System.Xml.XmlDocument agendaDocumentXml, LinkMeetingToMemberCollection members, AgendaItem agendaItem, XmlNode itemNode)
		{
			// One MotionCollection element is appended to the item node even when the item has no
			// motions, so the output then holds an empty MotionCollection.
			MotionCollection motions = getMotions(agendaItem.ID);

			XmlNode motionNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "MotionCollection", "");
			itemNode.AppendChild(motionNode);

			foreach (Motion motion in motions)
			{
				XmlNode mNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Motion", "");
				motionNode.AppendChild(mNode);

				XmlAttribute type = agendaDocumentXml.CreateAttribute("MotionType", "");
				mNode.Attributes.Append(type);
				type.Value = motion.MotionTypeName;

				XmlAttribute id = agendaDocumentXml.CreateAttribute("MotionID", "");
				mNode.Attributes.Append(id);
				id.Value = motion.Id.ToString();

				XmlNode descNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Description", "");
				mNode.AppendChild(descNode);

				// Motion notes go into a CDATA section, so markup characters in the notes stay as
				// text and are not parsed as XML.
				XmlCDataSection desc = agendaDocumentXml.CreateCDataSection(motion.Notes);
				descNode.AppendChild(desc);

				XmlNode moveNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "MovedBy", "");
				mNode.AppendChild(moveNode);
				// The mover is matched by member id among the meeting's members; if no member
				// matches, MovedBy stays an empty element.
				LinkMeetingToMember move = members.Find(
						delegate (LinkMeetingToMember m)
						{
							if (m.MemberId == motion.MovedBy)
								return true;
							return false;
						});
				


				if (null != move)
				{
					moveNode.InnerText = move.FullName;
				}

				XmlNode secondNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "SecondBy", "");
				mNode.AppendChild(secondNode);
				// The seconder is looked up the same way, and SecondBy stays empty when no meeting
				// member has that id.
				LinkMeetingToMember second = members.Find(
						delegate (LinkMeetingToMember m)
						{
							if (m.MemberId == motion.SecondedBy)
								return true;
							return false;
						});

				if (null != second)
				{
					secondNode.InnerText = second.FullName;
				}

				XmlNode resultNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Result", "");
				mNode.AppendChild(resultNode);
				// Result and VoteType hold the ToString text of the motion's values.
				resultNode.InnerText = motion.Result.ToString();

				XmlNode voteTypeNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "VoteType", "");
				mNode.AppendChild(voteTypeNode);
				voteTypeNode.InnerText = motion.VoteType.ToString();

				XmlNode voteNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Votes", "");
				mNode.AppendChild(voteNode);

				// Each vote becomes its own Vote element, with every detail carried in attributes
				// rather than child elements.
				foreach (MotionVote vote in motion.Votes)
				{
					XmlNode v = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Vote", "");
					voteNode.AppendChild(v);

					XmlAttribute motionId = agendaDocumentXml.CreateAttribute("MotionID", "");
					v.Attributes.Append(motionId);
					motionId.Value = vote.MotionId.ToString();

					XmlAttribute memberId = agendaDocumentXml.CreateAttribute("MemberID", "");
					v.Attributes.Append(memberId);
					memberId.Value = vote.MemberId.ToString();

					XmlAttribute memberName = agendaDocumentXml.CreateAttribute("MemberName", "");
					v.Attributes.Append(memberName);
					// First and last name are joined by one space; a null part concatenates as
					// empty text, so "Ann" and a null last name give "Ann ".
					memberName.Value = vote.FirstName + " " + vote.LastName;

					XmlAttribute memberVote = agendaDocumentXml.CreateAttribute("MemberVote", "");
					v.Attributes.Append(memberVote);
					memberVote.Value = vote.Vote.ToString();
				}
			}
		}

		/// <summary>
		/// Starts from the legacy text and appends each stored minute followed by a newline; an id
		/// of zero or less skips the lookup and returns the legacy text unchanged. For example,
		/// legacy "A" with minutes "B" and "C" gives "AB", newline, "C", newline, because the first
		/// minute joins the legacy text with no separator.
		/// </summary>
		private string getItemMinutes(long agendaItemID, string legacyMinutes)
		{
			StringBuilder minutes = new StringBuilder(legacyMinutes);
			if (agendaItemID > 0)
			{
				foreach (Minute minute in GetAgendaItemMinutes(agendaItemID))
				{
					minutes.AppendLine(minute.MinuteText);
				}
			}

			return minutes.ToString();
		}

		private MotionCollection getMotions(long agendaItemID)
		{
			// Selects every motion column plus the two dotted columns through motiontypenum and
			// ammtnrslttypenum, limited to rows whose agendaitemnum is the given item.
			EntityType motionEntityType = Repository.GetType("ammotion");

			Query q = Repository.CreateQuery(_session, motionEntityType);
			q.AddColumn("*");
			q.AddColumn("motiontypenum.motiontypename");
			q.AddColumn("ammtnrslttypenum.ammotionstatus");
			q.AddConstraint("agendaitemnum", agendaItemID);
			return new MotionCollection(q.Execute().ToElementList());
		}

		/// <summary>
		/// Gets a list of agenda items for the section specified in ParentID of the item.
		/// </summary>
		/// <returns>List of agenda items with the sectionid matching the parentid.</returns>
		private IEnumerable<AgendaItem> getAgendaItems(long parentID, AgendaItemList agendaItemList)
		{
			// Where is lazy, so the list is filtered again each time the result is enumerated;
			// section rows are left out even when their SectionID matches.
			return agendaItemList.Where(item => item.SectionID == parentID && !item.IsSection);
		}

		/// <summary>
		/// Gets the section agenda item for the section specified in ParentID.
		/// </summary>
		/// <returns>The section agenda item with the sectionid matching the parentid.</returns>
		private AgendaItem getSectionAgendaItem(long parentID, AgendaItemList agendaItemList)
		{
			// Returns the first section row whose SectionID equals parentID in list order, or null
			// when none matches.
			return agendaItemList.FirstOrDefault(delegate (AgendaItem i)
			{
				if (i.SectionID == parentID && i.IsSection)
					return true;
				return false;
			});
		}


		/// <summary>
		/// Adds overlays based on the known section data and field codes
		/// </summary>
		private void AddAgendaDocumentOverlays(PacketItem packetItem, Meldanix.Core.Applications.AgendaMinutes.Data.Meeting meeting, TextOverlayItemCollection textOverlays)
		{
			// Only overlays of the two type values passed to GetOverLaysOfType are added, and each
			// is rendered for the first page only.
			TextOverlayUtility overlayUtility = new TextOverlayUtility(meeting);

			foreach (Meldanix.Applications.AgendaMinutes.Common.Model.TextOverlay overlay in textOverlays.GetOverLaysOfType(5L, 8L))
			{
				packetItem.AddOverlay(overlayUtility.GenerateOverlayText(overlay, Meldanix.PDF.TextOverlay.TextOccurrence.FirstPage));
			}
		}

		/// <summary>Saves the agenda template/outline for later lookup.</summary>
		/// <param name="tree">tree representation of template</param>
		private void saveAgendaOutlineTree(ElementList tree)
		{
			// Top-level sections get ParentID 0 and sequences 0, 1, 2 in list order; each is saved
			// before its subsections and texts read savedSection.ID.
			int seqCounter = 0;
			foreach (Element section in tree)
			{
				var savedSection = AgendaOutlineSectionTemp.FromElement(section);
				savedSection.ParentID = 0;
				savedSection.Sequence = seqCounter;
				++seqCounter;

				ObData.SaveAgendaOutlineSection(savedSection);

				int subSeqCounter = 0;
				// Each section's Sections property must hold an ElementList; otherwise the cast
				// yields null and the foreach throws. Subsection sequences restart at 0 under each
				// parent.
				foreach (Element subsection in section.Properties["Sections"] as ElementList)
				{
					var savedSubSection = AgendaOutlineSectionTemp.FromElement(subsection);
					savedSubSection.ParentID = savedSection.ID;
					savedSubSection.Sequence = subSeqCounter;
					++subSeqCounter;
					// Recurses, so the whole depth of the element tree is saved, one level per
					// call.
					saveAgendaOutlineSection(savedSubSection, subsection);
				}

				// At the top level, section texts are saved after all subsections; the recursive
				// method saves texts first.
				foreach (Element sectionText in section["SectionTextList"] as ElementList)
				{
					SectionText st = SectionText.FromElement(sectionText);
					st.AgendaSectionID = savedSection.ID;
					ObData.SaveSectionText(st);
				}
			}
		}

		/// <summary>
		/// Expects the caller to have set ParentID and Sequence already; saves the section, then
		/// its texts, then each child with sequences counted from 0 under this section's ID.
		/// </summary>
		private void saveAgendaOutlineSection(AgendaOutlineSectionTemp section, Element sectionElm)
		{
			ObData.SaveAgendaOutlineSection(section);

			foreach (Element sectionText in sectionElm["SectionTextList"] as ElementList)
			{
				SectionText st = SectionText.FromElement(sectionText);
				st.AgendaSectionID = section.ID;
				ObData.SaveSectionText(st);
			}

			int seqCounter = 0;

			foreach (Element subsection in sectionElm.Properties["Sections"] as ElementList)
			{
				AgendaOutlineSectionTemp savedSection = AgendaOutlineSectionTemp.FromElement(subsection);
				savedSection.ParentID = section.ID;
				savedSection.Sequence = seqCounter;
				++seqCounter;
				saveAgendaOutlineSection(savedSection, subsection);
			}
		}

		/// <summary>
		/// Archive the stream to the document type as given
		/// </summary>
		private Document archiveDocument(long documentTypeId, Stream documentStream, long meetingId, string fileExtension, long agendaItemId = 0)
		{
			// Rewinds the stream so page data is built from its first byte, even if the caller has
			// just written or read it.
			documentStream.Seek(0, SeekOrigin.Begin);
			DocumentStorageProperties storageProperties = new DocumentStorageProperties();

			//Get the document and file type
			storageProperties.DocumentProperties.DocumentType = DocumentType.FromID(_session, documentTypeId);
			// The file type comes from the extension map, so an extension that is not a key in the
			// map throws KeyNotFoundException before anything is stored.
			Dictionary<string, ExtensionToFileTypeMimeType> extensionMap = ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(_session.DataSourceName);
			storageProperties.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, extensionMap[fileExtension].FileTypeID);

			//Apply the meeting keywords
			ApplyMeetingFieldMappings(meetingId, storageProperties);

			//Apply the agenda item keywords
			if (agendaItemId > 0)
			{
				ApplyAgendaItemFieldMappings(agendaItemId, storageProperties);
			}

			PageData pdCancellationNotice = PageData.CreatePageDataOnStream(documentStream, fileExtension);
			Document documentCancellationNotice = new StorageProvider(_session).StoreNewDocument(pdCancellationNotice, storageProperties);
			pdCancellationNotice.Dispose();
			return documentCancellationNotice;
		}

		/// <summary>
		/// Takes the file type id directly rather than an extension; a meetingId or agendaItemId of
		/// zero or less skips that source of keywords. Neither keyword step validates required
		/// keywords.
		/// </summary>
		private Document ArchiveDocument(long documentTypeId, Stream documentStream, long meetingId, long fileTypeId, long agendaItemId = 0) 
		{
			documentStream.Seek(0, SeekOrigin.Begin);
			DocumentStorageProperties storageProperties = new DocumentStorageProperties();

			//Get the document and file type
			storageProperties.DocumentProperties.DocumentType = DocumentType.FromID(_session, documentTypeId);
			Dictionary<string, ExtensionToFileTypeMimeType> extensionMap = ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(_session.DataSourceName);
			storageProperties.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, fileTypeId);

			//Apply the meeting keywords
			if (meetingId > 0)
			{
				ApplyMeetingFieldMappings(meetingId, storageProperties);
			}

			//Apply the agenda item keywords
			if (agendaItemId > 0)
			{
				ApplyAgendaItemFieldMappings(agendaItemId, storageProperties);
			}

			// The extension for page data comes from the resolved file type, not from any
			// caller-given text.
			PageData pdCancellationNotice = PageData.CreatePageDataOnStream(documentStream, storageProperties.SystemProperties.FileType.Extension);
			Document documentCancellationNotice = new StorageProvider(_session).StoreNewDocument(pdCancellationNotice, storageProperties);
			pdCancellationNotice.Dispose();
			return documentCancellationNotice;
		}

		/// <summary>
		/// Archives a supporting document for the agenda item.
		/// </summary>
		/// <param name="agendaItem">agendaItem</param>
		/// <param name="documentTypeId">documentTypeId</param>
		/// <param name="documentStream">documentStream</param>
		/// <param name="fileType">fileType</param>
		/// <param name="keywordTypeToValueList">Keyword type value list</param>
		/// <returns>the archived document, or null if archiving failed</returns>
		private Document ArchiveDocumentForItem(AgendaItem agendaItem, long documentTypeId, Stream documentStream, FileTypes fileType, AgendaUnityFormsModule.KeywordTypeToValueList keywordTypeToValueList = null)
		{
			// Stores nothing and returns null when keyword application reports a required keyword
			// type without a value; otherwise returns the stored document.
			Document document = null;
			bool success = false;

			documentStream.Seek(0, SeekOrigin.Begin);
			DocumentStorageProperties storageProperties = new DocumentStorageProperties();

			//Get the document and file type
			storageProperties.DocumentProperties.DocumentType = DocumentType.FromID(_session, documentTypeId);
			storageProperties.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, fileType);
			string diagStr = "Document Type: " + storageProperties.DocumentProperties.DocumentType.Name + "\tFileType: " + storageProperties.SystemProperties.FileType.Extension + "\tItem Id: " + agendaItem.ID.ToString();
			WriteTraceMessage("Started archive of supporting document. \n" + diagStr, LogLevel.Information);
			//Apply the keywords
			var success1 = false;
			// With no keyword list given, keywords come from legacy meeting and item field
			// mappings; otherwise only from the given list. Both paths validate required keywords.
			if (keywordTypeToValueList == null)
			{
				success1 = ApplyLegacyItemKeywordMappings(agendaItem, storageProperties, true);
			}
			else
			{
				success1 = ApplyKeywordMappingsForUnityItemDocument(agendaItem, storageProperties, keywordTypeToValueList, true);
			}
			if (success1)
			{
				WriteTraceMessage("Generating PageData and storing document. \n" + diagStr, LogLevel.Information);
				PageData pageData = PageData.CreatePageDataOnStream(documentStream, storageProperties.SystemProperties.FileType.Extension);
				document = new StorageProvider(_session).StoreNewDocument(pageData, storageProperties);
				pageData.Dispose();
				success = true;
			}
			if (success)
			{
				WriteTraceMessage("Archive of supporting document completed successfully. \n" + diagStr, LogLevel.Information);
				return document;
			}
			WriteTraceMessage("Archive of supporting document failed. \n" + diagStr, LogLevel.Information);
			return null;
		}

		/// <summary>
		/// Archive a revision to the document
		/// </summary>
		private void archiveRevision(Document document, Stream documentStream, long fileTypeId)
		{
			// Setting Document on the properties makes StoreRevision add a revision to that
			// existing document instead of creating a new one.
			documentStream.Seek(0, SeekOrigin.Begin);
			DocumentStorageProperties storageProperties = new DocumentStorageProperties();

			//Get the document and file type
			storageProperties.DocumentProperties.DocumentType = DocumentType.FromID(_session, document.DocumentType.ID);
			storageProperties.DocumentProperties.Document = document;
			Dictionary<string, ExtensionToFileTypeMimeType> extensionMap = ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(_session.DataSourceName);
			storageProperties.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, fileTypeId);

			StorageProvider provider = new StorageProvider(_session);
			// The page data extension is taken from the document's latest revision's default
			// rendition, not from fileTypeId, which only sets the stored file type.
			PageData pageData;
			// The override grants AddPage and UpdateIndexValues while the page data is created
			// and the revision is stored.
			using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { Meldanix.DocumentPrivilege.AddPage, Meldanix.DocumentPrivilege.UpdateIndexValues }))
			{
				pageData = PageData.CreatePageDataOnStream(documentStream, document.DefaultRenditionOfLatestRevision.FileExtension);
				provider.StoreRevision(pageData, storageProperties);
			}
			// Page data is disposed only after the privilege override scope has ended.
			pageData.Dispose();
		}

		/// <summary>
		/// For each keyword type of the document type, adds a keyword built from the matching entry
		/// in the given list; keywords are appended to any already present, and the list is created
		/// if it is null. Returns false only when validation is on and at least one required
		/// keyword type has no value.
		/// </summary>
		private bool ApplyKeywordMappingsForUnityItemDocument(AgendaItem agendaItem, DocumentStorageProperties properties, AgendaUnityFormsModule.KeywordTypeToValueList attachmentKeywordCollection, bool validateRequiredKeywords)
		{
			if (properties.KeywordProperties.Keywords == null)
			{
				properties.KeywordProperties.Keywords = new KeywordList();
			}

			List<KeywordType> unsetRequiredKeywords = new List<KeywordType>();

			string diagStr = "Document Type: " + properties.DocumentProperties.DocumentType.Name + "     Item Id: " + agendaItem.ID.ToString();
			WriteTraceMessage("Started applying item fields to keyword mappings of document properties: \n" + diagStr, LogLevel.Information);
			foreach (KeywordType kt in properties.DocumentProperties.DocumentType.KeywordTypes)
			{
				bool required = kt.RequiredForArchival(properties.DocumentProperties.DocumentType);
				bool hasValue = false;

				if (attachmentKeywordCollection.Contains(kt.ID))
				{
					AgendaUnityFormsModule.KeywordTypeToValue keywordTypeToValue = attachmentKeywordCollection[kt.ID];
					try
					{
						// A null field value makes ToString throw inside the try, so it is logged
						// like any other failure and that keyword type gets no keyword.
						IKeywordValue keyValue = CreateKeywordValue(kt, keywordTypeToValue.FieldValue.Value.ToString());
						Keyword keyword = kt.CreateKeyword(_session, keyValue);
						properties.KeywordProperties.Keywords.Add(keyword);
						WriteTraceMessage(string.Format("Applied {0} to {1} mapping.", keywordTypeToValue.FieldName, kt) + "\nValue: " + keywordTypeToValue.FieldValue.Value.ToString() + " \n" + diagStr, LogLevel.Information);
						// A blank field value still adds a keyword but does not count as a value,
						// so a required keyword type fed only blanks is still reported unset.
						hasValue = hasValue || !keywordTypeToValue.FieldValue.IsBlank;
					}
					catch (Exception exTryApply)
					{
						string TryApplyMessage = string.Format("Unable to apply {0} to {1} mapping.", keywordTypeToValue.FieldName, kt) + string.Format("\nValue: {0} \n{1}", keywordTypeToValue.FieldValue, diagStr);
						WriteErrorMessage(exTryApply);
						WriteErrorMessage(TryApplyMessage);
					}
				}

				if (validateRequiredKeywords && required && !hasValue)
				{
					unsetRequiredKeywords.Add(kt);
					WriteTraceMessage(string.Format("KeywordType: {0} is required but did not have a value assigned", kt), LogLevel.Information);
				}
			}

			// For example, validation on with one required keyword unset gives false; with
			// validation off the result is true whatever was applied.
			bool success = !(validateRequiredKeywords && unsetRequiredKeywords.Count > 0);
			WriteTraceMessage(string.Format("Completed applying item fields to keyword mappings of document properties.  Successful: {0} \n{1}", success, diagStr), LogLevel.Information);
			return success;
		}

		/// <summary>
		/// Gathers mappings from the meeting first and then from the item into one list keyed by
		/// keyword type id, then fills the document's keyword types from it. A keyword type mapped
		/// to several fields gets one keyword per field; a failed field is logged and skipped while
		/// the rest are still tried.
		/// </summary>
		private bool ApplyLegacyItemKeywordMappings(AgendaItem agendaItem, DocumentStorageProperties properties, bool validateRequiredKeywords)
		{
			AgendaFieldToKeywordMappingList agendaFieldToKeywordMappingList = new AgendaFieldToKeywordMappingList();
			GetMeetingFieldKeywordMappings(agendaItem.MeetingID, agendaFieldToKeywordMappingList);
			GetItemKeywordMappings(agendaItem.ID, agendaFieldToKeywordMappingList);

			if (properties.KeywordProperties.Keywords == null)
			{
				properties.KeywordProperties.Keywords = new KeywordList();
			}

			List<KeywordType> unsetRequiredKeywords = new List<KeywordType>();

			string diagStr = "Document Type: " + properties.DocumentProperties.DocumentType.Name + "     Item Id: " + agendaItem.ID.ToString();
			WriteTraceMessage("Started applying item fields to keyword mappings of document properties: \n" + diagStr, LogLevel.Information);
			foreach (KeywordType kt in properties.DocumentProperties.DocumentType.KeywordTypes)
			{
				bool required = kt.RequiredForArchival(properties.DocumentProperties.DocumentType);
				bool hasValue = false;

				if (agendaFieldToKeywordMappingList.Contains(kt.ID))
				{
					foreach (var field in agendaFieldToKeywordMappingList[kt.ID].AgendaFieldList)
					{
						try
						{
							IKeywordValue keyValue = CreateKeywordValue(kt, field.FieldValue);
							Keyword keyword = kt.CreateKeyword(_session, keyValue);
							properties.KeywordProperties.Keywords.Add(keyword);
							WriteTraceMessage(string.Format("Applied {0} to {1} mapping.", field.FieldName, kt) + "\nValue: " + field.FieldValue + " \n" + diagStr, LogLevel.Information);
							// The keyword type counts as set once any of its fields has non-empty
							// text.
							hasValue = hasValue || StringUtils.IsNotNullOrEmpty(field.FieldValue.ToString());
						}
						catch (Exception exTryApply)
						{
							string TryApplyMessage = string.Format("Unable to apply {0} to {1} mapping.", field.FieldName, kt) + "\nValue: " + field.FieldValue + " \n" + diagStr;
							WriteErrorMessage(exTryApply);
							WriteErrorMessage(TryApplyMessage);
						}
					}
				}

				if (validateRequiredKeywords && required && !hasValue)
				{
					unsetRequiredKeywords.Add(kt);
					WriteTraceMessage(string.Format("KeywordType: {0} is required but did not have a value assigned", kt), LogLevel.Information);
				}
			}

			bool success = !(validateRequiredKeywords && unsetRequiredKeywords.Count > 0);
			WriteTraceMessage(string.Format("Completed applying item fields to keyword mappings of document properties.  Successful: {0} \n{1}", success, diagStr), LogLevel.Information);
			return success;
		}

		/// <summary>
		/// Values for alphanumeric keyword types with a positive DataLength are cut to that length
		/// before being set; other types, or a DataLength of 0, take the text unchanged. With
		/// FailureOptions.Throw, a value the keyword rejects raises an exception, which both
		/// callers catch and log.
		/// </summary>
		private IKeywordValue CreateKeywordValue(KeywordType keywordType, string fieldValue)
		{
			IKeywordValue result = KeywordValueUtility.CreateKeywordValue(_session, keywordType);

			if (KeywordValueUtility.IsAlphaNumeric(keywordType.DataType) && keywordType.DataLength > 0 && fieldValue.Length > keywordType.DataLength)
			{
				WriteTraceMessage(string.Format("{0} is an invalid length for keyword {1} ({2}) and will be truncated to fit the keyword length.", fieldValue, keywordType.Name, keywordType.ID), LogLevel.Information);
				// For example, DataLength 10 and "Budget Amendment 2" (18 characters) store
				// "Budget Ame".
				string fieldValueSubstring = fieldValue.Substring(0, (int)keywordType.DataLength);
				result.TrySetLocalizedValue(fieldValueSubstring, FailureOptions.Throw);
			}
			else
			{
				result.TrySetLocalizedValue(fieldValue, FailureOptions.Throw);
			}

			return result;
		}

		private void GetMeetingFieldKeywordMappings(long meetingId, AgendaFieldToKeywordMappingList keywordMappings)
		{
			// A meeting id of 0 adds nothing; otherwise the meeting is loaded and one mapping is
			// added per meeting-field-to-keyword entry of its meeting type.
			if (meetingId != 0)
			{
				Meldanix.Applications.AgendaMinutes.Common.Model.Meeting meeting = new Meldanix.Applications.AgendaMinutes.Common.Model.Meeting(GetEntityItem("ammeeting", meetingId, "*"));

				MeetingFieldToKeywordTypeList meetingFieldMappings = MeetingType.GetMeetingFieldToKeywordType(_session, meeting.MeetingTypeId);
				foreach (MeetingFieldToKeywordType mf in meetingFieldMappings)
				{
					// The field name is the ToString text of the meeting field; a null mapping
					// list means nothing is recorded, though the meeting is still loaded.
					keywordMappings?.AddKeywordMapping(mf.KeywordTypeID, mf.MeetingField.ToString(), meeting.GetMeetingFieldValue(mf.MeetingField));
				}
			}
		}

		private void GetItemKeywordMappings(long agendaItemId, AgendaFieldToKeywordMappingList keywordMappings)
		{
			Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem agendaItem = new Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem(GetEntityItem("amagendaitem", agendaItemId));
			GetItemFieldKeywordMappings(agendaItem, keywordMappings);

			// Title mappings are added for every item, but text-type mappings only for items not
			// backed by a Unity form.
			if (!agendaItem.IsBackedByUnityForm)
			{
				GetAgendaTextTypeKeywordMappings(agendaItem, keywordMappings);
			}
		}

		private void GetItemFieldKeywordMappings(Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem agendaItem, AgendaFieldToKeywordMappingList keywordMappings)
		{
			AgendaItemTypeKeywordMapList agendaItemKeywordTypes = AgendaItemType.GetAgendaItemTypeKeywordMaps(_session, agendaItem.AgendaItemTypeNum);

			foreach (AgendaItemTypeKeywordMap iTypeMap in agendaItemKeywordTypes)
			{
				// Every keyword type mapped to the item's type receives the item title under the
				// fixed field name "Agenda Item Title".
				keywordMappings?.AddKeywordMapping(iTypeMap.KeywordTypeId, "Agenda Item Title", agendaItem.Title);
			}
		}

		private void GetAgendaTextTypeKeywordMappings(Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem agendaItem, AgendaFieldToKeywordMappingList keywordMappings)
		{
			AgendaItemTextTypeKeywordMappingList agendaItemTextKeywordTypes = AgendaItemType.GetAgendaItemTextTypeMappings(_session, agendaItem.AgendaItemTypeNum);

			// Loads all agenda text rows of the item once, then for each text-type mapping takes
			// the first row of that text type; a mapping with no matching row adds nothing.
			Query q = CreateQuery("AM - Agenda Text", "amagendatext");
			q.AddConstraint("agendaitemnum", agendaItem.Id);
			AgendaItemFieldCollection agendaText = new AgendaItemFieldCollection(q.Execute().ToElementList());

			foreach (AgendaItemTextTypeKeywordMapping fieldMapping in agendaItemTextKeywordTypes)
			{
				Meldanix.Applications.AgendaMinutes.Common.Model.AgendaText itemText = agendaText.Find(delegate (Meldanix.Applications.AgendaMinutes.Common.Model.AgendaText p)
				{
					if (p.TextTypeId == fieldMapping.TextTypeId)
						return true;
					return false;
				});

				if (itemText != null)
				{
					// The text row's description is used as the field name in trace and error
					// messages.
					keywordMappings?.AddKeywordMapping(fieldMapping.KeywordTypeId, itemText.Description, itemText.Value);
				}
			}
		}

		/// <summary>
		/// Loads the agenda item model by id and hands off to the overload that takes the model;
		/// validation defaults to off, and both archive methods above ignore the returned flag.
		/// </summary>
		private bool ApplyAgendaItemFieldMappings(long agendaItemId, DocumentStorageProperties properties, bool validateRequiredKeywords = false)
		{
			Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem agendaItem = new Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem(GetEntityItem("amagendaitem", agendaItemId));
			return ApplyAgendaItemFieldMappings(agendaItem, properties, validateRequiredKeywords);
		}
	}
}
