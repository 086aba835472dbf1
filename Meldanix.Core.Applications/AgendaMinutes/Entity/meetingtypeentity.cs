/*
 * Keeps a meeting type record together with its link rows to agenda item types, document
 * generation templates, packet templates, field-to-keyword maps, compile options, publish maps and
 * a media type. LoadAdditionalItems reads those links and turns each into lists on the entity for
 * the edit form, most as an available list paired with a selected list. Save first runs the base
 * save and then writes the edited lists back. Some links get only the difference between stored
 * and chosen rows; keyword maps, compile options and the media type are deleted and written again.
 * Delete clears the same link tables. Validate adds duplicate checks on compile options and
 * publish maps to the base result.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    public class MeetingTypeEntity : AmEntityItem<MeetingType>
    {
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // Each length limit is written twice, once as the number argument and once as the
                // text put into the message, so both must change together. Name is the only length
                // rule passed true, and the two id fields passed true carry required-field
                // messages.
                yield return new DataValidator("Name", 100, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "100"));
                yield return new DataValidator("DisplayName", 100, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "100"));
                yield return new DataValidator("MeetingBodyNum", true, Strings.GetString("STR_AM_MEETING_BODY_REQUIRED"));
                yield return new DataValidator("AgendaOutlineNum", true, Strings.GetString("STR_AM_AGENDA_OUTLINE_TEMPLATE_REQUIRED"));
                yield return new DataValidator("DefaultMeetingName", 100, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "100"));
                yield return new DataValidator("DefaultMeetingLoc", 255, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "255"));
                yield return new DataValidator("DefaultMeetingOrgan", 100, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH"), "100"));
            }
        }


        public override void LoadAdditionalItems(Element properties)
        {

            // A new entity uses an empty link collection and never queries, so every agenda item
            // type lands in the available list and none in the selected list.
            IEnumerable<long> selected = (IsNew ?
                new LinkMeetingTypeToAgendaItemTypeCollection() :
                new LinkMeetingTypeToAgendaItemTypeCollection(GetAgendLinks()))
                .Select(link => link.AgendaItemTypeId);

            // The same id set splits the full list in two: contains: false keeps the models whose
            // id is not in the set, and contains: true keeps those whose id is in it.
            IEnumerable<AgendaItemType> available = GetAssociatedModels(selected, AllAgendaItemTypes, contains: false);
            IEnumerable<AgendaItemType> associated = GetAssociatedModels(selected, AllAgendaItemTypes, contains: true);

            SetValue("AvailableAgendaItems", new AgendaItemTypeCollection(available).BackingElementList);
            SetValue("SelectedAgendaItems", new AgendaItemTypeCollection(associated).BackingElementList);

            // Document templates follow the same pattern as agenda item types: the stored link ids
            // split the full template list into available and selected.
            IEnumerable<long> selectedDT = (IsNew ?
                new LinkMeetingTypeToDocGenTemplateCollection() :
                new LinkMeetingTypeToDocGenTemplateCollection(this.GetDocGenLinks()))
                .Select(link => link.DocumentGenTemplateId);

            IEnumerable<AgendaDocumentTemplate> availableDT = GetAssociatedModels(selectedDT, AllAgendaDocumentTemplates, contains: false);
            IEnumerable<AgendaDocumentTemplate> associatedDT = GetAssociatedModels(selectedDT, AllAgendaDocumentTemplates, contains: true);
            // Both halves get a localized type name in an extra "docgentypestring" field on the
            // backing element. A template with DocGenType 3, for example, gets the minutes string.
            availableDT.ToList().ForEach(x => x.BackingElement["docgentypestring"] = getDocGenTypeString(x.DocGenType));
            associatedDT.ToList().ForEach(x => x.BackingElement["docgentypestring"] = getDocGenTypeString(x.DocGenType));

            SetValue("AvailableDocumentTemplates", new AgendaDocumentTemplateItemCollection(availableDT).BackingElementList);
            SetValue("SelectedDocumentTemplates", new AgendaDocumentTemplateItemCollection(associatedDT).BackingElementList);

            // Packet templates are split by their stored TemplateId in the same way.
            IEnumerable<long> selectedPT = (IsNew ?
                new LinkMeetingTypeToPacketTemplateCollection() :
                new LinkMeetingTypeToPacketTemplateCollection(this.GetPacketTemplateLinks()))
                .Select(link => link.TemplateId);

            IEnumerable<PacketTemplate> availablePT = GetAssociatedModels(selectedPT, AllPacketTemplates, contains: false);
            IEnumerable<PacketTemplate> associatedPT = GetAssociatedModels(selectedPT, AllPacketTemplates, contains: true);

            SetValue("AvailablePacketTemplates", new PacketTemplateItemCollection(availablePT).BackingElementList);
            SetValue("SelectedPacketTemplates", new PacketTemplateItemCollection(associatedPT).BackingElementList);

            // Unlike the other link reads, this query runs even for a new entity, using whatever
            // ID it holds.
            Query unnamedQuery = CreateUnnamedQuery("amkeywordmap");
            unnamedQuery.AddConstraint("ammeetingtypenum", ID);
            var majorSubjects = new LinkMeetingFieldToKeywordTypeCollection(unnamedQuery.Execute().ToElementList());

            // Makes sure every MeetingField value has at least one mapping row, so the form can
            // show a row for each field even when nothing is stored.
            foreach (MeetingField field in Enum.GetValues(typeof(MeetingField)))
            {
                // A separate local is captured so the Where lambda sees this iteration's value.
                Meldanix.Applications.AgendaMinutes.Common.MeetingField localField = field;
                var fieldLinks = majorSubjects.Where(link => link.MeetingField == localField);
                // When a field has no stored row, a placeholder with KeywordTypeId -1 and IsNew
                // true is added. Save skips any mapping whose KeywordTypeId is 0 or less, so the
                // placeholder is only written once a keyword type is chosen.
                if (fieldLinks.Count() == 0)
                {
                    LinkMeetingFieldToKeywordType newMapping = new LinkMeetingFieldToKeywordType { MeetingField = field, MeetingFieldName = LocalizeField(field), KeywordTypeId = -1, IsNew = true };
                    majorSubjects.Add(newMapping);
                    continue;
                }
                // A field may have several stored rows, and each one gets the localized name.
                foreach (var localLink in fieldLinks)
                {
                    localLink.MeetingFieldName = LocalizeField(field);
                }
            }

            SetValue("FieldMappings", majorSubjects.BackingElementList);

            // AddAllRelatedColumns pulls in the compile option columns behind amcompilenum, which
            // fill the Id, Level and Value read below.
            Query compileQuery = CreateUnnamedQuery("ammtgtypexcompile");
            compileQuery.AddConstraint("ammeetingtypenum", ID);
            compileQuery.AddAllRelatedColumns("amcompilenum");
            LinkMeetingTypeToCompileOptionCollection savedOptions = new LinkMeetingTypeToCompileOptionCollection(compileQuery.Execute().ToElementList());

            CompileOptionCollection compileOptions = new CompileOptionCollection();

            foreach (CompileOptionEnum option in Enum.GetValues(typeof(CompileOptionEnum)))
            {
                // ExcludeSelected is never offered as a row, whether or not it is stored.
                if (option == CompileOptionEnum.ExcludeSelected) continue;

                CompileOptionEnum localOption = option;
                var optionLinks = savedOptions.Where(link => link.CompileOptionItem == (int)localOption);
                // A stored option may have several link rows, for example one per tree level. Each
                // one becomes its own CompileOption, and no default is added for that option.
                if (optionLinks.Count() != 0)
                {
                    foreach (var linkObj in optionLinks)
                    {
                        CompileOption compileObj = new CompileOption { Item = linkObj.CompileOptionItem, Id = linkObj.CompileOptionID, Level = linkObj.CompileOptionLevel, Value = linkObj.CompileOptionValue };
                        compileOptions.Add(compileObj);
                    }
                    continue;
                }

                // An option that supports tree levels gets no default row when nothing is stored.
                // Other options get a default with Level 0 and Value 1.
                if (CompileOption.OptionSupportsTreeLevels((long)localOption))
                    continue;

                // In Save this default passes both filters: Value 1 is not negative and the option
                // does not support levels, so it is written once the form is saved.
                CompileOption newOption = new CompileOption { Item = (long)localOption, IsNew = true, Level = 0, Value = 1 };
                compileOptions.Add(newOption);
            }

            SetValue("AvailableCompileOptions", compileOptions.BackingElementList);

            // Publish maps are shown as stored. They have no available/selected split;
            // UpdatePublishMaps later matches them by Id.
            PublishMapCollection publishMaps = new PublishMapCollection(GetPublishMaps());
            SetValue("PublishMappings", publishMaps.BackingElementList);

            IEnumerable<long> mediaTypeIds = (IsNew ?
                new LinkMeetingTypeToMediaTypeCollection() :
                new LinkMeetingTypeToMediaTypeCollection(GetMediaTypeLinks()))
                .Select(link => link.MediaTypeID);

            // Only the first linked media type is shown. With no link the id stays 0, and Save
            // treats 0 as "no change" to the stored link.
            long mediaTypeId = 0;
            if (mediaTypeIds.HasItems())
                mediaTypeId = mediaTypeIds.First();

            // The full media type list comes from the named query and is shown whatever the
            // current link.
            var availabletypes = new MediaTypeCollection(this.CreateQuery("MP - Media Type List").Execute().ToElementList());

            SetValue("AllMediaTypes", new MediaTypeCollection(availabletypes).BackingElementList);
            SetValue("MediaTypeId", mediaTypeId);
        }

        public override bool Save()
        {
            // All link writing happens only after the base save succeeds, and link rows use the ID
            // the entity holds at that point. The return value is the base result alone; later
            // steps do not change it.
            bool success = base.Save();
            if (success)
            {
                // selectedValues holds the ids stored now. Rows in the selected list that are not
                // stored become new links, and rows in the available list that are still stored
                // become deletions. Example: stored {3,5}, selected list {5,7}, available list {3}
                // saves 7 and deletes 3.
                IEnumerable<long> selectedValues = new LinkMeetingTypeToAgendaItemTypeCollection(GetAgendLinks()).Select(link => link.AgendaItemTypeId);
                IEnumerable<LinkMeetingTypeToAgendaItemType> selected = GetAssociatedModels(selectedValues, Model.SelectedAgendaItems, contains: false).Select(agenda => new LinkMeetingTypeToAgendaItemType { MeetingTypeId = ID, AgendaItemTypeId = agenda.Id });
                IEnumerable<LinkMeetingTypeToAgendaItemType> unselected = GetAssociatedModels(selectedValues, Model.AvailableAgendaItems, contains: true).Select(agenda => new LinkMeetingTypeToAgendaItemType { MeetingTypeId = ID, AgendaItemTypeId = agenda.Id });

                SaveNewItems(selected);
                DeleteItems(unselected);

                // The same stored-versus-chosen difference is applied to document templates.
                IEnumerable<long> selectedValuesDT = new LinkMeetingTypeToDocGenTemplateCollection(GetDocGenLinks()).Select(link => link.DocumentGenTemplateId);

                IEnumerable<LinkMeetingTypeToDocGenTemplate> selectedDT = GetAssociatedModels(selectedValuesDT, Model.SelectedDocumentTemplates, contains: false).Select(doctemplate => new LinkMeetingTypeToDocGenTemplate { MeetingTypeId = ID, DocumentGenTemplateId = doctemplate.Id });
                IEnumerable<LinkMeetingTypeToDocGenTemplate> unselectedDT = GetAssociatedModels(selectedValuesDT, Model.AvailableDocumentTemplates, contains: true).Select(doctemplate => new LinkMeetingTypeToDocGenTemplate { MeetingTypeId = ID, DocumentGenTemplateId = doctemplate.Id });

                SaveNewItems(selectedDT);
                DeleteItems(unselectedDT);

                // The same stored-versus-chosen difference is applied to packet templates.
                IEnumerable<long> selectedValuesPT = new LinkMeetingTypeToPacketTemplateCollection(GetPacketTemplateLinks()).Select(link => link.TemplateId);

                IEnumerable<LinkMeetingTypeToPacketTemplate> selectedPT = GetAssociatedModels(selectedValuesPT, Model.SelectedPacketTemplates, contains: false).Select(packet => new LinkMeetingTypeToPacketTemplate { MeetingTypeId = ID, TemplateId = packet.Id });
                IEnumerable<LinkMeetingTypeToPacketTemplate> unselectedPT = GetAssociatedModels(selectedValuesPT, Model.AvailablePacketTemplates, contains: true).Select(packet => new LinkMeetingTypeToPacketTemplate { MeetingTypeId = ID, TemplateId = packet.Id });

                SaveNewItems(selectedPT);
                DeleteItems(unselectedPT);

                // Keyword maps are replaced outright: every stored row for this meeting type is
                // deleted before the chosen ones are inserted as new rows.
                Query unnamedQuery = CreateUnnamedQuery("amkeywordmap");
                unnamedQuery.AddConstraint("ammeetingtypenum", ID);
                unnamedQuery.ExecuteForDelete();


                foreach (LinkMeetingFieldToKeywordType mapping in Model.FieldMappings)
                {
                    // Placeholders from LoadAdditionalItems, and any row cleared back to 0 or
                    // less, are dropped here.
                    if (mapping.KeywordTypeId <= 0) continue;
                    mapping.IsNew = true;
                    mapping.MeetingTypeId = ID;
                    SaveItem(mapping);
                }

                // Compile option links are also replaced outright: the link rows are removed, then
                // each kept option is saved and linked again.
                Query compileQuery = CreateUnnamedQuery("ammtgtypexcompile");
                compileQuery.AddConstraint("ammeetingtypenum", ID);
                compileQuery.ExecuteForDelete();

                foreach (CompileOption compileObj in Model.CompileOptions)
                {
                    // An option without levels is skipped when its Value is negative. An option
                    // with levels is skipped when its Level is 0 or less, whatever its Value.
                    if (compileObj.Value < 0 && !compileObj.OptionSupportsLevels) continue;
                    if (compileObj.OptionSupportsLevels && compileObj.Level <= 0) continue;
                    compileObj.IsNew = true;

                    // SaveItem returns the option's id, and that id goes into the new link row.
                    long id = SaveItem(compileObj);
                    LinkMeetingTypeToCompileOption link = new LinkMeetingTypeToCompileOption { CompileOptionID = id, MeetingTypeID = ID, IsNew = true };

                    SaveItem(link);
                }

                // Publish maps are reconciled by Id rather than replaced. See UpdatePublishMaps.
                UpdatePublishMaps();

                // The media type link is rewritten only when an id is chosen; with 0 the stored
                // link is left as it was.
                if (Model.MediaTypeId != 0)
                {
                    Query query = CreateUnnamedQuery("ammtgtypexmpmdtype");
                    query.AddConstraint("ammtgtypenum", ID);
                    query.ExecuteForDelete();

                    LinkMeetingTypeToMediaType link = new LinkMeetingTypeToMediaType { MediaTypeID = Model.MediaTypeId, MeetingTypeID = ID, IsNew = true };
                    SaveItem(link);
                }
            }

            return success;
        }

        public override bool Delete()
        {
            bool success = false;

            // Link tables are cleared only after the base delete succeeds. When it fails, nothing
            // else is touched and false is returned.
            if (base.Delete())
            {
                success = true;

                // Agenda item links are deleted through the named query also used by
                // GetAgendLinks. The other tables are reached through unnamed queries on their
                // table names.
                Query unnamedQuery = CreateQuery("AM - MeetingTypes By AgendaItems");
                unnamedQuery.AddConstraint("ammeetingtypenum", ID);
                unnamedQuery.ExecuteForDelete();

                Query keywordMapQuery = CreateUnnamedQuery("amkeywordmap");
                keywordMapQuery.AddConstraint("ammeetingtypenum", ID);
                keywordMapQuery.ExecuteForDelete();

                Query packetTemplateQuery = CreateUnnamedQuery("ammtgtypxpktmpl");
                packetTemplateQuery.AddConstraint("ammeetingtypenum", ID);
                packetTemplateQuery.ExecuteForDelete();

                Query agendaDocumentTemplateQuery = CreateUnnamedQuery("ammtgtypexdocgentmpl");
                agendaDocumentTemplateQuery.AddConstraint("ammeetingtypenum", ID);
                agendaDocumentTemplateQuery.ExecuteForDelete();

                Query userGroupSecurityQuery = CreateUnnamedQuery("amsecurity");
                userGroupSecurityQuery.AddConstraint("ammeetingtypenum", ID);
                userGroupSecurityQuery.ExecuteForDelete();

                Query publishMapQuery = CreateUnnamedQuery("ampublishmap");
                publishMapQuery.AddConstraint("ammeetingtypenum", ID);
                publishMapQuery.ExecuteForDelete();
            }

            return success;
        }

        public override ValidationIssueList ValidateDelete()
        {
            // Without a primary key value there is nothing to check, and null is returned.
            // Otherwise the key is converted to a long and passed with the meeting table names to
            // the shared delete check.
            if (TryGetValue(Type.PrimaryKey.ColumnName, out object id))
            {
                return DataValidation.ValidateDelete(Convert.ToInt64(id), "ammeeting", "ammeetingnum", "ammeeting", Type, Repository, Session);
            }

            return null;
        }

        public override ValidationIssueList Validate()
        {

            // The base result may be null, so each check below creates the list only when it has
            // an issue to add.
            ValidationIssueList issueList = base.Validate();

            // Counts tree levels used by more than one "with children" line spacing option. Levels
            // 1, 1 and 2, for example, give one group of two, so the count is 1 and an error is
            // added.
            int count = Model.CompileOptions
                .Where(option => option.Item == 1) //lineSpacingWithChildren = 1
                .GroupBy(option => option.Level)
                .Where(g => g.Count() > 1)
                .Count();

            if (count > 0)
            {
                if (issueList == null)
                    issueList = new ValidationIssueList();

                issueList.Add(new ValidationIssue(Meldanix.Entity.Common.ValidationIssueType.Error, "Line Spacing with Children has duplicate line spacing for tree levels."));
            }

            // The same duplicate-level check is run for "with siblings" options, which have Item
            // 2.
            count = Model.CompileOptions
                .Where(option => option.Item == 2) //lineSpacingWithSiblings = 2
                .GroupBy(option => option.Level)
                .Where(g => g.Count() > 1)
                .Count();

            if (count > 0)
            {
                if (issueList == null)
                    issueList = new ValidationIssueList();

                issueList.Add(new ValidationIssue(Meldanix.Entity.Common.ValidationIssueType.Error, "Line Spacing with Siblings has duplicate line spacing for tree levels."));
            }


            // Only maps with IsDefault true are kept, so there is at most one group. It has more
            // than one member exactly when two or more maps are default.
            count = Model.PublishMappings
                .Where(map => map.IsDefault)
                .GroupBy(map => map.IsDefault)
                .Where(m => m.Count() > 1)
                .Count();

            if (count > 0)
            {
                if (issueList == null)
                    issueList = new ValidationIssueList();

                issueList.Add(new ValidationIssue(Meldanix.Entity.Common.ValidationIssueType.Error, "There are duplicate default publish maps."));
            }

            // Maps with ItemTypeId 0 or less are left out, so unset rows never count as duplicates
            // of each other.
            count = Model.PublishMappings
                .Where(map => map.ItemTypeId > 0)
                .GroupBy(map => map.ItemTypeId)
                .Where(m => m.Count() > 1)
                .Count();

            if (count > 0)
            {
                if (issueList == null)
                    issueList = new ValidationIssueList();

                issueList.Add(new ValidationIssue(Meldanix.Entity.Common.ValidationIssueType.Error, "There are duplicate publish maps for a document type."));
            }

            return issueList;
        }

        private static string LocalizeField(Meldanix.Applications.AgendaMinutes.Common.MeetingField meetingField)
        {
            // Any MeetingField value without a case falls back to its enum name, so its name is
            // never empty.
            switch (meetingField)
            {
                case MeetingField.Type:
                    return Strings.GetString("STR_AM_TYPE");

                case MeetingField.Name:
                    return Strings.GetString("STR_AM_NAME");

                case MeetingField.Location:
                    return Strings.GetString("STR_AM_LOCATION");

                case MeetingField.Organizer:
                    return Strings.GetString("STR_AM_ORGANIZER");

                case MeetingField.Date:
                    return Strings.GetString("STR_AM_DATE");

                case MeetingField.Time:
                    return Strings.GetString("STR_AM_TIME");

                case MeetingField.DateTime:
                    return Strings.GetString("STR_AM_DATE_AND_TIME");

                case MeetingField.MediaId:
                    return Strings.GetString("STR_AM_MEDIA_ID");

                default:
                    return meetingField.ToString();
            }
        }

        private ElementList GetAgendLinks()
        {
            Query linkTable = this.CreateQuery("AM - MeetingTypes By AgendaItems");
            // An ID of 0 or less is sent as -1 in the constraint. The two link readers below do
            // the same.
            linkTable.AddConstraint("ammeetingtypenum", ID > 0 ? ID : -1);

            return linkTable.Execute().ToElementList();
        }

        private ElementList GetDocGenLinks()
        {
            Query linkTable = this.CreateQuery("AM - Meeting Type X Doc Gen Template");
            linkTable.AddConstraint("ammeetingtypenum", ID > 0 ? ID : -1);

            return linkTable.Execute().ToElementList();
        }

        private ElementList GetPacketTemplateLinks()
        {
            Query linkTable = this.CreateQuery("AM - Meeting Type X Packet Template");
            linkTable.AddConstraint("ammeetingtypenum", ID > 0 ? ID : -1);

            return linkTable.Execute().ToElementList();
        }

        private string getDocGenTypeString(long docGenType)
        {
            // Maps the stored DocGenType numbers 1 to 6 to localized names. Any other value shows
            // as "UNDEFINED".
            switch (docGenType)
            {
                case 1:
                    return Strings.GetString("STR_RC_AM_MEETINGDOCUMENT_AGENDADOCUMENT");
                case 4:
                    return Strings.GetString("STR_RC_AM_MEETINGDOCUMENT_AGENDAITEMFRAGMENT");
                case 3:
                    return Strings.GetString("STR_RC_AM_MEETINGDOCUMENT_AGENDAMINUTES");
                case 2:
                    return Strings.GetString("STR_RC_AM_MEETINGDOCUMENT_AGENDAPACKET");
                case 5:
                    return Strings.GetString("STR_RC_AM_MEETINGDOCUMENT_FRAGMENTEDPACKET");
                case 6:
                    return Strings.GetString("STR_RC_AM_MEETINGDOCUMENT_AGENDASUMMARY");
                default:
                    return "UNDEFINED";
            }

        }

        private ElementList GetPublishMaps()
        {
            Query query = CreateUnnamedQuery("ampublishmap");
            // The two extra columns pull item type names through the related item type keys, so
            // the list shows names as well as ids.
            query.AddColumn("itemtypenum.itemtypename");
            query.AddColumn("publishitemtypenum.itemtypename");

            query.AddConstraint("ammeetingtypenum", ID);

            return query.Execute().ToElementList();
        }

        private void UpdatePublishMaps()
        {
            // The stored maps are read again after the base save, so the comparison uses what is
            // in the store now.
            PublishMapCollection maps = new PublishMapCollection(GetPublishMaps());

            IEnumerable<long> alSelected = maps.Select(link => link.Id);
            IEnumerable<long> mtSelected = Model.PublishMappings.Select(link => link.Id);

            // Maps on the form whose Id is not stored are saved as new rows, copied into fresh
            // PublishMap objects with this meeting type's ID.
            IEnumerable<PublishMap> association = GetAssociatedModels(alSelected, Model.PublishMappings, false)
                .Select(map => new PublishMap { MeetingTypeId = ID, Id = map.Id, ItemTypeId = map.ItemTypeId, PublishedItemTypeId = map.PublishedItemTypeId, Flags = map.Flags });
            // Stored maps whose Id is no longer on the form are deleted by Id.
            IEnumerable<PublishMap> deassociated = GetAssociatedModels(mtSelected, maps, false)
                .Select(map => new PublishMap { MeetingTypeId = ID, Id = map.Id, ItemTypeId = map.ItemTypeId, PublishedItemTypeId = map.PublishedItemTypeId, Flags = map.Flags });

            SaveNewItems(association);
            DeleteItemsById(deassociated);

            // Maps already in the store are saved again so that edits to them are kept.
            foreach (PublishMap existing in GetAssociatedModels(alSelected, Model.PublishMappings, true))
            {
                // IsNew is set to false so SaveItem updates the existing row instead of adding a
                // second one.
                existing.MeetingTypeId = ID;
                existing.IsNew = false;
                SaveItem(existing);
            }
        }

        private ElementList GetMediaTypeLinks()
        {
            Query query = CreateQuery("AM - MeetingTypes By MediaTypes");
            // The media type link table keys the meeting type under "ammtgtypenum", not
            // "ammeetingtypenum". Save's delete of the old link uses the same column.
            query.AddConstraint("ammtgtypenum", ID > 0 ? ID : -1);

            return query.Execute().ToElementList();
        }
    }
}
