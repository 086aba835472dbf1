/*
 * Holds one boolean setting and moves it to and from the stored task-type configuration under a
 * single key. ReadOverride copies the stored value into the property when the key is present.
 * WriteOverride always writes the current value back under the same key, so a read followed by a
 * write keeps the value.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Tasks
{
    namespace Rules
    {
        namespace IsChildWorkItem
        {
            public class TaskConfiguration
                : TaskConfigurationBase
            {
                #region Configuration Object Properties

                /// <summary>
                /// Starts false, and stays false after a read that finds no stored value.
                /// </summary>
                private bool _useParentItemForTasks;

                #endregion Configuration Object Properties

                #region Constructors

                public TaskConfiguration()
                {
                    //// No parent itemTask explicitly requested, therefore no defaults, do not need to do anything here
                }

                #endregion Constructors

                #region Public Properties - Configuration

                public bool UseParentItemForTasks
                {
                    get { return _useParentItemForTasks; }
                    set { SetField(ref _useParentItemForTasks, value); }
                }

                #endregion Public Properties - Configuration

                #region TaskConfigurationBaseOverrides

                protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
                {
                    Guard.VerifyArgumentNotNull(reader, "reader");

                    // TryGetValue guards the assignment, so a missing key leaves the property as
                    // it was.
                    if (reader.TryGetValue(TaskConfigurationConstants.UseParentItemForTasks, out bool useParentItemForTasks))
                        UseParentItemForTasks = useParentItemForTasks;
                }

                protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
                {
                    Guard.VerifyArgumentNotNull(writer, "writer");

                    // Written every time, so the key is present after any write even when the
                    // value is false.
                    writer.Set(TaskConfigurationConstants.UseParentItemForTasks, UseParentItemForTasks);
                }

                #endregion TaskConfigurationBaseOverrides

                /// <summary>
                /// ReadOverride and WriteOverride share these key names, so changing one stops
                /// stored configuration from being read under the old name.
                /// </summary>
                private static class TaskConfigurationConstants
                {
                    public const string UseParentItemForTasks = "UseParentItemForTasks";
                }
            }
        }
    }
}
