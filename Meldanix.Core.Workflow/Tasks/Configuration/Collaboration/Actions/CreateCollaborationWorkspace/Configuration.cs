/*
 * Holds the settings of a task that creates a collaboration workspace: a template ID and a set of
 * inheritance flags, both set through the base class's SetField. ReadOverride and WriteOverride
 * move the values to and from the task-type storage, where the flags are kept under the key
 * "Flags". The two Studio conversion methods move them to and from a studio task configuration,
 * where the flags use the InheritanceOptions key and the template is wrapped as a workspace item
 * ID. A template ID of zero or less counts as unset and is neither read from nor written to the
 * task-type storage.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateCollaborationWorkspace
{
    public class Configuration : TaskConfigurationBase
    {
        private long _templateID;
        private WorkspaceInheritanceOptions _inheritanceOptions;

        public Configuration()
        {
        }

        public long TemplateID
        {
            get => _templateID;
            set => SetField(ref _templateID, value);
        }

        public WorkspaceInheritanceOptions InheritanceOptions
        {
            get => _inheritanceOptions;
            set => SetField(ref _inheritanceOptions, value);
        }

        /// <summary>
        /// Flag values combine bitwise; for example InheritUsers | InheritDocumentRights stores 6,
        /// and None (0) means nothing is inherited.
        /// </summary>
        [Flags]
        public enum WorkspaceInheritanceOptions : long
        {
            None = 0,
            InheritNotificationOptions = 1,
            InheritUsers = 2,
            InheritDocumentRights = 4,
            InheritWorkviewRights = 8,
            InheritThreadRights = 16,
            InheritMeetingRights = 32,
            InheritAdministrationRights = 64,
            AddDocument = unchecked((int)0x80000000)
        }

        /// <summary>
        /// Keys for the studio configuration; TemplateID is also used in the task-type storage.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string TemplateID = "TemplateID";
            public const string InheritanceOptions = "InheritanceOptions";
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // A stored value of 0 or less is ignored, so TemplateID keeps its current value.
            if (reader.TryGetValue(TaskConfigurationConstants.TemplateID, out long templateID) && templateID > 0)
            {
                TemplateID = templateID;
            }

            if (reader.TryGetValue("Flags", out long flags))
            {
                InheritanceOptions = (WorkspaceInheritanceOptions)flags;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            if (TemplateID > 0)
            {
                writer.Set(TaskConfigurationConstants.TemplateID, TemplateID);
            }

            writer.Set("Flags", (long)InheritanceOptions);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Only the numeric part of the item ID is kept, and unlike ReadOverride no positive
            // check is made.
            if (configuration.TryGetValue(TaskConfigurationConstants.TemplateID, out IItemID id))
            {
                TemplateID = id.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.InheritanceOptions, out long options))
            {
                InheritanceOptions = (WorkspaceInheritanceOptions)options;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (TemplateID > 0)
            {
                // The template is stored as a workspace item ID built by the context, which is why
                // ctx is checked for null.
                configuration.Set(TaskConfigurationConstants.TemplateID, ctx.ItemID.Create(IDType.Workspace, TemplateID));
            }

            configuration.Set(TaskConfigurationConstants.InheritanceOptions, (long)InheritanceOptions);
        }
    }
}
