/*
 * Wraps a task's ITaskConfiguration in typed properties for a task that creates child work items:
 * the queue the parent transitions to, the life cycle and queue the children enter, and two on/off
 * flags. Each property reads and writes through a registered TaskConfigurationProperty via the
 * base GetValue and SetValue, not through fields of this class. Setting ChildLifeCycleID runs a
 * changed callback that resets ChildQueueID to ItemID.None, so a previously chosen queue does not
 * stay paired with a different life cycle.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using TaskConfigurationBase = Meldanix.Common.Core.Workflow.Tasks.TaskConfigurationBase;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    public class ChildWorkItemsConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Registered with no explicit default; the validation service reports an error when this
        /// ID does not exist in the repository, and the report service always lists it.
        /// </summary>
        public static readonly TaskConfigurationProperty TransitionParentToQueueIDProperty =
            TaskConfigurationProperty.Register(nameof(TransitionParentToQueueID), typeof(ItemID),
                typeof(ChildWorkItemsConfiguration));

        /// <summary>
        /// Defaults to a life-cycle ID with database ID 0, which the report and validation services
        /// treat as a separate case that relies on ChildQueueID instead of a specific life cycle;
        /// the changed callback clears ChildQueueID on every change.
        /// </summary>
        public static readonly TaskConfigurationProperty ChildLifeCycleIDProperty =
            TaskConfigurationProperty.Register(nameof(ChildLifeCycleID), typeof(ItemID),
                typeof(ChildWorkItemsConfiguration), 
                new ItemID(RepositoryItemType.LifeCycle,0),
                new TaskConfigurationPropertySettings
                {
                    ChangedCallback = (config, prop, oldVal, newVal) =>
                        ((ChildWorkItemsConfiguration)config).ChildQueueID = ItemID.None
                });

        public static readonly TaskConfigurationProperty ChildQueueIDProperty =
            TaskConfigurationProperty.Register(nameof(ChildQueueID), typeof(ItemID),
                typeof(ChildWorkItemsConfiguration));

        /// <summary>
        /// This flag and the one below default to false, so a configuration that never set them
        /// reads as false.
        /// </summary>
        public static readonly TaskConfigurationProperty DeleteExistingChildWorkItemsProperty =
            TaskConfigurationProperty.Register(nameof(DeleteExistingChildWorkItems), typeof(bool), typeof(ChildWorkItemsConfiguration), 
                defaultValue: false);

        public static readonly TaskConfigurationProperty CopyPersistPropBagToChildWorkItemsProperty =
            TaskConfigurationProperty.Register(nameof(CopyPersistPropBagToChildWorkItems), typeof(bool), typeof(ChildWorkItemsConfiguration),
                defaultValue: false);

        /// <summary>
        /// Keeps no state of its own beyond what the base holds, so the report and validation
        /// services build a fresh wrapper over args.Configuration whenever they need typed access.
        /// </summary>
        public ChildWorkItemsConfiguration(ITaskConfiguration configuration) : base(configuration)
        {
        }

        public ItemID TransitionParentToQueueID
        {
            get { return (ItemID)GetValue(TransitionParentToQueueIDProperty); }
            set { SetValue(TransitionParentToQueueIDProperty, value); }
        }

        public ItemID ChildLifeCycleID
        {
            get { return (ItemID)GetValue(ChildLifeCycleIDProperty); }
            set { SetValue(ChildLifeCycleIDProperty, value); }
        }

        public ItemID ChildQueueID
        {
            get { return (ItemID)GetValue(ChildQueueIDProperty); }
            set { SetValue(ChildQueueIDProperty, value); }
        }

        public bool DeleteExistingChildWorkItems
        {
            get { return (bool)GetValue(DeleteExistingChildWorkItemsProperty); }
            set { SetValue(DeleteExistingChildWorkItemsProperty, value); }
        }

        public bool CopyPersistPropBagToChildWorkItems
        {
            get { return (bool)GetValue(CopyPersistPropBagToChildWorkItemsProperty); }
            set { SetValue(CopyPersistPropBagToChildWorkItemsProperty, value); }
        }

        /// <summary>
        /// The wrapper is thrown away after the set, because the value is written through SetValue
        /// into the configuration passed in.
        /// </summary>
        public static void SetDefaultConfiguration(ITaskConfiguration configuration)
        {
            var config = new ChildWorkItemsConfiguration(configuration);
            config.ChildLifeCycleID = ItemID.None;
        }
    }
}
