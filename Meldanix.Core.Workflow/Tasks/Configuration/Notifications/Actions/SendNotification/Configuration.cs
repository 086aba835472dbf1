/*
 * Converts a send-notification action's stored settings to and from the task configuration bag.
 * ReadOverride turns the stored task type into an attachment type and copies column values and
 * named values into TaskConfiguration. WriteOverride goes the other way: it picks the task type
 * from AttachmentType and writes the same keys back. The notification list, flags and note type
 * live in table columns, reached through the internal reader and writer; the other settings are
 * named values. Optional keys are guarded, so an absent value becomes empty, false or zero, or is
 * left unset.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SendNotification
{
    /// <summary>
    /// Holds one action's notification settings in the inherited TaskConfiguration bag. The two
    /// overrides must agree on key names and value types, because Write reads back exactly what
    /// Read stored, for example Include Current Document as a long and IncludeThisDocument as a
    /// bool.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        /// <summary>
        /// Fills TaskConfiguration from the stored form and requires a non-null reader. The reader
        /// is cast to the internal reader because only that interface gives the task type and the
        /// row columns.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Set before the branches so that every task type leaves a bool under this key; only
            // the current-document and report branches overwrite it.
            TaskConfiguration.Set("IncludeThisDocument", false);
            // Task types that match none of the branches below keep NoAttachment.
            var attachmentType = NotificationAttachmentType.NoAttachment;

            if (internalReader.GetTaskType<ActionType>() == ActionType.NotificationWithPreprocessedOnBaseDocumentsAttachment)
            {
                attachmentType = NotificationAttachmentType.AttachDocuments;
            }
            else if (internalReader.GetTaskType<ActionType>() == ActionType.NotificationWithPreprocessedSingleDocumentPageListAttachment)
            {
                attachmentType = NotificationAttachmentType.AttachCurrentDocument;

                // Related configuration is carried only for the current-document type, and Write
                // restores it only in the matching branch.
                TaskConfiguration.RelatedConfiguration = reader.GetRelatedConfiguration();
                // A missing value counts as 0 and any nonzero value means true, so a stored 5
                // reads as true and is written back as 1.
                if (!reader.TryGetValue("Include Current Document", out long includeDoc))
                {
                    includeDoc = 0L;
                }
                TaskConfiguration.Set("IncludeThisDocument", includeDoc != 0L);
            }
            else if(internalReader.GetTaskType<ActionType>() == ActionType.SendNotificationWithReport)
            {
                attachmentType = NotificationAttachmentType.AttachReportNames;

                // Only a positive folder number becomes an ItemID. A value of 0, or a missing
                // value, leaves FolderType unset, and Write then stores 0.
                if(reader.TryGetValue("Folder Type", out long folderTypeNum) && folderTypeNum > 0)
                {
                    TaskConfiguration.Set("FolderType", (IItemID)new ItemID(RepositoryItemType.ExternalSource, folderTypeNum));
                }

                if (!reader.TryGetValue("Include Current Document", out long incDoc))
                {
                    incDoc = 0L;
                }
                TaskConfiguration.Set("IncludeThisDocument", incDoc != 0L);
            }
            
            // Stored as a long because Write reads it back as a long before casting it to the
            // enum.
            TaskConfiguration.Set("AttachmentType", (long)attachmentType);
            // A notification list number of 0 or less leaves Notification unset, so Write then
            // leaves the column alone.
            long notiListNum = internalReader.ReadColumn(action.Columns.NOTILISTNUM);
            if (notiListNum > 0)
            {
                TaskConfiguration.Set("Notification", (IItemID)new ItemID(RepositoryItemType.Notification, notiListNum));
            }

            // Whether the PropertyName value is present decides IsNotificationFromProp, whatever
            // its content; a null value is stored as empty.
            if (reader.TryGetValue("PropertyName", out string propertyName))
            {
                TaskConfiguration.Set("IsNotificationFromProp", true);
                TaskConfiguration.Set("NotificationPropertyName", propertyName ?? string.Empty);
            }
            else
            {
                TaskConfiguration.Set("IsNotificationFromProp", false);
            }


            // The three column values are copied without checks. The note type number is kept
            // under the key Priority.
            long flags2 = internalReader.ReadColumn(action.Columns.FLAGS2);
            TaskConfiguration.Set("Flags2", flags2);

            long noteType = internalReader.ReadColumn(action.Columns.NOTETYPENUM);
            TaskConfiguration.Set("Priority", noteType);

            long flags = internalReader.ReadColumn(action.Columns.FLAGS);
            TaskConfiguration.Set("Flags", flags);

            // The sender address and its property name always get a string key, empty when absent,
            // so Write never finds them missing after a Read.
            if (!reader.TryGetValue("SenderAddress", out string senderAddressConfig))
            {
                senderAddressConfig = string.Empty;
            }

            TaskConfiguration.Set("SenderAddress", senderAddressConfig);

            if (!reader.TryGetValue("SenderAddressProperty", out string senderAddressProperty))
            {
                senderAddressProperty = string.Empty;
            }

            TaskConfiguration.Set("SenderAddressProperty", senderAddressProperty);

            // A keyword id of 0 or less leaves SenderAddressKeyword unset.
            if (reader.TryGetValue("SenderAddressKeyword", out long senderAddressKeyword) && senderAddressKeyword > 0)
            {
                TaskConfiguration.Set("SenderAddressKeyword", (IItemID)new ItemID(RepositoryItemType.Keyword, senderAddressKeyword));
            }

            // An LCID of 0 is treated as not set, and the key stays absent.
            if (reader.TryGetValue("LCID", out long lcid) && lcid != 0L)
            {
                TaskConfiguration.Set("LCID", lcid);
            }

            if (!reader.TryGetValue("IsLangFromProperty", out bool isLangFromProperty))
            {
                isLangFromProperty = false;
            }

            TaskConfiguration.Set("IsLangFromProperty", isLangFromProperty);

            if (!reader.TryGetValue("LangPropertyName", out string languagePropertyName))
            {
                languagePropertyName = string.Empty;
            }

            // Names that are empty or only whitespace are dropped, so LangPropertyName exists only
            // when it holds real text.
            if (!String.IsNullOrWhiteSpace(languagePropertyName))
            {
                TaskConfiguration.Set("LangPropertyName", languagePropertyName ?? string.Empty);
            }

            if (!reader.TryGetValue("SaveDistributionID", out bool saveDistributionId))
            {
                saveDistributionId = false;
            }

            TaskConfiguration.Set("SaveDistributionID", saveDistributionId);

            if (!reader.TryGetValue("UsePropertyName", out bool usePropName))
            {
                usePropName = false;
            }
            TaskConfiguration.Set("UsePropertyName", usePropName);

            if (!reader.TryGetValue("PropertyNameKey", out string propNameKey))
            {
                propNameKey = string.Empty;
            }

            // Same rule as for LangPropertyName: a blank key is not stored.
            if (!String.IsNullOrWhiteSpace(propNameKey))
            {
                TaskConfiguration.Set("PropertyNameKey", propNameKey);
            }

            // Stored as a Keyword ItemID, and only for positive ids.
            if (reader.TryGetValue("KeywordTypeID", out long distIDKeyword) && distIDKeyword > 0)
            {
                TaskConfiguration.Set("KeywordTypeID", (IItemID)new ItemID(RepositoryItemType.Keyword, distIDKeyword));
            }

            // The property bag type is kept on the object, not in the bag, and is read after all
            // the other settings.
            PropertyBagType = reader.GetPropertyBagType();
        }

        /// <summary>
        /// Writes TaskConfiguration back to the stored form and requires a non-null writer. The
        /// attachment type decides the task type, and the current-document and report types also
        /// write their own values.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            long configAttachmentType = 0L;
            // A missing AttachmentType leaves 0, which is cast to the enum. A value that matches
            // no branch sets no task type here.
            TaskConfiguration.TryGetValue("AttachmentType", out configAttachmentType);

            NotificationAttachmentType attachmentType = (NotificationAttachmentType)configAttachmentType;
            if (attachmentType == NotificationAttachmentType.NoAttachment)
            {
                internalWriter.SetTaskType(ActionType.NotificationWithPreprocessedAttachment);
            }
            else if (attachmentType == NotificationAttachmentType.AttachDocuments)
            {
                internalWriter.SetTaskType(ActionType.NotificationWithPreprocessedOnBaseDocumentsAttachment);
            }
            else if (attachmentType == NotificationAttachmentType.AttachCurrentDocument)
            {
                internalWriter.SetTaskType(ActionType.NotificationWithPreprocessedSingleDocumentPageListAttachment);
                writer.SetRelatedConfiguration(TaskConfiguration.RelatedConfiguration);

                bool includeDocument = false;
                TaskConfiguration.TryGetValue("IncludeThisDocument", out includeDocument);
                // The bool is stored as 1 or 0, the same long form that Read expects.
                writer.Set("Include Current Document", includeDocument ? 1L : 0L);
            }
            else if(attachmentType == NotificationAttachmentType.AttachReportNames)
            {
                internalWriter.SetTaskType(ActionType.SendNotificationWithReport);
                long folderTypeNum = 0;

                // An absent FolderType is written as 0, which Read treats as no folder.
                if (TaskConfiguration.TryGetValue("FolderType", out IItemID folderType))
                {
                    folderTypeNum = folderType.ID;
                }

                writer.Set("Folder Type", folderTypeNum);
                bool includeDocument = false;
                TaskConfiguration.TryGetValue("IncludeThisDocument", out includeDocument);
                writer.Set("Include Current Document", includeDocument ? 1L : 0L);
            }

            // The notification column is written only when Read found a positive list number.
            if (TaskConfiguration.TryGetValue("Notification", out IItemID notificationConfig))
            {
                internalWriter.WriteColumn(action.Columns.NOTILISTNUM, notificationConfig.ID);
            }

            // Runs only when the flag is true. The indexer then needs NotificationPropertyName,
            // which Read always stores together with a true flag.
            if (TaskConfiguration.TryGetValue("IsNotificationFromProp", out bool isNotiFromProp) && isNotiFromProp == true)
            {
                writer.Set("PropertyName", (String)TaskConfiguration["NotificationPropertyName"]);
            }

            long flags2 = 0L;
            TaskConfiguration.TryGetValue("Flags2", out flags2);

            bool trimAttach = FlagUtility.IsFlagSet(flags2, ActionFlags2.TrimAttachment);
            flags2 = FlagUtility.SetFlag(flags2, ActionFlags2.TrimAttachment, trimAttach);

            bool conRenameAttach = FlagUtility.IsFlagSet(flags2, ActionFlags2.ConsecutiveRename);
            flags2 = FlagUtility.SetFlag(flags2, ActionFlags2.ConsecutiveRename, conRenameAttach);

            // Flags2 and Priority are written even when absent, as 0; Flags is written only when
            // present.
            internalWriter.WriteColumn(action.Columns.FLAGS2, flags2);

            long flags = 0L;
            if (TaskConfiguration.TryGetValue("Flags", out flags))
            {
                internalWriter.WriteColumn(action.Columns.FLAGS, flags);
            }

            long configPriority = 0L;
            TaskConfiguration.TryGetValue("Priority", out configPriority);
            internalWriter.WriteColumn(action.Columns.NOTETYPENUM, configPriority);

            string senderAddress = string.Empty;
            TaskConfiguration.TryGetValue("SenderAddress", out senderAddress);
            // May write empty strings; after a Read these keys are never absent.
            writer.Set("SenderAddress", senderAddress);

            string senderAddressProperty = string.Empty;
            TaskConfiguration.TryGetValue("SenderAddressProperty", out senderAddressProperty);
            writer.Set("SenderAddressProperty", senderAddressProperty);

            // Written when the id is 0 or more, whereas Read stores only positive ids.
            if (TaskConfiguration.TryGetValue("SenderAddressKeyword", out IItemID senderAddrKeyword) && senderAddrKeyword.ID >= 0L)
            {
                writer.Set("SenderAddressKeyword", senderAddrKeyword.ID);
            }

            // Each setting from here on is written only if it is present in the bag, so a key that
            // Read left out stays out.
            if (TaskConfiguration.TryGetValue("LCID", out long lcid))
            {
                writer.Set("LCID", lcid);
            }

            if (TaskConfiguration.TryGetValue("IsLangFromProperty", out bool isLangFromProperty))
            {
                writer.Set("IsLangFromProperty", isLangFromProperty);
            }

            // Blank names are not written, matching the filter in Read.
            if (TaskConfiguration.TryGetValue("LangPropertyName", out string languagePropertyName) && !string.IsNullOrWhiteSpace(languagePropertyName))
            {
                writer.Set("LangPropertyName", languagePropertyName);
            }

            if (TaskConfiguration.TryGetValue("SaveDistributionID", out bool saveDistributionID))
            {
                writer.Set("SaveDistributionID", saveDistributionID);
            }

            if (TaskConfiguration.TryGetValue("UsePropertyName", out bool usePropName))
            {
                writer.Set("UsePropertyName", usePropName);
            }

            string propNameKey = string.Empty;
            if (TaskConfiguration.TryGetValue("PropertyNameKey", out propNameKey) && !string.IsNullOrWhiteSpace(propNameKey))
            {
                writer.Set("PropertyNameKey", propNameKey);
            }

            // Only the numeric id is written; Read wraps it again as a Keyword ItemID.
            IItemID keywordType = ItemID.None;
            if (TaskConfiguration.TryGetValue("KeywordTypeID", out keywordType))
            {
                writer.Set("KeywordTypeID", keywordType.ID);
            }

            // The bag's WFPropertyBagType is written, not the PropertyBagType property that Read
            // sets.
            writer.SetPropertyBagType(TaskConfiguration.WFPropertyBagType);
        }
    }
}
