/*
 * Serves meeting, agenda item and packet operations for the current session as one part of the
 * Module partial class, reading and saving records through entity queries and repository items.
 * The packet methods run generation under an impersonated identity and report failures through an
 * out exception instead of throwing. The Xslt methods load a stylesheet from a stored document or
 * a file, build an XML input from agenda data, transform it into a MemoryStream and can convert
 * the result to PDF. The numbering methods walk the agenda outline and save each item's new
 * number. Locking, owner-group lookup, workflow entry and item copying use the same session and
 * repository.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Xsl;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Core;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using Meldanix.Impersonation;
using Meldanix.Localization;
using Meldanix.Rendering.Convertors;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Microsoft.Extensions.Logging;
using AgendaItem = Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem;
using Meeting = Meldanix.Applications.AgendaMinutes.Common.Model.Meeting;
using AgendaOutlineSection = Meldanix.Applications.AgendaMinutes.Common.Model.AgendaOutlineSection;
using AgendaOutline = Meldanix.Applications.AgendaMinutes.Common.Model.AgendaOutline;
using MeetingDocument = Meldanix.Applications.AgendaMinutes.Common.Model.MeetingDocument;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{

    /// <summary>
    /// Module
    /// contains methods for interacting with a single sessioned user's data
    /// </summary>
    public partial class Module
    {
        /// <summary>
        /// Only the comma-separated fields in the list are requested, so any other Meeting property
        /// stays unset; the dotted entry reads ammeetingtypename through the ammeetingtypenum
        /// reference.
        /// </summary>
        public Meeting GetMeeting(long meetingID)
        {
            return new Meeting(GetEntityItem("ammeeting", meetingID, "ammeetingnum,ammeetingname,ammeetingtypenum,ammeetingtime,ammeetingloc,ammeetingorgan,ammeetingtypenum.ammeetingtypename,amnextmtgtypenum,flags,isavailableforatg"));
        }

        /// <summary>
        /// Looks the log row up by its agendadoclognum key and wraps the "item" child of the single
        /// result. The as-cast gives null when that child is not an Element.
        /// </summary>
        public MeetingDocument GetMeetingDocument(long meetingDocumentId)
        {
            var query = CreateUnNamedQuery(MeetingDocument.EntityName);
            query.AddConstraint("agendadoclognum", meetingDocumentId);
            return new MeetingDocument(query.ExecuteForSingleResult().ToElement()["item"] as Element);
        }

        /// <summary>
        /// The stored document is deleted before its log row, so if the storage deletion throws,
        /// the log row is left in place and still points at the document.
        /// </summary>
        public void DeleteMeetingDocument(MeetingDocument meetingDocument)
        {
            // delete the document

            StorageProvider oProvider = new StorageProvider(_session);
            Document document = Document.FromID(_session, meetingDocument.DocumentId);
            oProvider.DeleteDocument(document);

            // delete the documentlog
            Query entityQuery = CreateUnNamedQuery(MeetingDocument.EntityName);
            entityQuery.AddConstraint("agendadoclognum", meetingDocument.Id);
            entityQuery.ExecuteForDelete();

        }

        /// <summary>
        /// Builds one packet inside the impersonation scope and does not link it to the agenda
        /// item, unlike the two bulk methods below. Any exception is caught and handed back through
        /// ex, and the return value stays null. pdfExceptions is passed through unchanged to the
        /// generator.
        /// </summary>
        public Document GenerateSingleAgendaItemPacket(long agendaItemId,
            AgendaItemPacketTemplate aipacketTemplate,
            long sectionId, long meetingId,
            WindowsIdentityImpersonationHelper impersonationHelper,
            List<string> pdfExceptions, out Exception ex)
        {
            ex = null;
            Document doc = null;

            try
            {
                // Disposing the scope restores the identity before the catch block runs, because
                // the catch sits outside the using.
                using (impersonationHelper.Impersonate())
                {
                    doc = GenerateAgendaItemPacketDocument(agendaItemId, aipacketTemplate, sectionId, meetingId, pdfExceptions);
                }
            }
            catch (Exception e1)
            {
                ex = e1;
            }
            return doc;
        }

        /// <summary>
        /// Supporting documents for the meeting are synced first. The named query then selects the
        /// meeting's items that have no packet, and one packet is generated and linked per item.
        /// The method returns true even when it fails, so callers must check ex. An exception stops
        /// the loop, and docCount then holds only the packets made before the failure.
        /// </summary>
        public bool GenerateMissingAgendaItemPackets(long meetingId,
            AgendaItemPacketTemplate aipacketTemplate,
            WindowsIdentityImpersonationHelper impersonationHelper,
            List<string> pdfExceptions, out int docCount, out Exception ex)
        {
            ex = null;
            docCount = 0;
            try
            {
                using (impersonationHelper.Impersonate())
                {
                    // This runs before the query, so its changes are in place before the items
                    // without a packet are selected.
                    AgendaUnityFormsModule.SyncSupportingDocumentsForMeeting(meetingId);
                    Query agendaItemsWithoutPacketQuery = Repository.CreateQuery(_session, "AM - Agenda Items without Packet");
                    agendaItemsWithoutPacketQuery.AddConstraint("ammeetingnum", meetingId);  //Use a constraint replacement filter

                    var agendaItemEntityList = agendaItemsWithoutPacketQuery.Execute();
                    AgendaItemCollection agendaItemCollection = new AgendaItemCollection(agendaItemEntityList.ToElementList(-1, 2));

                    foreach (AgendaItem agendaItem in agendaItemCollection)
                    {
                        // The section passed here is SectionId2, while
                        // RegenerateAllAgendaItemPackets passes SectionId.
                        Document doc = GenerateAgendaItemPacketDocument(agendaItem.Id, aipacketTemplate, agendaItem.SectionId2, meetingId, pdfExceptions);
                        // When generation returns null, the item gets no link and is not counted.
                        if (doc != null)
                        {
                            associatePacketToAgendaItem(agendaItem.Id, doc.ID);
                            docCount = docCount + 1;
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                ex = e1;
            }
            return true;
        }

        /// <summary>
        /// Regenerates a packet for every agenda item linked to the meeting, whether or not it
        /// already has one, and links each new document. Unlike GenerateMissingAgendaItemPackets,
        /// it does not sync supporting documents first. It always returns true; a failure shows
        /// only in ex, with docCount holding the packets made before it.
        /// </summary>
        public bool RegenerateAllAgendaItemPackets(long meetingId,
            AgendaItemPacketTemplate aipacketTemplate,
            WindowsIdentityImpersonationHelper impersonationHelper,
            List<string> pdfExceptions, out int docCount, out Exception ex)
        {
            ex = null;
            docCount = 0;
            try
            {
                using (impersonationHelper.Impersonate())
                {
                    Query agendaItemListQuery = Repository.CreateQuery(_session, "AM - Agenda Item List");
                    agendaItemListQuery.AddConstraint(":ammeetxagendaitem.ammeetingnum", meetingId);  //Use a constraint replacement filter

                    var agendaItemEntityList = agendaItemListQuery.Execute();
                    AgendaItemCollection agendaItemCollection = new AgendaItemCollection(agendaItemEntityList.ToElementList(-1, 2));

                    foreach (AgendaItem agendaItem in agendaItemCollection)
                    {
                        Document doc = GenerateAgendaItemPacketDocument(agendaItem.Id, aipacketTemplate, agendaItem.SectionId,
                                                                        meetingId, pdfExceptions);
                        if (doc != null)
                        {
                            associatePacketToAgendaItem(agendaItem.Id, doc.ID);
                            docCount = docCount + 1;
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                ex = e1;
            }

            return true;

        }

        /// <summary>
        /// Copies each keyword type of the session's data source into a KeywordTypeInfo. The result
        /// is empty when the data source has no keyword types.
        /// </summary>
        public KeywordTypeInfoCollection GetKeywordTypeInfos()
        {
            KeywordTypeList keywordTypeList = KeywordType.GetKeywordTypes(_session.DataSourceName);
            KeywordTypeInfoCollection keywordTypeInfos = new KeywordTypeInfoCollection();
            foreach (KeywordType keywordType in keywordTypeList)
            {
                KeywordTypeInfo info = new KeywordTypeInfo
                {
                    Id = keywordType.ID,
                    Name = keywordType.Name,
                    UsesDataSet = keywordType.UsesDataSet,
                    MaxKeywordLength = keywordType.MaximumLength
                };

                // CurrencyFormat is set only when the keyword type has a format object; otherwise
                // it keeps the KeywordTypeInfo default.
                if (keywordType.CurrencyFormat != null)
                {
                    info.CurrencyFormat = keywordType.CurrencyFormat.ID;
                }
                keywordTypeInfos.Add(info);
            }
            return keywordTypeInfos;
        }

        /// <summary>
        /// Returns a fixed list of three entries with ids 1, 3 and 6 and localized names. Id 3
        /// pairs with the minutes string, and getOutlineType tests DocGenType == 3 to choose the
        /// minutes outline, so the two must stay in step.
        /// </summary>
        public ElementList GetDocumentgenerationTypes()
        {
            ElementList retVal = new ElementList("docGenType");
            Element item = new Element("docGenType");
            item.Properties.Add("id", 1L);
            item.Properties.Add("name", Strings.GetString("STR_RC_AM_MEETINGDOCUMENT_AGENDADOCUMENT"));
            retVal.Add(item);
            item = new Element("docGenType");
            item.Properties.Add("id", 3L);
            item.Properties.Add("name", Strings.GetString("STR_RC_AM_MEETINGDOCUMENT_AGENDAMINUTES"));
            retVal.Add(item);
            item = new Element("docGenType");
            item.Properties.Add("id", 6L);
            item.Properties.Add("name", Strings.GetString("STR_RC_AM_MEETINGDOCUMENT_AGENDASUMMARY"));
            retVal.Add(item);
            return retVal;
        }

        /// <summary>
        /// gets the global settings across all mtgs
        /// </summary>
        /// <returns>collection of setting objects</returns>
        public SettingList GetSettings()
        {
            return ObData.GetSettings();
        }

        /// <summary>
        /// Passes straight through to ObData for the given meeting.
        /// </summary>
        public CompileOptionList GetCompileOptions(long meetingID)
        {
            return ObData.GetCompileOptions(meetingID);
        }

        #region Xslt Generation methods

        /// <summary>
        /// fileType is always returned as 0. The stylesheet comes from the latest revision of a
        /// stored document when DocumentId is positive, otherwise from the StyleSheet file path,
        /// and an ArgumentException is raised when neither is set. The method returns null when no
        /// agenda item is found. Otherwise it returns the transformed MemoryStream with its
        /// position left at the end of the written data, so readers must seek to the start.
        /// </summary>
        public Stream GenerateAgendaDocumentTemplateXslt(long agendaItemID, SupportingDocumentType supportingDocumentType,
                                                         out FileTypes fileType)
        {
            fileType = 0;
            Data.AgendaItem item = ObData.GetAgendaItemWithMeetingID(agendaItemID);

            Stream stream = new MemoryStream();
            MemoryStream templatestream = null;
            if (supportingDocumentType.DocumentId > 0)
            {
                templatestream =
                    StreamUtility.GetStreamFromLatestRevision<MemoryStream>(_session, supportingDocumentType.DocumentId);
            }
            else if (StringUtils.IsNotNullOrEmpty(supportingDocumentType.StyleSheet))
            {
                templatestream = StreamUtility.GetStreamFromFile<MemoryStream>(supportingDocumentType.StyleSheet);
            }
            else
            {
                throw new ArgumentException("supportingDocumentType is invalid");
            }

            if (item != null && supportingDocumentType != null)
            {
                // XmlWriter.Create leaves the underlying stream open by default after the writer
                // is disposed, which is why the stream can still be returned afterwards.
                using (XmlWriter writer = XmlWriter.Create(stream)) // Destination for the transformation
                {
                    using (XmlReader xslt = XmlReader.Create(templatestream)) // Open the stylesheet
                    {
                        XslCompiledTransform transform = new XslCompiledTransform(); // Load the stylesheet
                        // The input document is a declaration plus an empty Items root.
                        // CreateAgendaItemXml is given that root along with the meeting members,
                        // found by the item's meeting and meeting type.
                        XmlDocument inputXML = new XmlDocument();
                        XmlDeclaration xmldecl = inputXML.CreateXmlDeclaration("1.0", null, null);
                        inputXML.AppendChild(xmldecl);

                        XmlNode itemsnode = inputXML.CreateNode(XmlNodeType.Element, @"Items", "");
                        inputXML.AppendChild(itemsnode);

                        LinkMeetingToMemberCollection members = GetMeetingMembers(item.MeetingID, item.MeetingTypeID);

                        CreateAgendaItemXml(inputXML, members, item, itemsnode);

                        // MoveToContent skips the declaration and whitespace so that Load starts
                        // at the stylesheet's root element.
                        xslt.MoveToContent();
                        transform.Load(xslt);
                        transform.Transform(inputXML, writer); // Perform the transformation
                    }
                }
            }
            else
            {
                return null;
            }
            return stream;
        }

        /// <summary>
        /// Works out the file type from the template and also writes it back into
        /// template.FileTypeId, which changes the caller's object. The outline fed to the transform
        /// depends on the template's DocGenType. When PDF is asked for but no converter is
        /// returned, the transformed stream and the original file type are returned without any
        /// conversion.
        /// </summary>
        public Stream GenerateAgendaDocumentXslt(long meetingId, Data.MeetingDocumentTemplate template, bool convertToPdf,
                                                 out FileTypes fileType)
        {
            fileType = getFileTypeId(template);
            template.FileTypeId = (long)fileType;

            Stream stream = new MemoryStream();
            MemoryStream templatestream = null;
            if (template.DocumentId > 0)
            {
                templatestream =
                    StreamUtility.GetStreamFromLatestRevision<MemoryStream>(_session, template.DocumentId);
            }
            else if (StringUtils.IsNotNullOrEmpty(template.StyleSheet))
            {
                templatestream = StreamUtility.GetStreamFromFile<MemoryStream>(template.StyleSheet);
            }
            else
            {
                throw new ArgumentException("template is invalid");
            }

            using (XmlWriter writer = XmlWriter.Create(stream)) // Destination for the transformation
            {
                using (XmlReader xslt = XmlReader.Create(templatestream)) // Open the stylesheet
                {
                    XslCompiledTransform transform = new XslCompiledTransform(); // Load the stylesheet
                    OutlineType outlineType = getOutlineType(meetingId, template);
                    XmlDocument inputXML = getAgendaDocumentXml(meetingId, outlineType);

                    xslt.MoveToContent();
                    transform.Load(xslt);
                    transform.Transform(inputXML, writer); // Perform the transformation
                }
            }

            if (convertToPdf)
            {
                IConverter pdfConverter = GetPdfConverter(template);
                if (pdfConverter != null)
                {
                    // The writer left the position at the end, so without this rewind the
                    // converter would read nothing. The variable is then replaced by the
                    // converter's output stream.
                    stream.Seek(0, SeekOrigin.Begin);
                    stream = pdfConverter.ConvertTo(stream, TargetFileType.Pdf, new ConversionProperties());
                    fileType = FileTypes.PDF;
                }
            }
            return stream;
        }

        /// <summary>
        /// Picks the minutes outline only when DocGenType is 3 and the meeting already has a
        /// minutes outline. For example, DocGenType 3 on a meeting with no minutes outline falls
        /// back to PRIMARY_OUTLINE, and so does every other DocGenType.
        /// </summary>
        private OutlineType getOutlineType(long meetingID, Data.MeetingDocumentTemplate template)
        {
            OutlineType outlineType = OutlineType.PRIMARY_OUTLINE;
            if (template.DocGenType == 3 && Data.Meeting.DoesMinutesOutlineExist(_session, meetingID))
            {
                outlineType = OutlineType.MINUTES_OUTLINE;
            }
            return outlineType;
        }

        /// <summary>
        /// Reads every setting from keys on the element. With applyOption 1, numbering runs over
        /// the whole meeting through ApplyNumbering. Any other applyOption numbers only the
        /// selected section, and does nothing when no section is given. Any selection other than
        /// MINUTES_OUTLINE targets the primary outline.
        /// </summary>
        public void ApplyAgendaNumbering(Element numberingOptions)
        {
            long meetingId = Convert.ToInt64(numberingOptions["meetingId"]);
            // Set the outline type value to the default.
            OutlineType selectedOutlineType = OutlineType.PRIMARY_OUTLINE;
            if (numberingOptions["selectedOutlineType"] != null)
            {
                // The stored numeric value is cast directly to the enum, so it must match an
                // OutlineType member value.
                selectedOutlineType = (OutlineType)Convert.ToInt64(numberingOptions["selectedOutlineType"]);
            }

            bool applyToPrimaryOutline = selectedOutlineType != OutlineType.MINUTES_OUTLINE;

            //get the selected section
            AgendaOutlineSection selectedSection = null;
            if (numberingOptions["selectedSection"] != null)
            {
                selectedSection = new AgendaOutlineSection(numberingOptions["selectedSection"] as Element);
            }
            // Convert.ToBoolean and Convert.ToInt64 return false and 0 for a null value, so a
            // missing flag means false and a missing applyOption takes the section-only branch.
            bool skipNumberedItems = Convert.ToBoolean(numberingOptions["SkipNumberedItems"]);

            bool isContinuousNumbering = Convert.ToBoolean(numberingOptions["isContinuousNumbering"]);

            var applyOption = (int)Convert.ToInt64(numberingOptions["applyOption"]);

            // The as-cast makes levelOptions null when the value is absent or is not an
            // ElementList.
            ElementList levelOptions = numberingOptions["levelOptions"] as ElementList;

            if (applyOption == 1)
            {
                ApplyNumbering(meetingId, isContinuousNumbering, levelOptions, skipNumberedItems, applyToPrimaryOutline);
            }
            else if (selectedSection != null)
            {
                //get the agendaitem entity
                Meldanix.Entity.EntityType agendaItemEntity = Repository.GetType("amagendaitem");
                //get the agendasection entity
                Meldanix.Entity.EntityType agendaSectionEntity = Repository.GetType("amagendasection");

                // The item and section lists for the whole meeting are loaded even though only the
                // selected section is numbered. The options are seeded through SetCurrentNumber
                // before numberSection walks the section from level 0.
                ApplyNumberingOptions numberOptions = new ApplyNumberingOptions
                {
                    IsContinuousNumbering = isContinuousNumbering,
                    SkipNumberedItems = skipNumberedItems,
                    LevelOptions = levelOptions,
                    MeetingAgendaItems = getAllAgendaItems(meetingId),
                    MeetingSections = getAllSections(meetingId, applyToPrimaryOutline),
                    SectionItemType = agendaSectionEntity,
                    AgendaItemType = agendaItemEntity,
                    Section = selectedSection
                };
                numberOptions.SetCurrentNumber(1, 0);
                numberSection(numberOptions, 0);
            }
        }
        #endregion


        /// <summary>
        /// The numeric option is cast to AgendaNumberScheme. The minutes outline is read as the
        /// non-draft tree. With a selected section, only that section is numbered, starting at 1.
        /// Otherwise each root section's own items are numbered in order, and then its nested
        /// sections are numbered through the overload, which returns the next counter. For example,
        /// with continuous numbering and no nested sections, root A with two items gets 1 and 2,
        /// and root B's single item gets 3. Without continuous numbering, B's item gets 1.
        /// </summary>
        public void ProcessAgendaItemNumbers(long meetingID, long numberOption, bool isContinuousNumbering,
            AgendaOutlineSection selectedSection, OutlineType selectedOutlineType)
        {
            var selectedNumberScheme = (AgendaNumberScheme)(int)numberOption;
            bool applyToDraftAgenda = true;

            if (selectedOutlineType == OutlineType.MINUTES_OUTLINE)
            {
                //Currently we specify this outline type to indicate minutes - should probably change this in the future
                applyToDraftAgenda = false;
            }

            AgendaOutline agendaTree = GetAgendaTree(meetingID, applyToDraftAgenda);

            int currentNumber = 1;
            Meldanix.Entity.EntityType agendaItemEntity = Repository.GetType("amagendaitem");

            if (selectedSection != null)
            {
                currentNumber = ProcessAgendaItemNumbers(selectedSection, agendaItemEntity, selectedNumberScheme,
                    isContinuousNumbering, currentNumber);
                return;
            }

            foreach (AgendaOutlineSection rootSection in agendaTree.RootSections)
            {
                // The counter resets at every root section unless numbering is continuous.
                currentNumber = !isContinuousNumbering ? 1 : currentNumber;

                //Process all Agenda Items on the root sections (daughter sections)
                foreach (AgendaItem ai in rootSection.AgendaItems)
                {
                    // The number is formatted from the scheme and saved one item at a time, so a
                    // failure partway through leaves the earlier items already saved with their
                    // new numbers.
                    ai.Number = OutlineNumbering.GetOutlineNumberFromScheme(currentNumber, selectedNumberScheme);
                    currentNumber++;
                    agendaItemEntity.CreateItem(_session, ai.BackingElement).Save();
                }
                //Process any embedded sections in the root sections
                foreach (AgendaOutlineSection section in rootSection.Sections)
                {
                    currentNumber = ProcessAgendaItemNumbers(section, agendaItemEntity, selectedNumberScheme,
                        isContinuousNumbering,
                        currentNumber);
                }
            }

        }

        /// <summary>
        /// Returns an empty AgendaItem built by the default constructor, not null, when no entity
        /// exists for the ID. Callers such as UnlockAgendaItem and AddAgendaItemToWorkflow then
        /// work with that empty model.
        /// </summary>
        public AgendaItem GetAgendaItemModel(long agendaItemID)
        {
            AgendaItem agendaItem = new AgendaItem();
            Meldanix.Entity.EntityType agendaItemEntity = Repository.GetType("amagendaitem");
            EntityItem agendaItemEntityItem = Repository.GetItem(_session, agendaItemEntity, agendaItemID);
            if (agendaItemEntityItem != null)
            {
                agendaItem = new AgendaItem(agendaItemEntityItem.ToElement()["item"] as Element);
            }
            return agendaItem;
        }

        /// <summary>
        /// TryLock writes back into lockableItem through the out argument, so the returned fields
        /// come from the lock record it hands back, whether or not the lock was obtained. Both
        /// registerId and workStationId are filled from WorkstationID. userName is looked up from
        /// the record's UserID.
        /// </summary>
        public Element TryLockAgendaItem(AgendaItem agendaItem)
        {
            AgendaItemLockable lockable = new AgendaItemLockable(agendaItem.BackingElement);
            LockManager lockManager = new LockManager(_session);
            LockableItem lockableItem = new LockableItem(_session, lockable);
            bool lockObtained = lockManager.TryLock(lockableItem, out lockableItem);

            Element lockInformation = new Element("lockInformation");
            lockInformation.Properties.Add("lockObtained", lockObtained);
            lockInformation.Properties.Add("lockStatus", (long)lockableItem.LockStatus);
            lockInformation.Properties.Add("lockTime", lockableItem.LockTime);
            lockInformation.Properties.Add("lockType", (long)lockableItem.LockType);
            lockInformation.Properties.Add("productType", lockableItem.ProductType);
            lockInformation.Properties.Add("registerId", lockableItem.WorkstationID);
            lockInformation.Properties.Add("sessionId", lockableItem.SessionID);
            lockInformation.Properties.Add("userId", lockableItem.UserID);
            lockInformation.Properties.Add("userName", User.FromID(_session.DataSourceName, lockableItem.UserID).Name);
            lockInformation.Properties.Add("workStationId", lockableItem.WorkstationID);
            return lockInformation;
        }

        /// <summary>
        /// Reloads the item by ID before building the lockable, instead of taking a model from the
        /// caller.
        /// </summary>
        public void UnlockAgendaItem(long agendaItemID)
        {
            AgendaItemLockable lockable = new AgendaItemLockable(GetAgendaItemModel(agendaItemID).BackingElement);
            LockableItem lockableItem = new LockableItem(_session, lockable);
            new LockManager(_session).Unlock(lockableItem);
        }

        /// <summary>
        /// Returns the ID of the first owner group in the order GetUserOwnerGroupsForMeetingType
        /// yields them, or 0 when there are none.
        /// </summary>
        public long GetUserOwnerGroupIDForAgendaItem(long meetingTypeID)
        {
            long userGroupId = 0;
            UserGroup ownerGroup = GetUserOwnerGroupsForMeetingType(meetingTypeID).FirstOrDefault();
            if (ownerGroup != null)
            {
                userGroupId = ownerGroup.ID;
            }
            return userGroupId;
        }

        /// <summary>
        /// Reads the amsecurity rows for the meeting type that are constrained on flags with 1, and
        /// keeps only groups the session user belongs to. A group named by several matching rows is
        /// added once per row. A positive currentUserGroupId that is not among the user's own
        /// groups is then loaded by ID and appended.
        /// </summary>
        public UserGroupList GetUserOwnerGroupsForMeetingType(long meetingTypeId, long currentUserGroupId = 0)
        {
            UserGroupList ownerGroups = new UserGroupList();
            UserGroupList userGroups = _session.User.GetUserGroups();

            Query securityQuery = CreateUnNamedQuery("amsecurity");
            securityQuery.AddConstraint("ammeetingtypenum", meetingTypeId);
            securityQuery.AddConstraint("flags", 1L);

            foreach (EntityItem securityItem in securityQuery.Execute())
            {
                if (securityItem != null && securityItem.TryGetValue("usergroupnum", out object userGroupId))
                {
                    UserGroup userGroup = userGroups.FirstOrDefault(u => u.ID == Convert.ToInt64(userGroupId));
                    if (userGroup != null)
                    {
                        ownerGroups.Add(userGroup);
                    }
                }
            }

            if (currentUserGroupId > 0 && userGroups.FirstOrDefault(u => u.ID == currentUserGroupId) == null)
            {
                UserGroup currentUserGroup = UserGroup.FromID(_session.DataSourceName, currentUserGroupId);
                if (currentUserGroup != null)
                {
                    ownerGroups.Add(currentUserGroup);
                }
            }
            return ownerGroups;
        }

        /// <summary>
        /// Returns null, not an empty list, when the given session lacks the UserAdministration
        /// privilege. It uses the session passed in rather than the module's own session.
        /// </summary>
        public UserList GetOnBaseUsersList(Session session)
        {
            UserList users = null;
            if (session.HasPermission(ClientPrivilege.UserAdministration))
            {
                users = User.GetUsers(session);
            }
            return users;
        }

        public void UpdateMeetingFlags(long meetingID, long flags)
        {
            Data.Meeting.UpdateMeetingFlags(_session, meetingID, flags);
        }

        /// <summary>
        /// Takes one of two paths. A unity-form-backed item starts workflow on its form document.
        /// Any other item goes through AddAgendaItemToEntityWorkflow, which first skips items
        /// already in a queue; the form path has no such check. On both paths, failures are logged
        /// and not rethrown. A missing form is traced at Information level.
        /// </summary>
        public void AddAgendaItemToWorkflow(long agendaItemID)
        {
            AgendaItem agendaItem = GetAgendaItemModel(agendaItemID);

            if (agendaItem.IsBackedByUnityForm)
            {
                //Using overridden document query security when obtaining the form, since the user may not have access to view the form at the secured level

                //Gets the unity form the agenda item is related to
                Document form = null;
                // The override lasts only for the Document.FromID call, because the using scope
                // closes right after it.
                using (_session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    form = Document.FromID(_session, agendaItem.UnityFormDocumentId);
                }

                if (form != null)
                {
                    try
                    {
                        // Add the UnityForm backed agenda item to workflow
                        StartWorkflowInstance(form);
                    }
                    catch (Exception e)
                    {
                        WriteErrorMessage(e);
                        WriteErrorMessage($"Unable to start workflow instance for agenda item: '{agendaItem.Title}' with id: {agendaItem.Id};",
                            nameof(AddAgendaItemToWorkflow));
                    }
                }
                else
                {
                    WriteTraceMessage($"Unable to start workflow instance for agenda item: '{agendaItem.Title}'; " +
                              $"Backing unity form document missing: {agendaItem.UnityFormDocumentId}",
                              LogLevel.Information, nameof(AddAgendaItemToWorkflow));
                }
            }
            else
            {
                // This is an entity based agenda item, Add the entity based agenda item to the a workflow
                try
                {
                    AddAgendaItemToEntityWorkflow(agendaItemID);
                }
                catch (Exception e)
                {
                    WriteErrorMessage(e);
                    WriteErrorMessage($"Unable to start workflow instance for agenda item: '{agendaItem.Title}' with id: {agendaItem.Id};",
                        nameof(AddAgendaItemToWorkflow));
                }
            }
        }

        /// <summary>
        /// The same type id literal is used in IsAgendaItemInWorkflow, so the two must match for
        /// the already-in-workflow check to see items added here.
        /// </summary>
        private void AddAgendaItemToEntityWorkflow(long agendaItemID)
        {
            // If the agenda item is already in workflow, return
            if (IsAgendaItemInWorkflow(agendaItemID))
            {
                return;
            }

            //Add a new workitem to workflow, based off the agenda item
            RoutableEntityItem content = RoutableEntityItem.FromTypeIdAndId(_session, 25957L, agendaItemID);
            StartWorkflowInstance(content);
        }

        /// <summary>
        /// Resolves the workflow service from ServiceProvider on each call and adds the work item
        /// to its life cycles.
        /// </summary>
        private void StartWorkflowInstance(IWorkItem content)
        {
            ServiceProvider
                .GetRequiredService<IWorkflowService>()
                .AddWorkItemToLifeCycles(_session, content);
        }

        /// <summary>
        /// An item counts as in workflow when the queue provider returns at least one queue for it.
        /// </summary>
        public bool IsAgendaItemInWorkflow(long agendaItemID)
        {
            IQueueProvider queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            RoutableEntityItem item = RoutableEntityItem.FromTypeIdAndId(_session, 25957L, agendaItemID);
            return queueProvider.GetQueuesForItem(_session.DataSourceName, item).Any();
        }

        /// <summary>
        /// The items are resolved once and then checked in order: a single source meeting must be
        /// found, both meetings must pass validation, and the user must have copy privileges.
        /// Nothing is copied unless all three pass. A privilege failure throws with the message
        /// from the check, and any other failure throws a fixed message. The privilege check also
        /// decides whether form attachments are copied.
        /// </summary>
        public AgendaItemCollection CopyAgendaItems(IEnumerable<long> itemIdList, long destMeetingId, long destSectionId, HistoryType historyType, AttachmentCopyOptions attachmentOptions)
        {
            // ToList materializes the converted items, so the source lookup, the privilege check
            // and the copy all work on the same list without enumerating it again.
            var agendaItemsToCopy = CovertItemIdListtoAgendaItemList(itemIdList).ToList();

            if (TryGetSourceMeetingIdForItemCopy(agendaItemsToCopy, out long sourceMeetingId) &&
                AreMeetingsValidForCopy(sourceMeetingId, destMeetingId))
            {
                if (UserHasCopyPrivileges(destMeetingId, destSectionId, agendaItemsToCopy, sourceMeetingId, out bool copyFormAttachments, out string errorMsg))
                {
                    return CopyAgendaItemsInternal(agendaItemsToCopy, destMeetingId, destSectionId, copyFormAttachments, historyType, attachmentOptions);
                }

                throw new InvalidOperationException(errorMsg);
            }

            throw new InvalidOperationException("Invalid copy source or destination");
        }
    }
}
