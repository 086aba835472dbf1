/*
 * Holds the two settings of the set-property-to-repository-value task, a repository value ID and a
 * property name, and moves them between the task's stored form and the Studio configuration.
 * Reading, in both ReadOverride and ConvertFromStudio, copies a key only when the source has it,
 * so an absent key leaves the current value as it was. WriteOverride skips an ID of zero or below
 * and a blank name. ConvertToStudio writes any non-zero ID and always writes the name.
 */
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.SetPropertyToRepositoryValue
{
    /// <summary>
    /// Represents the setting for the set property to repository value task
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Zero, the default, means no repository value is chosen; both write paths leave the key
        /// out when the ID is 0.
        /// </summary>
        private long _repValueID = default;
        private string? _propertyName = default;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// This is the repository value ID of the repo value being referenced to get the repo value to set the property.
        /// </summary>
        public long RepositoryValueID
        {
            get => _repValueID;
            set => SetField(ref _repValueID, value);
        }

        /// <summary>
        /// Represents the name of the property to set the value to.
        /// </summary>
        public string? PropertyName
        {
            get => _propertyName;
            set => SetField(ref _propertyName, value);
        }

        /// <inheritdoc/>
        protected override void ReadOverride(Configuration.ITaskConfigurationSerializationContext? ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            if (reader.TryGetValue(TaskConfigurationConstants.RepositoryValueID, out IItemID? repValueID))
            {
                // The stored entry is an item ID; only its numeric ID is kept, and the ID type is
                // supplied again when writing.
                RepositoryValueID = repValueID!.ID;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.PropertyName, out string? value))
            {
                PropertyName = value;
            }
        }

        /// <inheritdoc/>
        protected override void WriteOverride(Configuration.ITaskConfigurationSerializationContext? ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Only positive IDs are written; for zero or a negative ID the key stays absent, so a
            // later read keeps the default 0.
            if (RepositoryValueID > 0L)
            {
                writer.Set(TaskConfigurationConstants.RepositoryValueID, IDType.WFRepositoryValue, RepositoryValueID);
            }

            // A null, empty or whitespace-only name is not written at all.
            if (!string.IsNullOrWhiteSpace(PropertyName))
            {
                writer.Set(TaskConfigurationConstants.PropertyName, PropertyName);
            }
        }

        /// <inheritdoc/>
        protected override void ConvertFromStudioTaskConfigurationOverride(Configuration.ITaskConfigurationSerializationContext? ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (configuration.TryGetValue(TaskConfigurationConstants.RepositoryValueID, out IItemID? repValueID))
            {
                RepositoryValueID = repValueID!.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string? value))
            {
                PropertyName = value;
            }
        }

        /// <inheritdoc/>
        protected override void ConvertToStudioTaskConfigurationOverride(Configuration.ITaskConfigurationSerializationContext? ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Unlike WriteOverride, any non-zero ID, negative included, is passed to Studio,
            // wrapped as an item ID built through the context; that is why ctx is verified above.
            if (RepositoryValueID != 0L)
            {
                configuration.Set(TaskConfigurationConstants.RepositoryValueID, ctx!.ItemID.Create(IDType.WFRepositoryValue, RepositoryValueID));
            }

            // The name key is always set here, with null becoming an empty string.
            configuration.Set(TaskConfigurationConstants.PropertyName, PropertyName ?? string.Empty);
        }

        /// <summary>
        /// Key names shared by reading, writing and both Studio conversions, so every direction
        /// uses the same keys.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string PropertyName = "PropertyName";
            public const string RepositoryValueID = "RepositoryValueID";
        }
    }
}
