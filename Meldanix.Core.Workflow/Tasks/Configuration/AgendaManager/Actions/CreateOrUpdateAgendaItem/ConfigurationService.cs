/*
 * Builds, defaults and saves the field mappings of the create-or-update agenda item task
 * configuration. Each mapping is read from up to three configuration properties: a get-from
 * property holding an enumMapTo value, a keyword-type property holding an ItemID, and a value
 * property holding a string or ItemID. Each is turned into a MappingInfo that goes both into an
 * ordered list and into a dictionary keyed by column number, Unity form field key or ad-hoc field
 * database ID. BuildMappingList reads the legacy or Unity set from stored configuration, while the
 * BuildDefault methods make empty entries without reading it. Save goes the other way: it clears
 * the configuration, restores a fixed set of preserved settings, copies the mappings and writes
 * each one back through SetConfigPropertiesFromMappingInfo, which takes its property names from
 * GetThreePropertyNames.
 */
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem.Models;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System;
using Meldanix.Common;
#pragma warning disable CA1873
namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem
{
    /// <summary>
    /// The instance members only set defaults and report property-bag support; all mapping work is
    /// static and needs no instance.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        /// <summary>
        /// These are the database IDs of the two ad-hoc fields that also have older, non-ad-hoc
        /// Description and RecAction properties. CreateMappingItemsForAdHocFieldsAsync falls back
        /// to those properties when the ad-hoc value is empty.
        /// </summary>
        private const long DescriptionFieldId = 2;
        private const long RecActionFieldId = 4;

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

        /// <summary>
        /// A new configuration starts with no related configuration, the legacy form type stored as
        /// its enum name string, and a form ID of 0. Save later preserves AgendaFormType and
        /// AgendaFormId across its clear.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.RelatedConfiguration = null;
            args.Configuration["AgendaFormType"] = MappingInfo.AMFormTypeEnum.LegacyForm.ToString();
            args.Configuration["AgendaFormId"] = 0;
        }

        /// <summary>
        /// Reads stored configuration into a new MappingContainer. In the Unity view only four
        /// fixed columns are considered, followed by one entry per Unity field when formFields is
        /// given; otherwise the legacy columns are read, followed by every ad-hoc field. Columns
        /// passed with insertEmptyIfNotFound true always get an entry, even when nothing is
        /// configured; the others appear only when their get-from value casts to a nonzero
        /// enumMapTo.
        /// </summary>
        public static async Task<MappingContainer> BuildMappingList(IUIService uiService, ConfigurationArgs args, bool unityView = false, IEnumerable<UnityFormField> formFields = null)
        {
            MappingContainer result = new MappingContainer();

            if (unityView)
            {
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.ClosedSession, "GetClosedSessionFrom", "ClosedSessionKeyTypeID", "ClosedSessionValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.Status, "GetStatusFrom", "StatusKeyTypeID", "StatusValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.AttachmentClosedSessionFlag, "GetAttachmentClosedSessionFlagFrom", "AttachmentClosedSessionFlagKeyTypeID", "AttachmentClosedSessionFlagValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.ConfidentialAttachment, "GetConfidentialAttachmentFrom", "AMConfidentialAttachmentKeyTypeID", "AMConfidentialAttachmentValue", false, true);

                // A null formFields skips the Unity fields entirely, leaving only those of the
                // four fixed columns that are configured.
                if (formFields != null)
                {
                    await CreateMappingItemsForUnityFieldsAsync(args, result.MappingList, result.Mappings, formFields);
                }
            }
            else
            {
                // The first four legacy columns (item type, item number, meeting type and title)
                // are created even when unconfigured, so they always have entries; the remaining
                // columns appear only when configured.
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.ItemType, "GetAgendaItemTypeFrom", "AgendaItemTypeKeyTypeID", "AgendaItemTypeValue", true, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.ItemID, "GetAgendaItemNumFrom", "AgendaItemNumKeyTypeID", "AgendaItemNumValue", true, !unityView);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.MeetingType, "GetMeetingTypeFrom", "MeetingTypeKeyTypeID", "MeetingTypeValue", true, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.ItemTitle, "GetItemTitleFrom", "ItemTitleKeyTypeID", "ItemTitleValue", true, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.ClosedSession, "GetClosedSessionFrom", "ClosedSessionKeyTypeID", "ClosedSessionValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.Minutes, "GetMinutesFrom", "MinutesKeyTypeID", "MinutesValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.Status, "GetStatusFrom", "StatusKeyTypeID", "StatusValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.Submitter, "GetSubmitterFrom", "SubmitterKeyTypeID", "SubmitterValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.TargetMeeting, "GetTargetMeetingFrom", "TargetMeetingKeyTypeID", "TargetMeetingValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.AMNumber, "GetAMNumberFrom", "AMNumberKeyTypeID", "AMNumberValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.AgItemClosedSessionFlag, "GetAIClosedSessionFlagFrom", "AIClosedSessionFlagKeyTypeID", "AIClosedSessionFlagValue", false, true);
                CreateMappingInfo(args, result.MappingList, result.Mappings, MappingInfo.enumAgendaItemCol.AttachmentClosedSessionFlag, "GetAttachmentClosedSessionFlagFrom", "AttachmentClosedSessionFlagKeyTypeID", "AttachmentClosedSessionFlagValue", false, true);

                await CreateMappingItemsForAdHocFieldsAsync(args, result.MappingList, result.Mappings);
            }

            return result;
        }

        /// <summary>
        /// Unlike CreateMappingItemsForUnityFieldsAsync, nothing is read from args.Configuration
        /// here, and each entry is built with an Invalid mapping. The out collections are always
        /// freshly created, so no collection held earlier by the caller is changed.
        /// </summary>
        public static void BuildDefaultUnityMappingList(ConfigurationArgs args, IEnumerable<UnityFormField> formFields, out List<MappingInfo> mappingList, out System.Collections.Generic.Dictionary<string, MappingInfo> mappings)
        {
            mappingList = new List<MappingInfo>();
            mappings = new System.Collections.Generic.Dictionary<string, MappingInfo>();
            foreach (UnityFormField formField in formFields)
            {
                if (formField.Type == (long)UnityFormFieldType.UnityField
                    && formField.IsRequired)
                {
                    //only load required fields with default empty mapping
                    CreateDefaultUnityMappingInfo(mappingList, mappings, formField, true);
                }
            }
        }

        /// <summary>
        /// Returns the three configuration property names for a Unity form field. Ordinary fields
        /// get names suffixed with the field key; for example, key "F1" gives GetUnityFieldFromF1,
        /// UnityFieldKeyTypeIDF1 and UnityFieldValueF1. Agenda type, meeting type and owner group
        /// fields override this with fixed names, so each of those three can be stored only once
        /// per configuration whatever its key.
        /// </summary>
        public static void GetUnityProperties(AgendaItemFormFieldType fieldSourceParam, string fieldKey, out string propGetFrom, out string propKT, out string propValue)
        {
            propGetFrom = "GetUnityFieldFrom" + fieldKey;
            propKT = "UnityFieldKeyTypeID" + fieldKey;
            propValue = "UnityFieldValue" + fieldKey;

            if (fieldSourceParam == AgendaItemFormFieldType.AgendaType)
            {
                propGetFrom = "GetUnityAgendaItemTypeFrom";
                propKT = "UnityAgendaItemTypeKeyTypeID";
                propValue = "UnityAgendaItemTypeValue";
            }
            else if (fieldSourceParam == AgendaItemFormFieldType.MeetingType)
            {
                propGetFrom = "GetUnityMeetingTypeFrom";
                propKT = "UnityMeetingTypeKeyTypeID";
                propValue = "UnityMeetingTypeValue";
            }
            else if (fieldSourceParam == AgendaItemFormFieldType.OwnerGroup)
            {
                propGetFrom = "GetOwnerGroupFrom";
                propKT = "OwnerGroupKeyTypeID";
                propValue = "OwnerGroupValue";
            }
        }

        /// <summary>
        /// Makes an unconfigured Unity entry keyed by the field key: Invalid mapping, keyword type
        /// 0, ItemID.None and an empty value. The only caller passes true, so the entry is always
        /// added.
        /// </summary>
        private static void CreateDefaultUnityMappingInfo(List<MappingInfo> mappingList, System.Collections.Generic.Dictionary<string, MappingInfo> mappings, UnityFormField formField, bool insertEmptyIfNotFound)
        {
            string propGetFrom, propKT, propValue;
            GetUnityProperties(AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(formField.FieldSourceParameter), formField.Key, out propGetFrom, out propKT, out propValue);

            MappingInfo.enumMapTo mapto = MappingInfo.enumMapTo.Invalid;
            long keytypeID = 0;
            ItemID temID = ItemID.None;
            if (insertEmptyIfNotFound || (int)mapto != 0)
            {
                MappingInfo info = new MappingInfo(formField, mapto, temID, keytypeID, string.Empty, propGetFrom, propKT, propValue);
                mappings[formField.Key] = info;
                mappingList.Add(info);
            }
        }

        /// <summary>
        /// Reads one Unity field's mapping using the names from GetUnityProperties. A KeywordType
        /// mapping keeps the keyword-type ID and shows its repository name. A Const mapping for
        /// agenda type, meeting type or owner group stores an ItemID and shows that item's name.
        /// Every other case reads a plain string value. Unlike CreateMappingInfo there is no
        /// DocumentType branch, so a DocumentType mapping here reads a string value.
        /// </summary>
        private static void CreateUnityMappingInfo(ConfigurationArgs args, List<MappingInfo> mappingList, Dictionary<string, MappingInfo> mappings, UnityFormField formField, bool insertEmptyIfNotFound)
        {
            AgendaItemFormFieldType fieldSourceParam = AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(formField.FieldSourceParameter);
            string propGetFrom, propKT, propValue;
            GetUnityProperties(fieldSourceParam, formField.Key, out propGetFrom, out propKT, out propValue);
            long getFromAsLong;

            // The return value is ignored: whatever TryGetValue leaves in getFromAsLong is cast to
            // enumMapTo, and a C# cast to an enum does not reject undefined values.
            args.Configuration.TryGetValue(propGetFrom, out getFromAsLong);
            MappingInfo.enumMapTo mapto = (MappingInfo.enumMapTo)getFromAsLong;
            string strVal = string.Empty;
            long keytypeID = 0;
            ItemID temID;
            if (mapto == MappingInfo.enumMapTo.KeywordType)
            {
                if (args.Configuration.TryGetValue(propKT, out temID))
                {
                    keytypeID = temID.DatabaseID;
                    RepositoryItem tempItem = null;
                    // If the ItemID does not resolve to a repository item, the displayed value
                    // stays empty while keytypeID still holds the stored ID.
                    if (args.Repository.TryGetRepositoryItem(temID, out tempItem))
                    {
                        strVal = tempItem.Name;
                    }
                }
            }
            else if (mapto == MappingInfo.enumMapTo.Const)
            {
                if (fieldSourceParam == AgendaItemFormFieldType.AgendaType ||
                    fieldSourceParam == AgendaItemFormFieldType.MeetingType ||
                    fieldSourceParam == AgendaItemFormFieldType.OwnerGroup)
                {
                    args.Configuration.TryGetValue(propValue, out temID);
                    // An owner group whose DatabaseID is 0 is shown as the localized everyone
                    // group instead of being looked up in the repository; temID still keeps the
                    // stored ID.
                    if (temID.DatabaseID == 0 && fieldSourceParam == AgendaItemFormFieldType.OwnerGroup)
                    {
                        strVal = Strings.GetString("STR_RC_WF_AGENDA_USER_GROUP_EVERYONE");
                    }
                    else
                    {
                        RepositoryItem tempItem = null;
                        if (args.Repository.TryGetRepositoryItem(temID, out tempItem))
                        {
                            strVal = tempItem.Name;
                        }
                    }
                }
                else
                {
                    args.Configuration.TryGetValue(propValue, out strVal);
                    temID = ItemID.None;
                }
            }
            else
            {
                args.Configuration.TryGetValue(propValue, out strVal);
                temID = ItemID.None;
            }

            // Optional fields appear only when a nonzero mapping was read. Required fields are
            // always added, even when unconfigured, because CreateMappingItemsForUnityFieldsAsync
            // passes IsRequired here.
            if (insertEmptyIfNotFound || (int)mapto != 0)
            {
                MappingInfo info = new MappingInfo(formField, mapto, temID, keytypeID, strVal, propGetFrom, propKT, propValue);
                mappings[formField.Key] = info;
                mappingList.Add(info);
            }
        }

        /// <summary>
        /// Creates the four always-present legacy columns as empty Invalid mappings without reading
        /// stored configuration; BuildDefaultUnityMappingList is the Unity counterpart.
        /// </summary>
        public static void BuildDefaultLegacyMappingList(ConfigurationArgs args, out List<MappingInfo> mappingList, out Dictionary<string, MappingInfo> mappings)
        {
            mappingList = new List<MappingInfo>();
            mappings = new Dictionary<string, MappingInfo>();
            CreateDefaultMappingInfo(mappingList, mappings, MappingInfo.enumAgendaItemCol.ItemType, "GetAgendaItemTypeFrom", "AgendaItemTypeKeyTypeID", "AgendaItemTypeValue", true);
            CreateDefaultMappingInfo(mappingList, mappings, MappingInfo.enumAgendaItemCol.ItemID, "GetAgendaItemNumFrom", "AgendaItemNumKeyTypeID", "AgendaItemNumValue", true);
            CreateDefaultMappingInfo(mappingList, mappings, MappingInfo.enumAgendaItemCol.MeetingType, "GetMeetingTypeFrom", "MeetingTypeKeyTypeID", "MeetingTypeValue", true);
            CreateDefaultMappingInfo(mappingList, mappings, MappingInfo.enumAgendaItemCol.ItemTitle, "GetItemTitleFrom", "ItemTitleKeyTypeID", "ItemTitleValue", true);
        }

        /// <summary>
        /// Reads one fixed agenda item column from the three named properties. KeywordType keeps
        /// the stored keyword-type ID and resolves its name for display. Const for the agenda item
        /// type and meeting type values, and DocumentType, read an ItemID from the value property
        /// and resolve its name. Anything else, including other Const columns, reads the value
        /// property as a string and uses ItemID.None. With includeInList false the entry would go
        /// only into the dictionary, but every call in this file passes true.
        /// </summary>
        private static void CreateMappingInfo(ConfigurationArgs args, List<MappingInfo> mappingList, Dictionary<string, MappingInfo> mappings, MappingInfo.enumAgendaItemCol col, string propGetFrom, string propKT, string propValue, bool insertEmptyIfNotFound, bool includeInList = true)
        {
            long getFromAsLong;
            args.Configuration.TryGetValue(propGetFrom, out getFromAsLong);
            MappingInfo.enumMapTo mapto = (MappingInfo.enumMapTo)getFromAsLong;
            string strVal = string.Empty;
            long keytypeID = 0;
            ItemID temID;
            if (mapto == MappingInfo.enumMapTo.KeywordType)
            {
                // When the keyword-type property is missing, keytypeID stays 0 and the value stays
                // empty.
                if (args.Configuration.TryGetValue(propKT, out temID))
                {
                    keytypeID = temID.DatabaseID;
                    RepositoryItem tempItem = null;
                    if (args.Repository.TryGetRepositoryItem(temID, out tempItem))
                    {
                        strVal = tempItem.Name;
                    }
                }
            }
            else if (mapto == MappingInfo.enumMapTo.Const &&
                     (string.Equals("AgendaItemTypeValue", propValue, StringComparison.CurrentCulture) ||
                      string.Equals("MeetingTypeValue", propValue, StringComparison.CurrentCulture)))
            {
                args.Configuration.TryGetValue(propValue, out temID);
                RepositoryItem tempItem = null;
                if (args.Repository.TryGetRepositoryItem(temID, out tempItem))
                {
                    strVal = tempItem.Name;
                }
            }
            else if (mapto == MappingInfo.enumMapTo.DocumentType)
            {
                args.Configuration.TryGetValue(propValue, out temID);
                RepositoryItem tempItem = null;
                if (args.Repository.TryGetRepositoryItem(temID, out tempItem))
                {
                    strVal = tempItem.Name;
                }
            }
            else
            {
                args.Configuration.TryGetValue(propValue, out strVal);
                temID = ItemID.None;
            }

            // Entries whose mapping reads as 0 and which insertEmptyIfNotFound does not force are
            // left out of both collections.
            if (insertEmptyIfNotFound || (int)mapto != 0)
            {
                MappingInfo info = new MappingInfo(col, mapto, temID, keytypeID, strVal, propGetFrom, propKT, propValue);
                // The key is the column's numeric value as text; for example, a column whose value
                // is 3 is stored under "3". Because this assigns by indexer, a later entry with
                // the same key replaces this one in the dictionary while the list keeps both.
                mappings[((long)col).ToString()] = info;
                if (includeInList)
                {
                    mappingList.Add(info);
                }
            }
        }

        /// <summary>
        /// Has the same shape as CreateMappingInfo but never reads configuration: the entry is
        /// Invalid, empty and uses ItemID.None. Every caller passes true, so the entry is always
        /// added.
        /// </summary>
        private static void CreateDefaultMappingInfo(List<MappingInfo> mappingList, System.Collections.Generic.Dictionary<string, MappingInfo> mappings, MappingInfo.enumAgendaItemCol col, string propGetFrom, string propKT, string propValue, bool insertEmptyIfNotFound)
        {
            MappingInfo.enumMapTo mapto = MappingInfo.enumMapTo.Invalid;
            string strVal = string.Empty;
            long keytypeID = 0;
            ItemID temID = ItemID.None;
            if (insertEmptyIfNotFound || (int)mapto != 0)
            {
                MappingInfo info = new MappingInfo(col, mapto, temID, keytypeID, strVal, propGetFrom, propKT, propValue);
                mappings[((long)col).ToString()] = info;
                mappingList.Add(info);
            }
        }

        // Create mapping items for adhoc fields
        private static async Task CreateMappingItemsForAdHocFieldsAsync(ConfigurationArgs args, List<MappingInfo> mappingList, Dictionary<string, MappingInfo> mappings)
        {
            // Loads every repository item of type UnityFormFieldType and builds one entry for each
            // item whose get-from value is nonzero. Property names are the fixed prefixes plus the
            // item's database ID; for example, ID 12 gives GetAdHocFieldFrom12 and
            // AdHocFieldKeyTypeID12, and AdHocFieldValue12 when no keyword type is stored.
            IEnumerable<RepositoryItem> adHocFieldList = (await args.Repository.GetRepositoryItemsAsync(RepositoryItemType.UnityFormFieldType)).Cast<RepositoryItem>();
            foreach (RepositoryItem textType in adHocFieldList)
            {
                //Attach property KeyType
                String propGetFrom = String.Format("{0}{1}", "GetAdHocFieldFrom", textType.ID.DatabaseID);
                string propKT = string.Empty;
                string propValue = string.Empty;
                // The out parameter of TryGetValue below replaces this initial value.
                ItemID temID = new ItemID(RepositoryItemType.UnityFormFieldType, 0);
                long getFromAsLong;
                args.Configuration.TryGetValue(propGetFrom, out getFromAsLong);
                propKT = String.Format("{0}{1}", "AdHocFieldKeyTypeID", textType.ID.DatabaseID);
                long keytypeID = 0;
                string strVal = string.Empty;
                // A stored keyword-type ID takes precedence. propValue is set only when that ID is
                // absent, so entries read through a keyword type carry an empty value-property
                // name.
                if (args.Configuration.TryGetValue(propKT, out temID))
                {
                    keytypeID = temID.DatabaseID;
                    // The lookup casts to the concrete Repository type to use its async method. A
                    // null result means the ID did not resolve, and the displayed value stays
                    // empty.
                    RepositoryItem tempItem = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(temID, CancellationToken.None);
                    if (tempItem != null)
                    {
                        strVal = tempItem.Name;
                    }
                }
                else
                {
                    // value on this property is type string
                    propValue = String.Format("{0}{1}", "AdHocFieldValue", textType.ID.DatabaseID);
                    args.Configuration.TryGetValue(propValue, out strVal);
                }
                // Ad-Hoc Fields: Description and RecAction will be given again ! 
                if (textType.ID.DatabaseID == DescriptionFieldId || textType.ID.DatabaseID == RecActionFieldId)
                {
                    // For ID 2 or 4 with no value, both the get-from value and the keyword type or
                    // string are re-read from the older properties; for example, ID 2 uses
                    // GetDescriptionFrom, DescriptionKeyTypeID and DescriptionValue. The
                    // MappingInfo built below still carries the ad-hoc property names.
                    if (Meldanix.StringUtils.IsNullOrEmpty(strVal)) // is null or empty
                    {
                        string legacyGetFrom = (textType.ID.DatabaseID == DescriptionFieldId) ? "GetDescriptionFrom" : "GetRecActionFrom";
                        string legacyKT = (textType.ID.DatabaseID == DescriptionFieldId) ? "DescriptionKeyTypeID" : "RecActionKeyTypeID";
                        string legacyValue = (textType.ID.DatabaseID == DescriptionFieldId) ? "DescriptionValue" : "RecActionValue";

                        // This overwrites the ad-hoc get-from value, so the legacy setting decides
                        // whether the entry is created.
                        args.Configuration.TryGetValue(legacyGetFrom, out getFromAsLong);
                        keytypeID = 0;
                        if (args.Configuration.TryGetValue(legacyKT, out temID))
                        {
                            keytypeID = temID.DatabaseID;
                            RepositoryItem tempItem = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(temID, CancellationToken.None);
                            if (tempItem != null)
                            {
                                strVal = tempItem.Name;
                            }
                        }
                        else
                        {
                            // value on this property is type string
                            args.Configuration.TryGetValue(legacyValue, out strVal);
                        }
                    }
                }
                // Only fields with a nonzero get-from value are added. There is no
                // insertEmptyIfNotFound here, so unconfigured ad-hoc fields never appear.
                if (getFromAsLong != 0)
                {
                    MappingInfo.enumMapTo mapto = (MappingInfo.enumMapTo)getFromAsLong;
                    MappingInfo info = new MappingInfo(textType.ID.DatabaseID, textType.Name, mapto, temID, keytypeID, strVal, propGetFrom, propKT, propValue);
                    mappings[textType.ID.DatabaseID.ToString()] = info;
                    mappingList.Add(info);
                }
            }
        }

        /// <summary>
        /// Builds the mapping list as well as creates the associated mappings dictionary 
        /// </summary>
        /// <param name="args"></param>
        /// <param name="mappingList"></param>
        /// <param name="mappings"></param>
        /// <param name="formFields">The fields in the form.  Passed in for performance gains</param>
        private static async Task CreateMappingItemsForUnityFieldsAsync(ConfigurationArgs args, List<MappingInfo> mappingList, Dictionary<string, MappingInfo> mappings, IEnumerable<UnityFormField> formFields)
        {
            foreach (UnityFormField formField in formFields)
            {
                // Only UnityField-type fields get entries. IsRequired is passed as
                // insertEmptyIfNotFound, so required fields always appear and optional ones only
                // when configured.
                if (formField.Type == (long)UnityFormFieldType.UnityField)
                {
                    CreateUnityMappingInfo(args, mappingList, mappings, formField, formField.IsRequired);
                }
            }
        }

        /// <summary>
        /// Writes one mapping back into config. Types outside 1 to 5 are skipped and write nothing.
        /// Otherwise the get-from property receives the type as a long, and one more property
        /// receives either the ItemID or the string, depending on the type. For example, a
        /// KeywordType mapping writes its type under the get-from name and its ItemID under the
        /// keyword-type name, and writes no value property.
        /// </summary>
        public static void SetConfigPropertiesFromMappingInfo(ITaskConfiguration config, MappingInfo info)
        {
            string propGetFromName, propKeyTypeName, propValueName;
            GetThreePropertyNames(info, out propGetFromName, out propKeyTypeName, out propValueName);

            if ((int)info.Type < 1 ||
                (int)info.Type > 5)
                return;

            config.Set(propGetFromName, (long)info.Type);
            switch (info.Type)
            {
                case MappingInfo.enumMapTo.Const:
                    // Columns 1 and 4 and the three Unity selector field types store the ItemID;
                    // for the Unity field types this matches the ItemID that
                    // CreateUnityMappingInfo reads back. Every other Const mapping is stored as a
                    // string.
                    if (info.AgItemColumn == 1 ||
                        info.AgItemColumn == 4 ||
                        info.FieldSourceParameter == AgendaItemFormFieldType.AgendaType ||
                        info.FieldSourceParameter == AgendaItemFormFieldType.MeetingType ||
                        info.FieldSourceParameter == AgendaItemFormFieldType.OwnerGroup)
                    {
                        config.Set(propValueName, info.ItemID);
                    }
                    else // string
                    {
                        config.Set(propValueName, info.Value);
                    }
                    break;
                // Property and Field mappings store their text under the value property and leave
                // the keyword-type property unwritten.
                case MappingInfo.enumMapTo.Property:
                case MappingInfo.enumMapTo.Field:
                    config.Set(propValueName, info.Value);
                    break;
                case MappingInfo.enumMapTo.KeywordType:
                    config.Set(propKeyTypeName, info.ItemID);
                    break;
                // DocumentType stores the ItemID under the value property, the same property
                // CreateMappingInfo reads it from.
                case MappingInfo.enumMapTo.DocumentType:
                    config.Set(propValueName, info.ItemID);
                    break;
            }

        }

        /// <summary>
        /// Resolves the three names for a mapping. An entry in MappingInfo.PropertyNames for the
        /// column wins, and any name still empty falls back to the name stored on the MappingInfo
        /// itself, one name at a time. For entries without a table entry, this yields the names
        /// built by GetUnityProperties or from the ad-hoc database ID.
        /// </summary>
        public static void GetThreePropertyNames(MappingInfo info, out string propGetFromName, out string propKeyTypeName, out string propValueName)
        {
            propGetFromName = string.Empty;
            propKeyTypeName = string.Empty;
            propValueName = string.Empty;

            if (MappingInfo.PropertyNames.ContainsKey(info.AgItemColumn))
            {
                propGetFromName = MappingInfo.PropertyNames[info.AgItemColumn].getFromProperty;
                propKeyTypeName = MappingInfo.PropertyNames[info.AgItemColumn].keyTypeProperty;
                propValueName = MappingInfo.PropertyNames[info.AgItemColumn].valueProperty;
            }
            if (propGetFromName.Length < 1)
                propGetFromName = info.GetFromPropertypName;
            if (propKeyTypeName.Length < 1)
                propKeyTypeName = info.KeyTypePropertypName;
            if (propValueName.Length < 1)
                propValueName = info.ValuePropertypName;
        }

        /// <summary>
        /// Empties dest and fills it under the same keys with new MappingInfo objects built from
        /// each source value, so dest entries are separate objects from source's. Duplicate keys
        /// cannot occur, because dest is cleared first and the source keys are unique.
        /// </summary>
        public static void CopyMappings(System.Collections.Generic.Dictionary<string, MappingInfo> source,
                                        System.Collections.Generic.Dictionary<string, MappingInfo> dest)
        {
            dest.Clear();
            foreach (KeyValuePair<string, MappingInfo> mappingInfo in source)
            {
                dest.Add(mappingInfo.Key, new MappingInfo(mappingInfo.Value));
            }
        }
        /// <summary>
        /// Saves list of mappings to task configuration then saves the list of mappings 
        /// </summary>
        /// <param name="args">Configuration arguments holding the task config to save to</param>
        /// <param name="source">List of items sent to dialog</param>
        /// <param name="dest">List of items resulting from dialog</param>
        public static void Save(ConfigurationArgs args, Dictionary<string, MappingInfo> source, Dictionary<string, MappingInfo> dest)
        {
            //Preserve
            ItemID itemOrderKT;
            // These five settings lie outside the mappings and are read first because Clear below
            // removes every property. Each gets an absent default, so it can be skipped or written
            // when it is restored.
            if (!args.Configuration.TryGetValue("ItemOrderKeyType", out itemOrderKT))
            {
                itemOrderKT = ItemID.None;
            }
            //Preserve
            string storeProp;
            if (!args.Configuration.TryGetValue("StoreAgendaItemProp", out storeProp))
            {
                storeProp = String.Empty;
            }
            //Preserve
            bool attachOrig;
            if (!args.Configuration.TryGetValue("AttachOriginalDocument", out attachOrig))
            {
                attachOrig = false;
            }
            //Preserve
            string AMFormType;
            if (!args.Configuration.TryGetValue("AgendaFormType", out AMFormType))
            {
                AMFormType = null;
            }
            //Preserve
            ItemID AMFormId;
            if (!args.Configuration.TryGetValue("AgendaFormId", out AMFormId))
            {
                AMFormId = ItemID.None;
            }

            // Keep a copy of the related configuration so it survives the clear below.
            TaskConfigurationImpl configImpl = (TaskConfigurationImpl)args.Configuration;
            // The null-conditional call means a missing related configuration is restored as null.
            IRelatedTaskConfiguration currentRelatedConfiguration = configImpl.RelatedConfiguration?.Clone();

            // After this, only the settings restored below and the properties written by
            // SaveMappings remain. Any other property is gone, including the mapping properties of
            // entries that are not in source.
            args.Configuration.Clear();
            //Reset additional config values consumed by the dialog

            // Reset the related config after the clear
            configImpl.RelatedConfiguration = currentRelatedConfiguration;

            if (itemOrderKT != ItemID.None)
            {
                args.Configuration.Set("ItemOrderKeyType", itemOrderKT);
            }

            if (storeProp.Length > 0)
            {
                args.Configuration.Set("StoreAgendaItemProp", storeProp);
            }

            // AttachOriginalDocument is always written, as false when it was absent; the other
            // preserved settings are written only when present, and the store property only when
            // it is non-empty.
            args.Configuration.Set("AttachOriginalDocument", attachOrig);

            if (AMFormType != null)
            {
                args.Configuration.Set("AgendaFormType", AMFormType);
            }

            if (AMFormId != ItemID.None)
            {
                args.Configuration.Set("AgendaFormId", AMFormId);
            }
            //Replace (copy) the old mappings with the new.
            CopyMappings(source, dest);
            //Need to walk through each one and save them to 
            //the task configuration object
            SaveMappings(args, dest);
        }

        /// <summary>
        /// Writes each entry through SetConfigPropertiesFromMappingInfo in dictionary enumeration
        /// order; entries with types outside 1 to 5 write nothing.
        /// </summary>
        public static void SaveMappings(ConfigurationArgs args, System.Collections.Generic.Dictionary<string, MappingInfo> mappings)
        {
            foreach (KeyValuePair<string, MappingInfo> info in mappings)
            {
                SetConfigPropertiesFromMappingInfo(args.Configuration, info.Value);
            }
        }
    }
}
#pragma warning restore CA1873
