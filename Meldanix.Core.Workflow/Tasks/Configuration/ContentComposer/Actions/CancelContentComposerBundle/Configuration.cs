/*
 * Holds the settings of the action that cancels a content composer bundle: the composer profile's
 * numeric ID and the name of the property that gives the bundle ID. ReadOverride and WriteOverride
 * move both values between these properties and the task-type storage, under the keys from
 * PropertyNames.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using TaskConfigurationBase = Meldanix.Workflow.Tasks.TaskConfigurationBase;
using Meldanix.Workflow.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.CancelContentComposerBundle
{
    public class Configuration : TaskConfigurationBase
    {
        private long _composerProfileId;
        private string _bundlePropertyName;

        public Configuration()
        {
        }

        public long ComposerProfileId
        {
            get => _composerProfileId;
            set => SetField(ref _composerProfileId, value);
        }

        public string BundlePropertyName
        {
            get => _bundlePropertyName;
            set => SetField(ref _bundlePropertyName, value);
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // The profile is stored as an item ID, but only its numeric ID is kept; a missing key
            // leaves the current value.
            if (reader.TryGetValue(PropertyNamesBase.CCProfileID, out IItemID composerProfileId))
            {
                ComposerProfileId = composerProfileId.ID;
            }

            if (reader.TryGetValue(PropertyNames.BundleIdPropertyName, out string bundleId))
            {
                BundlePropertyName = bundleId;
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            // Both values are written even when unset; the profile number is typed back as a
            // content composer profile ID.
            writer.Set(PropertyNamesBase.CCProfileID, IDType.ContentComposerProfile, ComposerProfileId);
            writer.Set(PropertyNames.BundleIdPropertyName, BundlePropertyName);
        }
    }
}
