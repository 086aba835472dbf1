/*
 * Converts the agenda-item task's stored settings between plain numeric IDs and typed item IDs
 * when the task configuration is read and written. ReadOverride lets the base class read first,
 * then walks a snapshot of TaskConfiguration and replaces numeric values with ItemID values whose
 * repository type depends on the key and on a companion "Get...From" setting. WriteOverride runs
 * the base writer and then sends those typed IDs to the writer with a matching IDType. It hands
 * the mapped fields to WriteItemIDToConfiguration and the attribute-backed attachment settings to
 * WriteAttachementToConfiguration. Both directions test the same key names and companion settings,
 * so a key handled on one side needs matching handling on the other.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem;

/// <summary>
/// The configuration information for this task.
/// </summary>
/// <remarks>This task reads and writes the information.</remarks>
public class Configuration : GenericTaskConfigurationBase
{
    public Configuration()
    {
    }
    /// <summary>
    /// Reads the task information from the provided configuration.
    /// </summary>
    /// <param name="ctx">The task serialization context.</param>
    /// <param name="reader">The task configuration reader.</param>
    /// <remarks>This method reads task values that need repository information.</remarks>
    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
        Guard.VerifyArgumentNotNull(reader, "reader");
        // The base read runs before the loop so that the translation below sees whatever the base
        // class has placed in TaskConfiguration.
        base.ReadOverride(ctx, reader);

        // The loop works on an array snapshot, so the Set calls below change TaskConfiguration
        // without altering the sequence being enumerated.
        var config = TaskConfiguration.ToArray();
        //Translate all the IDs from long or IItemID
        foreach (KeyValuePair<string, object> kvp in config)
        {
            // IndexOf greater than zero matches any key that contains "KeyType" after its first
            // character, e.g. "ItemOrderKeyType" (index 9), but not a key that starts with it.
            // Only values already of type long are wrapped; any other value is left as read.
            if (kvp.Key.IndexOf("KeyType") > 0)
            {
                if (kvp.Value is long idLong)
                {
                    TaskConfiguration.Set(kvp.Key, new ItemID(RepositoryItemType.KeywordType, idLong));
                }
            }
            else if (kvp.Key.CompareTo("AgendaFormId") == 0)
            {
                //Skipping the non-default case happening on Export Between Environment scenario!
                if (TaskConfiguration.ContainsKey("AgendaFormType"))
                {
                    MappingInfo.AMFormTypeEnum formType;
                    // The form ID becomes a UnityForm ItemID only when AgendaFormType parses to
                    // UnityForm; for any other form type the stored value is left unchanged.
                    Enum<MappingInfo.AMFormTypeEnum>.TryParse(TaskConfiguration["AgendaFormType"].ToString(), out formType);
                    if (formType == MappingInfo.AMFormTypeEnum.UnityForm)
                    {
                        long idLong;
                        // Convert.ToString accepts a value held as a number or as text, and
                        // Convert.ToString of null gives an empty string; anything that does not
                        // parse as a long is stored as ID 0.
                        if (!long.TryParse(Convert.ToString(kvp.Value), out idLong))
                        {
                            idLong = 0;
                        }
                        TaskConfiguration.Set(kvp.Key, new ItemID(RepositoryItemType.UnityForm, idLong));
                    }
                }
            }
            else if (kvp.Key.CompareTo("AgendaItemTypeValue") == 0 || kvp.Key.CompareTo("UnityAgendaItemTypeValue") == 0)
            {
                // The legacy and Unity keys share this branch and differ only in which companion
                // setting names the source, e.g. "UnityAgendaItemTypeValue" reads
                // "GetUnityAgendaItemTypeFrom".
                string sourceConfigName = kvp.Key == "UnityAgendaItemTypeValue" ? "GetUnityAgendaItemTypeFrom" : "GetAgendaItemTypeFrom";
                MappingInfo.enumMapTo sourceType;
                Enum<MappingInfo.enumMapTo>.TryParse(TaskConfiguration[sourceConfigName].ToString(), out sourceType);
                // Only constant and keyword-type sources hold repository IDs; for every other
                // source the value stays as read. A keyword-type source yields a KeywordType ID,
                // and a constant source yields an AgendaItemType ID.
                if (sourceType == MappingInfo.enumMapTo.Const || sourceType == MappingInfo.enumMapTo.KeywordType)
                {
                    var idType = sourceType == MappingInfo.enumMapTo.KeywordType
                                    ? RepositoryItemType.KeywordType
                                    : RepositoryItemType.AgendaItemType;
                    long idLong;
                    if (!long.TryParse(Convert.ToString(kvp.Value), out idLong))
                    {
                        idLong = 0;
                    }
                    TaskConfiguration.Set(kvp.Key, new ItemID(idType, idLong));
                }
            }
            else if (kvp.Key.CompareTo("MeetingTypeValue") == 0 || kvp.Key.CompareTo("UnityMeetingTypeValue") == 0)
            {
                // This follows the same pattern as the agenda item type, except that a constant
                // source maps to AgendaMeetingType.
                string sourceConfigName = kvp.Key == "UnityMeetingTypeValue" ? "GetUnityMeetingTypeFrom" : "GetMeetingTypeFrom";
                MappingInfo.enumMapTo sourceType;
                Enum<MappingInfo.enumMapTo>.TryParse(TaskConfiguration[sourceConfigName].ToString(), out sourceType);
                if (sourceType == MappingInfo.enumMapTo.Const || sourceType == MappingInfo.enumMapTo.KeywordType)
                {
                    var idType = sourceType == MappingInfo.enumMapTo.KeywordType
                                    ? RepositoryItemType.KeywordType
                                    : RepositoryItemType.AgendaMeetingType;
                    long idLong;
                    if (!long.TryParse(Convert.ToString(kvp.Value), out idLong))
                    {
                        idLong = 0;
                    }
                    TaskConfiguration.Set(kvp.Key, new ItemID(idType, idLong));
                }
            }
            else if (kvp.Key.CompareTo("OwnerGroupValue") == 0)
            {
                // The owner group has no Unity variant, so its source is always read from
                // "GetOwnerGroupFrom", and a constant source maps to UserGroup.
                MappingInfo.enumMapTo sourceType;
                Enum<MappingInfo.enumMapTo>.TryParse(TaskConfiguration["GetOwnerGroupFrom"].ToString(),
                                                out sourceType);
                if (sourceType == MappingInfo.enumMapTo.Const || sourceType == MappingInfo.enumMapTo.KeywordType)
                {
                    var idType = sourceType == MappingInfo.enumMapTo.KeywordType
                                    ? RepositoryItemType.KeywordType
                                    : RepositoryItemType.UserGroup;
                    long idLong;
                    if (!long.TryParse(Convert.ToString(kvp.Value), out idLong))
                    {
                        idLong = 0;
                    }
                    TaskConfiguration.Set(kvp.Key, new ItemID(idType, idLong));
                }
            }
            else if (kvp.Key.CompareTo("AMConfidentialAttachmentValue") == 0)
            {
                // The companion setting is looked up in the snapshot taken before the loop, by key
                // comparison, rather than by indexing TaskConfiguration.
                var sourceAttName = config.Where(x => x.Key.CompareTo("GetConfidentialAttachmentFrom") == 0);
                if (sourceAttName.Any())
                {
                    var sourceAtt = sourceAttName.First();
                    long sourceType;
                    // The value is wrapped as an AttributeID only when the companion setting
                    // parses as the number 5; a missing companion, an unparsable one or any other
                    // number leaves the value unchanged.
                    if (long.TryParse(Convert.ToString(sourceAtt.Value), out sourceType) && sourceType == 5)
                    {
                        long idLong;
                        if (!long.TryParse(Convert.ToString(kvp.Value), out idLong))
                        {
                            idLong = 0;
                        }
                        TaskConfiguration.Set(kvp.Key, new ItemID(RepositoryItemType.AttributeID, idLong));
                    }
                }

            }
            else if (kvp.Key.CompareTo("AttachmentClosedSessionFlagValue") == 0)
            {
                // This mirrors the confidential-attachment branch for the closed-session flag and
                // uses the same test for the number 5.
                var sourceAttName = config.Where(x => x.Key.CompareTo("GetAttachmentClosedSessionFlagFrom") == 0);
                if (sourceAttName.Any())
                {
                    var sourceAtt = sourceAttName.First();
                    long sourceType;
                    if (long.TryParse(Convert.ToString(sourceAtt.Value), out sourceType) && sourceType == 5)
                    {
                        long idLong;
                        if (!long.TryParse(Convert.ToString(kvp.Value), out idLong))
                        {
                            idLong = 0;
                        }
                        TaskConfiguration.Set(kvp.Key, new ItemID(RepositoryItemType.AttributeID, idLong));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Writes the task information to the provided configuration.
    /// </summary>
    /// <param name="ctx">The task configuration context.</param>
    /// <param name="writer">The task configuration writer.</param>
    /// <remarks>This method writes task values that need repository information.</remarks>
    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
        Guard.VerifyArgumentNotNull(writer, "writer");
        // The base write runs first, and the typed IDs below are then written through the same
        // writer.
        base.WriteOverride(ctx, writer);

        //Write out all the IDs keyword type fields
        foreach (KeyValuePair<string, object> kvp in TaskConfiguration.ToArray().Where(pair => pair.Key.IndexOf("KeyType") > 0))
        {
            // Only entries that ReadOverride turned into IItemID are written. Each is written as
            // IDType.KeywordType with its numeric ID, whatever repository type the ItemID holds.
            IItemID asItemId = kvp.Value as IItemID;
            if (asItemId != null)
            {
                writer.Set(kvp.Key, IDType.KeywordType, asItemId.ID);
            }
        }

        // Unlike the read path, this writes the form ID even when AgendaFormId is missing, using
        // the ID of ItemID.None in its place.
        if (TaskConfiguration.ContainsKey("AgendaFormType"))
        {
            MappingInfo.AMFormTypeEnum formType;
            Enum<MappingInfo.AMFormTypeEnum>.TryParse(TaskConfiguration["AgendaFormType"].ToString(), out formType);
            if (formType == MappingInfo.AMFormTypeEnum.UnityForm)
            {
                IItemID formIdString;
                if (!TaskConfiguration.TryGetValue("AgendaFormId", out formIdString))
                {
                    formIdString = ItemID.None;
                }
                writer.Set("AgendaFormId", IDType.UnityForm, formIdString.ID);
            }
        }

        // At most one key of each legacy/Unity pair is written: if both are present, the legacy
        // key is written and the Unity key is skipped.
        if (TaskConfiguration.ContainsKey("AgendaItemTypeValue"))
        {
            WriteItemIDToConfiguration("AgendaItemTypeValue", "GetAgendaItemTypeFrom", ref writer);
        }
        else if (TaskConfiguration.ContainsKey("UnityAgendaItemTypeValue"))
        {
            WriteItemIDToConfiguration("UnityAgendaItemTypeValue", "GetUnityAgendaItemTypeFrom", ref writer);
        }

        if (TaskConfiguration.ContainsKey("MeetingTypeValue"))
        {
            WriteItemIDToConfiguration("MeetingTypeValue", "GetMeetingTypeFrom", ref writer);
        }
        else if (TaskConfiguration.ContainsKey("UnityMeetingTypeValue"))
        {
            WriteItemIDToConfiguration("UnityMeetingTypeValue", "GetUnityMeetingTypeFrom", ref writer);
        }

        if (TaskConfiguration.ContainsKey("OwnerGroupValue"))
        {
            WriteItemIDToConfiguration("OwnerGroupValue", "GetOwnerGroupFrom", ref writer);
        }
        // Each attachment setting is written only if its key exists;
        // WriteAttachementToConfiguration then applies the same source test that ReadOverride
        // used.
        if (TaskConfiguration.ContainsKey("AMConfidentialAttachmentValue"))
        {
            WriteAttachementToConfiguration("AMConfidentialAttachmentValue", "GetConfidentialAttachmentFrom", ref writer);
        }
        if (TaskConfiguration.ContainsKey("AttachmentClosedSessionFlagValue"))
        {
            WriteAttachementToConfiguration("AttachmentClosedSessionFlagValue", "GetAttachmentClosedSessionFlagFrom", ref writer);
        }
    }
    /// <summary>
    /// Writes an IItemId to a task configuration.
    /// </summary>
    /// <param name="propertyName">The name of the property.</param>
    /// <param name="propertySourceName">The name of the property whos value is used for the ItemType of IItemId.</param>
    /// <param name="writer">the task tewlate configuration writer.</param>
    private void WriteItemIDToConfiguration(string propertyName, string propertySourceName, ref ITaskTypeConfigurationWriter writer)
    {
        MappingInfo.enumMapTo sourceType;
        // The companion setting is indexed directly, so the caller's ContainsKey check on
        // propertyName does not cover propertySourceName.
        Enum<MappingInfo.enumMapTo>.TryParse(TaskConfiguration[propertySourceName].ToString(), out sourceType);

        // Sources other than keyword type and constant are not written, which matches ReadOverride
        // leaving those values unconverted.
        if (sourceType != MappingInfo.enumMapTo.KeywordType && sourceType != MappingInfo.enumMapTo.Const)
        {
            return;
        }

        IDType idType;
        // A keyword-type source takes precedence over the property name, e.g. OwnerGroupValue with
        // a KeywordType source is written as KeywordType, and with a Const source as UserGroup.
        if (sourceType == MappingInfo.enumMapTo.KeywordType)
        {
            idType = IDType.KeywordType;
        }
        else if (propertyName == "AgendaItemTypeValue" || propertyName == "UnityAgendaItemTypeValue")
        {
            idType = IDType.AgendaItemType;
        }
        else if (propertyName == "MeetingTypeValue" || propertyName == "UnityMeetingTypeValue")
        {
            idType = IDType.AgendaMeetingType;
        }
        else if (propertyName == "OwnerGroupValue")
        {
            idType = IDType.UserGroup;
        }
        else
        {
            // A property name that is not listed above is not written at all.
            return;
        }

        IItemID userGroupId;
        // If TryGetValue cannot supply an IItemID for the property, the ID of ItemID.None is
        // written in its place.
        if (!TaskConfiguration.TryGetValue(propertyName, out userGroupId))
        {
            userGroupId = ItemID.None;
        }
        writer.Set(propertyName, idType, userGroupId.ID);
    }

    /// <summary>
    /// Writes an attachment setting as an AttributeID only when its companion setting parses as the
    /// number 5, the same condition ReadOverride uses to convert it; otherwise nothing is written
    /// for that key.
    /// </summary>
    private void WriteAttachementToConfiguration(string propertyName, string propertySourceName, ref ITaskTypeConfigurationWriter writer)
    {
        var config = TaskConfiguration.ToArray();
        // The companion setting is found by key comparison over a fresh snapshot of
        // TaskConfiguration, and First takes the earliest match.
        var sourceAttName = config.Where(x => x.Key.CompareTo(propertySourceName) == 0);
        if (sourceAttName.Any())
        {
            var sourceAtt = sourceAttName.First();
            long sourceType;
            if (long.TryParse(Convert.ToString(sourceAtt.Value), out sourceType) && sourceType == 5)
            {
                IItemID numericID;
                if (!TaskConfiguration.TryGetValue(propertyName, out numericID))
                {
                    // When the value is missing or TryGetValue fails, the ID of ItemID.None is
                    // written so the key still appears in the output.
                    numericID = ItemID.None;
                }
                writer.Set(propertyName, IDType.AttributeID, numericID.ID);
            }
        }
    }
}
