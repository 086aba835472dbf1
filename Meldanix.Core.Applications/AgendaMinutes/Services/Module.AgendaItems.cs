/*
 * Fills keyword values on document storage properties from agenda item and meeting data, builds
 * file names with troublesome characters replaced, and assembles an agenda item's supporting
 * documents with text overlays into a PDF packet fragment. The two mapping paths append keywords
 * to properties.KeywordProperties.Keywords, creating the list when absent. Each mapping is driven
 * by link rows read through queries. Meeting mappings hand each field to SetMeetingFieldValue for
 * conversion. The overlay helpers collect section text, item text and form field values, which are
 * fed into one TextOverlayUtility when a packet fragment is built. Everything runs against the
 * shared _session and ObData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Core;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Healthcare;
using Meldanix.Entity;
using Meldanix.Logging;
using ElementList = Meldanix.Types.ElementList;
using Meldanix.Common.Core.Keywords;
using Microsoft.Extensions.Logging;
using Meldanix.PDF;
using TextOccurrence = Meldanix.PDF.TextOverlay.TextOccurrence;
using System.IO;
using Meldanix.Rendering.Convertors;
using FenteLor;
using Meldanix.Services.Common;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public partial class Module
    {
        #region Agenda Items
        /// <summary>
        /// Applies AgendaItem fields to Keyword mappings from the LinkAgendaItemToKeywordType data.
        /// </summary>
        /// <param name="agendaItem">The AgendaItem to use for the value.</param>
        /// <param name="properties">The DocumentStorageProperties to apply the AgendaItem Fields to.</param>
        /// <param name="validateRequiredKeywords">Indicates the whether or not to check required keywords for missing values.</param>
        /// <returns>True if the AgendaItem to Keyword mapping is successful, false otherwise.</returns>
        private bool ApplyAgendaItemFieldMappings(Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem agendaItem, DocumentStorageProperties properties, bool validateRequiredKeywords = false)
        {
            // The list is written back so keywords added below reach the caller even when the
            // properties started with no list.
            var keywords = properties.KeywordProperties.Keywords ?? new KeywordList();
            properties.KeywordProperties.Keywords = keywords;

            // The three lookups run once before the keyword loop: title links by item type, field
            // links by item type, and the item's own field values.
            var query = CreateUnNamedQuery("amaitypekeymap");
            query.AddConstraint("agendaitemtypenum", agendaItem.AgendaItemTypeNum);
            var agendaItemTypeToKeyWordLinks = new LinkAgendaItemTypeToKeywordTypeCollection(query.Execute().ToElementList());

            var fieldLinkQuery = CreateQuery("AM - AgendaItemType By AgendaFields", "AM - AgendaItemType By AgendaFields");
            fieldLinkQuery.AddConstraint("agendaitemtypenum", agendaItem.AgendaItemTypeNum);
            var agendaItemTypeToFields = new LinkAgendaItemTypeToFieldsCollection(fieldLinkQuery.Execute().ToElementList());

            var agendaItemQuery = CreateQuery("AM - Agenda Text", "amagendatext");
            agendaItemQuery.AddConstraint("agendaitemnum", agendaItem.Id);
            var agendaItemFields = new AgendaItemFieldCollection(agendaItemQuery.Execute().ToElementList());

            var requiredKeywords = new List<KeywordType>();

            var debugMessage = "Document Type: " + properties.DocumentProperties.DocumentType.Name +
                     "\tItem Id: " + agendaItem.Id;

            WriteTraceMessage("Started applying item fields to keyword mappings of document properties: \n" + debugMessage, LogLevel.Information, nameof(ApplyAgendaItemFieldMappings));

            // Every keyword type of the document type is visited, even one with no mapping, so
            // that required types without a value can be recorded below.
            foreach (KeywordType keywordType in properties.DocumentProperties.DocumentType.KeywordTypes)
            {
                // Read up front so the required check at the end of this iteration does not depend
                // on what the mapping steps did.
                var currentRequired = keywordType.RequiredForArchival(properties.DocumentProperties.DocumentType);
                var mappingFound = false;

                var relatedItemToLinks = agendaItemTypeToKeyWordLinks.
                    Cast<LinkAgendaItemTypeToKeywordType>().Where(link => link.KeywordTypeId == keywordType.ID);

                // One title keyword is created and added for each matching link. Count()
                // re-evaluates the deferred Where on every loop check.
                for (var i = 0; i < relatedItemToLinks.Count(); i++)
                {
                    var keyword = keywordType.CreateKeyword(_session);
                    try
                    {
                        keyword.SetValue(agendaItem.Title);
                        // Add comes after SetValue, so a keyword whose value is rejected is never
                        // added.
                        keywords.Add(keyword);
                        WriteTraceMessage($"Applied Agenda Item Title to {keywordType} mapping." + "\nValue: " +
                                          agendaItem.Title + " \n" + debugMessage, LogLevel.Information, nameof(ApplyAgendaItemFieldMappings));
                        // Equivalent to Title non-empty OR mappingFound, so once true it stays
                        // true. Example: an empty title leaves it false, and a later field value
                        // "Budget" sets it true.
                        mappingFound = !mappingFound && agendaItem.Title.IsNotNullOrEmpty() || mappingFound;
                    }
                    catch (Exception)
                    {
                        var errorMessage = $"Unable to apply Agenda Item Title to {keywordType} mapping." + "\nValue: " +
                                           agendaItem.Title + " \n" + debugMessage;
                        WriteErrorMessage(errorMessage, nameof(ApplyAgendaItemFieldMappings));
                    }
                }


                foreach (LinkAgendaItemTypeToFields flink in agendaItemTypeToFields)
                {
                    // Runs one query for each pair of field link and keyword type, so the query
                    // count grows with both numbers.
                    var query2 = CreateQuery("AM - Field X Keyword Types","amtexttypexkeymap");

                    query2.AddConstraint("aitypextxttypenum", flink.Id);
                    query2.AddConstraint("keytypenum",
                        keywordType.ID);

                    ElementList elementList = query2.Execute().ToElementList();
                    var links = new LinkAgendaItemTextTypeToKeywordTypeCollection(elementList);

                    foreach(LinkAgendaItemTextTypeToKeywordType match in links)
                    {
                        // Rows whose keyword type differs from the one being processed are
                        // skipped, even though the query already constrains keytypenum.
                        if (match.KeywordTypeId != keywordType.ID) continue;

                        // Find returns the first field whose text type matches the link's FieldId.
                        // When the item has no such field, nothing is added for this match.
                        var field = agendaItemFields.Find(p => p.TextTypeId == flink.FieldId);

                        if (field != null)
                        {
                            var keyword = keywordType.CreateKeyword(_session);
                            try
                            {
                                keyword.SetValue(field.Value);
                                keywords.Add(keyword);
                                WriteTraceMessage($"Applied {field.Description} field to {keywordType} mapping." + "\nValue: " +
                                          field.Value + " \n" + debugMessage, LogLevel.Information, nameof(ApplyAgendaItemFieldMappings));

                                // Same sticky logic as the title case: an empty field value does
                                // not count as a mapping, but it does not clear an earlier one.
                                mappingFound = !mappingFound && field.Value.IsNotNullOrEmpty() || mappingFound;
                            }
                            catch (Exception)
                            {
                                var errorMessage = $"Unable to use {field.Description} Field to {keywordType} mapping."
                                                   + "\nValue: " + field.Value + " \n" + debugMessage;
                                WriteErrorMessage(errorMessage, nameof(ApplyAgendaItemFieldMappings));
                            }
                        }
                    }

                }


                // A required type is recorded only when validation was requested and neither the
                // title nor any field gave it a non-empty value.
                if (validateRequiredKeywords && currentRequired && !mappingFound)
                {
                    requiredKeywords.Add(keywordType);
                    WriteTraceMessage($"KeywordType: {keywordType} is required but did not have a value assigned", LogLevel.Information, nameof(ApplyAgendaItemFieldMappings));
                }
            }

            // Returns true whenever validation is off. With validation on, it returns false if
            // even one required keyword type was left unfilled.
            var successful = !(validateRequiredKeywords && requiredKeywords.Count > 0);
            WriteTraceMessage($"Completed applying item fields to keyword mappings of document properties.  Successful: {successful} \n{debugMessage}", LogLevel.Information, nameof(ApplyAgendaItemFieldMappings));

            return successful;
        }

        /// <summary>
        /// Applies Meeting Field mappings.
        /// </summary>
        /// <param name="meetingId">The ID of the Meeting.</param>
        /// <param name="properties">The DocumentStorageProperties to use.</param>
        private void ApplyMeetingFieldMappings(long meetingId, DocumentStorageProperties properties)
        {
            // Selects all meeting columns and also the meeting type name through the meeting type
            // reference, which the Type mapping reads as MeetingTypeName.
            var meetingTypeName = "*,ammeetingtypenum.ammeetingtypename";
            var meeting = new Meldanix.Applications.AgendaMinutes.Common.Model.Meeting(GetEntityItem("ammeeting", meetingId, meetingTypeName));
            ApplyMeetingFieldMappings(meeting, properties);
        }

        /// <summary>
        /// Applies Meeting Field mappings.
        /// </summary>
        /// <param name="meeting">The Meeting for the keywords.</param>
        /// <param name="properties">The DocumentStorageProperties to use.</param>
        private void ApplyMeetingFieldMappings(Meldanix.Applications.AgendaMinutes.Common.Model.Meeting meeting, DocumentStorageProperties properties)
        {
            // Written back for the same reason as in the agenda item mapping, so appended keywords
            // reach the caller.
            var keywords = properties.KeywordProperties.Keywords ?? new KeywordList();
            properties.KeywordProperties.Keywords = keywords;

            var query = CreateUnNamedQuery("amkeywordmap");
            query.AddConstraint("ammeetingtypenum", meeting.MeetingTypeId);
            // Links are loaded by meeting type. A keyword type can have several links, and each
            // one adds its own keyword.
            var meetingFieldToKeyWordLinks =
                new LinkMeetingFieldToKeywordTypeCollection(query.Execute().ToElementList(), false);


            foreach (KeywordType keywordType in properties.DocumentProperties.DocumentType.KeywordTypes)
            {
                foreach (LinkMeetingFieldToKeywordType flink in
                    meetingFieldToKeyWordLinks.Cast<LinkMeetingFieldToKeywordType>().Where(link => link.KeyTypeNum == keywordType.ID))
                {
                    var keyword = keywordType.CreateKeyword(_session);
                    object value = null;

                    try
                    {
                        // value is filled before SetValue is called, so a failure still reports
                        // the attempted value in the error message below.
                        SetMeetingFieldValue(flink.MeetingField, meeting, keyword, out value);
                        keywords.Add(keyword);

                    }
                    catch (Exception)
                    {
                        var errorMessage = "Unable to use Meeting Field to Keyword mapping." +
                               $"\nMeeting Field: {flink.MeetingField}." +
                               $"\nKeyword Type : {keywordType}.\nValue: {value}";

                        WriteErrorMessage(errorMessage, nameof(ApplyMeetingFieldMappings));
                    }
                }
            }
        }

        /// <summary>
        /// Sets the value for the Meeting Field on out the keyword passed in.
        /// </summary>
        /// <param name="meetingField">The MeetingField to use.</param>
        /// <param name="meeting">The Meeting.</param>
        /// <param name="keyword">The keyword to set the value out.</param>
        /// <param name="value">The value of the MeetingField</param>
        private void SetMeetingFieldValue(MeetingField meetingField, Meldanix.Applications.AgendaMinutes.Common.Model.Meeting meeting, Keyword keyword, out object value)
        {
            // Converts one meeting field into a keyword value. value returns what was set, for the
            // caller's error messages.
            switch (meetingField)
            {
                case MeetingField.Date:
                case MeetingField.DateTimeLong:
                    // An alphanumeric keyword gets formatted text. Other data types get the raw
                    // meeting Time.
                    if (KeywordValueUtility.IsAlphaNumeric(keyword.DataType))
                    {
                        //we'll need this for writing keywords to the DB
                        var val = (meetingField == MeetingField.Date)
                            ? meeting.ShortDateTimeString
                            : meeting.Time.ToString(_session.DateTimeFormat);
                        value = val;
                        keyword.SetValue(val);
                    }
                    else
                    {
                        value = meeting.Time;
                        keyword.SetValue(meeting.Time);
                    }
                    break;
                // Text longer than the keyword type's DataLength is cut to fit. Example: with
                // DataLength 10, "Council Chambers" (16 characters) becomes "Council Ch".
                case MeetingField.Location:
                    if (meeting.Location.ToString().Length > 0 &&
                        meeting.Location.ToString().Length > keyword.KeywordType.DataLength)
                    {
                        value = meeting.Location.ToString().Substring(0, (int)keyword.KeywordType.DataLength);
                    }
                    else
                    {
                        // Text that already fits is kept as the Location object. The string
                        // conversion happens at SetValue.
                        value = meeting.Location;
                    }

                    keyword.SetValue(value.ToString());
                    break;
                case MeetingField.Name:
                    value = meeting.Name;
                    keyword.SetValue(meeting.Name);
                    break;
                // Truncated the same way as Location, against the keyword type's DataLength.
                case MeetingField.Organizer:
                    if (meeting.Organizer.ToString().Length > 0 &&
                        meeting.Organizer.ToString().Length > keyword.KeywordType.DataLength)
                    {
                        value = meeting.Organizer.ToString().Substring(0, (int)keyword.KeywordType.DataLength);
                    }
                    else
                    {
                        value = meeting.Organizer;
                    }

                    keyword.SetValue(value.ToString());
                    break;
                case MeetingField.Time:
                    // Uses the session's time format, unlike Date and DateTimeLong, which use the
                    // short date string or the session date/time format.
                    value = meeting.Time.ToString(_session.TimeFormat);
                    keyword.SetValue(meeting.Time.ToString(_session.TimeFormat));
                    break;
                case MeetingField.Type:
                    value = meeting.MeetingTypeName;
                    keyword.SetValue(meeting.MeetingTypeName);
                    break;
                case MeetingField.None:
                    value = string.Empty;
                    keyword.SetValue(string.Empty);
                    break;
                // A field with no case leaves value null and throws, which
                // ApplyMeetingFieldMappings catches and logs.
                default:
                    value = null;
                    throw new InvalidOperationException("Unknow Meeting Field");
            }
        }


        /// <summary>
        /// Gets the PacketId for an agenda item to be added to a meeting packet.
        /// </summary>
        /// <param name="agendaItemId">The agenda item id.</param>
        /// <returns>The long value of the packetId or 0 if not found</returns>
        private long getPacketIdForAgendaItem(long agendaItemId)
        {
            // Looks up the item's attachment row whose aidoctypeenum is 1 and expects at most one
            // result.
            var query = CreateUnNamedQuery("amagendaitemxid");
            query.AddConstraint("agendaitemnum", agendaItemId);
            query.AddConstraint("aidoctypeenum", 1L);
            var result = query.ExecuteForSingleResult();
            if (result == null)
            {
                // 0 means no such attachment exists for this item.
                return 0;
            }
            // The attachment element sits under the "item" key of the single result.
            var attachment = new AgendaItemAttachment(result.ToElement()["item"] as Meldanix.Types.Element);

            return attachment.DocumentId;
        }

        private char[] GetUriReservedCharacters()
        {
            // This set includes ';', '[', ']' and '\'', which the first pass of ComposeFileName
            // can introduce, so those become spaces in the second pass.
            return @"$&':<>{}[]#%@/;=?\^|~".ToCharArray();
        }
        private string ComposeFileName(string documentName)
        {
            // This is a list of the "reserved" characters in URIs.  If they are in a file or folder name,
            // file or folder browse mode will not apply properties from the parent folders.
            // https://en.wikipedia.org/wiki/Percent-encoding#Percent-encoding_reserved_characters

            char[] invalids1 = { '\\', '/', ':', '*', '?', '\"', '<', '>', '|' };
            // Paired by index with invalids1: '\\' becomes '-', ':' becomes ';', '"' becomes '\'',
            // '<' becomes '[', and so on.
            char[] replacements1 = { '-', '-', ';', '+', '!', '\'', '[', ']', '!' };

            char[] charArray = documentName.ToCharArray();

            // Each replacement rebuilds the whole string, one pass per pair.
            for (int i = 0; i < invalids1.Length; i++)
            {
                charArray = System.String.Concat(charArray).Replace(invalids1[i], replacements1[i]).ToCharArray();
            }

            //get forbidden characters
            char[] invalids2 = System.IO.Path.GetInvalidFileNameChars();
            // The invalid file name and path character sets come from the running platform, so the
            // result can differ between operating systems.
            char[] invalids3 = System.IO.Path.GetInvalidPathChars();
            char[] invalids4 = GetUriReservedCharacters();

            // Each forbidden character becomes a space, so the output length always equals the
            // input length. Example: "Q1/Q2: Budget?" becomes "Q1-Q2; Budget!" after the first
            // pass, then "Q1-Q2  Budget!" because ';' is URI-reserved.
            for (int i = 0; i < charArray.Length; i++)
            {
                //if the character is forbidden, replace it with a space
                if (invalids2.Contains(charArray[i]) || invalids3.Contains(charArray[i]) || invalids4.Contains(charArray[i]))
                {
                    charArray[i] = ' ';
                }
            }
            return new string(charArray);
        }

        /// <summary>
        /// Only tags matching the section field pattern are resolved. The field ID is parsed from
        /// each tag and its text is read for this section.
        /// </summary>
        private SectionTextList GetSectionTextsForOverlays(long sectionId, TextOverlayItemCollection textOverlays)
        {
            var sectionTexts = new SectionTextList();
            foreach (var tag in textOverlays.GetTagsThatMatch(TextOverlayTagUtillity.SectionFieldTagRegString))
            {
                var sectionTextId = TextOverlayTagUtillity.GetSectionFieldIdFromTag(tag);
                var sectionText = ObData.GetSectionText(sectionId, sectionTextId);
                // Tags whose text is not found are skipped, so the list can be shorter than the
                // number of matching tags.
                if (sectionText != null)
                {
                    sectionTexts.Add(sectionText);
                }
            }
            return sectionTexts;
        }

        /// <summary>
        /// Same pattern as the section lookup, using item field tags and agenda text for this item.
        /// </summary>
        private AgendaTextList GetItemTextsForOverlays(long itemId, TextOverlayItemCollection textOverlays)
        {
            var itemTexts = new AgendaTextList();
            foreach (var tag in textOverlays.GetTagsThatMatch(TextOverlayTagUtillity.ItemFieldTagRegString))
            {
                var itemTextId = TextOverlayTagUtillity.GetItemFieldIdFromTag(tag);
                var itemText = ObData.GetAgendaText(itemId, itemTextId);
                if (itemText != null)
                {
                    itemTexts.Add(itemText);
                }
            }
            return itemTexts;
        }

        /// <summary>
        /// The result is keyed by form field ID. It stays empty when the item is not backed by a
        /// form or when no overlay uses a form field tag.
        /// </summary>
        private Dictionary<string, string> GetUnityFormFieldValuesForOverlays(Data.AgendaItem agendaItem, TextOverlayItemCollection textOverlays)
        {
            var unityFormFieldValues = new Dictionary<string, string>();
            if (agendaItem.IsBackedByUnityForm)
            {
                var tagMatches = textOverlays.GetTagsThatMatch(TextOverlayTagUtillity.UnityFormFieldRegString);
                if (tagMatches.Count > 0)
                {
                    var ids = new List<string>();
                    foreach (var tag in tagMatches)
                    {
                        ids.Add(TextOverlayTagUtillity.GetUnityFormFieldIdFromTag(tag));
                    }
                    // The form instance is loaded only once at least one form field tag is
                    // present, which avoids the lookup otherwise.
                    var formInstance = AgendaUnityFormsModule.GetFormInstanceForAgendaItem(agendaItem);
                    foreach (var field in formInstance.Form.Fields)
                    {
                        // Only fields named by a tag are evaluated. Dictionary.Add would throw if
                        // the form listed the same field ID twice.
                        if (ids.Contains(field.ID))
                        {
                            unityFormFieldValues.Add(field.ID,
                                Meldanix.Common.Core.AgendaMinutes.UnityForms.AgendaFormsUtility.GetFormFieldValue(field,
                                    formInstance));
                        }
                    }
                }
            }
            return unityFormFieldValues;
        }

        /// <summary>
        /// Builds one fragment holding the item's supporting documents. It returns true when the
        /// packet reports a positive result for adding that fragment.
        /// </summary>
        private bool AddSupportingDocumentsToAgendaItemPacket(Data.AgendaItem agendaItem, Data.AgendaSection agendaSection, Data.Meeting meeting, Data.SupportingDocumentList supportingDocuments, Meldanix.PDF.Packet packet, TextOverlayItemCollection textOverlays, List<string> pdfExceptions)
        {
            var packetFragment = new PacketFragment();
            PacketItem docPacketItem = null;

            // The overlay text source is built once, with the looked-up section, item and form
            // values, and is reused for every document.
            var textOverlayUtility = new DocumentGeneration.TextOverlayUtility(meeting, agendaSection, agendaItem)
            {
                SectionTextFields = GetSectionTextsForOverlays(agendaSection.ID, textOverlays),
                ItemTextFields = GetItemTextsForOverlays(agendaItem.ID, textOverlays),
                UnityFormFields = GetUnityFormFieldValuesForOverlays(agendaItem, textOverlays)
            };
            foreach (var supportingDocument in supportingDocuments)
            {
                // Reset on each pass so that a document which produces nothing does not re-add the
                // previous document's item.
                docPacketItem = null;
                if (Meldanix.Common.FlagUtility.IsFlagSet(supportingDocument.Flags, SupportingDocumentFlags.IsPageBreakOnly))
                {
                    // A page-break-only entry becomes a blank page only when overlays of type 3
                    // exist. Otherwise it adds nothing to the fragment.
                    if (textOverlays.ContainsOverlayOfType(3L))
                    {
                        docPacketItem = new BlankPagePacketItem();
                        var overlays = textOverlays.GetOverLaysOfType(new long[] { 3L });
                        foreach (var overlay in overlays)
                        {
                            docPacketItem.AddOverlay(textOverlayUtility.GenerateOverlayText(overlay,
                                    TextOccurrence.FirstPageOnly));
                        }
                    }
                }
                else
                {
                    var documentId = supportingDocument.DocumentId;

                    // documentId is passed by ref and may be changed by the availability check.
                    // Documents that fail the check are left out.
                    if (IsDocumentAvailableForPacket(ref documentId, pdfExceptions))
                    {
                        var document = Document.FromID(_session, documentId);
                        var fileProvider = new DocumentDataProvider(_session);
                        // Starts as an empty stream, so if fetching the PDF rendition throws
                        // below, the packet item is built from an empty stream.
                        Stream pdfStream = new MemoryStream();

                        // The privilege override lasts only for the using block, which covers
                        // reading and converting the content.
                        using (var _ = _session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                        {
                            DocumentPrivilege.Selfbrowse, DocumentPrivilege.BrowseSensitiveData
                        }))
                        {
                            // Excel, Word and PowerPoint renditions are fetched as the default
                            // rendition and converted to PDF. Any other type is requested directly
                            // as PDF content.
                            if (document.DefaultRenditionOfLatestRevision.FileType.FileTypeID == Meldanix.FileTypes.Excel
                                ||
                                document.DefaultRenditionOfLatestRevision.FileType.FileTypeID == Meldanix.FileTypes.Word
                                ||
                                document.DefaultRenditionOfLatestRevision.FileType.FileTypeID == Meldanix.FileTypes.PowerPoint)
                            {
                                var pageData = fileProvider.GetDocument(document.DefaultRenditionOfLatestRevision,
                                    ContentType.DefaultRendition);

                                pdfStream = ConverterFactory.GetConverter(document.DefaultRenditionOfLatestRevision.DisplayType,
                                        document.DefaultRenditionOfLatestRevision.FileType.FileTypeID)
                                    .ConvertTo(pageData.Stream, TargetFileType.Pdf, new ConversionProperties());
                            }
                            else
                            {
                                try
                                {
                                    pdfStream = fileProvider.GetDocument(document.DefaultRenditionOfLatestRevision, ContentType.PDF).Stream;
                                }
                                catch (Exception e)
                                {
                                    WriteTraceMessage($"Exception adding supporting document to agenda item packet.  Document name: {document.Name}.  Exception:{e.ToString()}",
                                     LogLevel.Information, nameof(AddSupportingDocumentsToAgendaItemPacket));
                                }
                            }
                        }

                        // The exception handler gets the section, item, document and the shared
                        // pdfExceptions list, so PDF errors for this item can be reported with
                        // that context.
                        docPacketItem = new PDFStreamPacketItem(pdfStream, true)
                        {
                            PdfEexceptionHandler =
                                PdfExceptionHandlerInfo.GetPdfExceptionHandler(_session, agendaSection, agendaItem,
                                    supportingDocument, pdfExceptions)
                        };
                    }
                }
                if (docPacketItem != null)
                {
                    // Overlays of types 4 and 8 are attached to this document's packet item and
                    // printed on its first page only.
                    var leftOverlays = textOverlays.GetOverLaysOfType(new long[] { 4L });
                    foreach (var overlay in leftOverlays)
                    {
                        docPacketItem.AddOverlay(textOverlayUtility.GenerateOverlayText(overlay, TextOccurrence.FirstPageOnly));
                    }
                    var rightOverlays = textOverlays.GetOverLaysOfType(new long[] { 8L });
                    foreach (var overlay in rightOverlays)
                    {
                        docPacketItem.AddOverlay(textOverlayUtility.GenerateOverlayText(overlay, TextOccurrence.FirstPageOnly));
                    }
                    // Overlays of types 6 and 7 go on the fragment as a whole, one set covering
                    // all pages and the other all but the first page. They are added again for
                    // each document that produces an item.
                    var attFooterOverlays = textOverlays.GetOverLaysOfType(new long[] { 6L });
                    foreach (var overlay in attFooterOverlays)
                    {
                        packetFragment.AddOverlay(textOverlayUtility.GenerateOverlayText(overlay, TextOccurrence.AllPages));
                    }
                    var attHeaderOverlays = textOverlays.GetOverLaysOfType(new long[] { 7L });
                    foreach (var overlay in attHeaderOverlays)
                    {
                        packetFragment.AddOverlay(textOverlayUtility.GenerateOverlayText(overlay, TextOccurrence.AllButFirstPage));
                    }
                    packetFragment.Add(docPacketItem);
                }
            }
            // The fragment is handed over even when it holds no items. The method returns whether
            // AddPacketFragment reported a value above zero.
            return packet.AddPacketFragment(packetFragment) > 0;
        }
        #endregion Agenda Items
    }
}
