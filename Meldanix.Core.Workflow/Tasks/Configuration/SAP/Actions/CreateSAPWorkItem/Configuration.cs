/*
 * Converts the SAP create-work-item action's settings between their serialized form and
 * TaskConfiguration. ReadOverride turns a stored UrlID number into a Keyword ItemID under
 * ContentServerID, copies the two SAP type strings, and always sets Flags. WriteOverride reverses
 * this, writing UrlID only when the content server ID is nonzero.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem
{
    public class Configuration : GenericTaskConfigurationBase
    {
        /// <inheritdoc />
        protected override void ReadOverride(
          ITaskConfigurationSerializationContext ctx,
          ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            // A UrlID of 0 or less leaves ContentServerID unset; for example, UrlID 42 becomes a
            // Keyword ItemID with ID 42.
            if (reader.TryGetValue("UrlID", out long urlId) && urlId > 0L)
                TaskConfiguration.Set("ContentServerID", new ItemID(RepositoryItemType.Keyword, urlId));
            // A null value that is read back is stored as an empty string, so later reads of this
            // key never return null.
            if (reader.TryGetValue("SAPObjectType", out string objectType))
                TaskConfiguration.Set("SAPObjectType", objectType ?? string.Empty);
            if (reader.TryGetValue("SAPDocumentType", out string documentType))
                TaskConfiguration.Set("SAPDocumentType", documentType ?? string.Empty);
            // Flags is always written to TaskConfiguration, falling back to 0 when it is absent
            // from the reader.
            if (!reader.TryGetValue("Flags", out long flags))
                flags = 0;
            TaskConfiguration.Set("Flags", flags);
        }

        /// <inheritdoc />
        protected override void WriteOverride(
          ITaskConfigurationSerializationContext ctx,
          ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            // A content server ID of 0 writes no UrlID, which matches ReadOverride skipping values
            // that are not greater than 0.
            if (TaskConfiguration.TryGetValue("ContentServerID", out IItemID contentServer) && contentServer.ID != 0L)
                writer.Set("UrlID", contentServer.ID);
            if (TaskConfiguration.TryGetValue("SAPObjectType", out string objectType))
                writer.Set("SAPObjectType", objectType);
            if (TaskConfiguration.TryGetValue("SAPDocumentType", out string documentType))
                writer.Set("SAPDocumentType", documentType);
            // Flags is always written, as 0 when missing, so a later ReadOverride always finds it.
            if (!TaskConfiguration.TryGetValue("Flags", out long flags))
                flags = 0;
            writer.Set("Flags", flags);
        }
    }
}
