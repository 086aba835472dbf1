/*
 * Holds a list of per-property settings and stores them as one combined action configuration.
 * ReadOverride reads the stored action as a single ITaskConfiguration, has the serialization
 * context split it into one configuration per setting, and wraps each in a
 * SetPropertyValueTaskConfiguration. WriteOverride runs the reverse path: each setting converts
 * itself into a fresh configuration, the context merges these into one, and the result is written
 * back with the base class property bag type. SplitTaskConfiguration is a local, array-based form
 * of the split step that builds settings directly from parallel array values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

using SetPropertyValueTask = Meldanix.Workflow.Tasks;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.SetMultiplePropertyValues
{
    /// <summary>
    /// Concrete task configuration for the Set Multiple Property Values task.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Starts as an empty sequence, so WriteOverride on a new instance merges zero
        /// configurations.
        /// </summary>
        private IEnumerable<SetPropertyValueTask.SetPropertyValueTaskConfiguration> _setPropertyValueTaskConfigurations =
                                                                                       Enumerable.Empty<SetPropertyValueTask.SetPropertyValueTaskConfiguration>();
        /// <summary>
        /// Gets or sets the <see cref="SetPropertyValueTask.SetPropertyValueTaskConfiguration"/> objects
        /// for this instance.
        /// </summary>
        public IEnumerable<SetPropertyValueTask.SetPropertyValueTaskConfiguration> PropertySettingConfigurations
        {
            get => _setPropertyValueTaskConfigurations;
            set => SetField(ref _setPropertyValueTaskConfigurations, value);
        }
        #endregion Properties

        #region ITxoCommonTaskConfiguration methods.

        /// <summary>
        /// Implement reading the given reader.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="reader">The reader to get configuration info from.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // The reader must be usable as ITaskTypeConfigurationInternalReader, because the whole
            // stored action is read as one ITaskConfiguration rather than key by key.
            ITaskConfiguration configuration = ((ITaskTypeConfigurationInternalReader)GetReaderAs<ITaskTypeConfigurationInternalReader>(reader)).ReadAsTaskConfiguration();

            // The factory gives the context a new empty configuration for each item it splits out;
            // how the split is done is left to the context.
            IEnumerable<ITaskConfiguration> taskConfigurations = ctx.SplitSingleIntoMultiple(configuration,
                                                                                                () => ctx.CreateTaskConfiguration() );
            
            List<SetPropertyValueTask.SetPropertyValueTaskConfiguration> configurations = new List<SetPropertyValueTask.SetPropertyValueTaskConfiguration>();
            
            foreach (ITaskConfiguration taskConfiguration in taskConfigurations)
            {
                configurations.Add(new SetPropertyValueTask.SetPropertyValueTaskConfiguration(
                    taskConfiguration));
            }

            // The new list replaces the previous settings entirely rather than being appended to
            // them.
            PropertySettingConfigurations = configurations;
        }

        /// <summary>
        /// Implement writing to the given writer.
        /// </summary>
        /// <param name="ctx">Service Provider</param>
        /// <param name="writer">The reader to get configuration info from.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            ITaskTypeConfigurationInternalWriter internalWriter = (ITaskTypeConfigurationInternalWriter)
                                                                    GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            List<ITaskConfiguration> configurations = new List<ITaskConfiguration>();            
            foreach (SetPropertyValueTask.SetPropertyValueTaskConfiguration propSetting in PropertySettingConfigurations)
            {
                // Each setting writes into its own fresh configuration, so their keys cannot
                // overwrite one another before MergeMultipleIntoSingle combines them.
                ITaskConfiguration configuration = ctx.CreateTaskConfiguration();
                propSetting.ConvertToStudioTaskConfiguration(ctx, configuration);
                configurations.Add(configuration);
            }

            ITaskConfiguration combinedConfiguration = ctx.CreateTaskConfiguration();
            ctx.MergeMultipleIntoSingle(configurations, combinedConfiguration);

            // The merged configuration is written in one call, and then the base class property
            // bag type is set on the same writer.
            internalWriter.WriteFromTaskConfiguration(combinedConfiguration, Enumerable.Empty<string>());
            internalWriter.SetPropertyBagType(PropertyBagType);
        }

        private static IEnumerable<SetPropertyValueTask.SetPropertyValueTaskConfiguration> 
                SplitTaskConfiguration(ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Maps each key whose value is an array to that array. Entries with non-array values
            // are dropped from the result.
            Dictionary<string, Array> arrayList = new Dictionary<string,Array>();
            // -1 means no array has been seen yet. If no array is found, the loop below runs zero
            // times and an empty list is returned.
            int multipleCount = -1;
            foreach (KeyValuePair<string, object> config in configuration)
            {
                Array array = config.Value as Array;
                if (array != null)
                {
                    // The first array sets the count, and every later array must match it. For
                    // example, A = [x, y] and B = [1, 2] give a count of 2, while adding C = [p]
                    // throws.
                    if (multipleCount == -1)
                    {
                        multipleCount = array.Length;
                    }
                    else if (multipleCount != array.Length)
                    {
                        throw new Exception(
                            "Unable to split task configuration as it contains properties with different array lengths");
                    }
                    arrayList.Add(config.Key, array);
                }
            }

            List<SetPropertyValueTask.SetPropertyValueTaskConfiguration> toReturn = 
                new List<SetPropertyValueTask.SetPropertyValueTaskConfiguration>();
            // Builds one settings dictionary per index, taking element i from every array.
            // Continuing the example, index 0 gives {A: x, B: 1} and index 1 gives {A: y, B: 2}.
            for (int i = 0; i < multipleCount; ++i)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                foreach (KeyValuePair<string, Array> element in arrayList)
                {
                    parameters[element.Key] = element.Value.GetValue(i);
                }

                SetPropertyValueTask.SetPropertyValueTaskConfiguration taskConfig =
                    new SetPropertyValueTask.SetPropertyValueTaskConfiguration(parameters);
                toReturn.Add(taskConfig);
            }

            return toReturn;
        }

        #endregion
    }
}
