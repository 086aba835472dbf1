/*
 * Holds the settings of an action that moves an item between workflow queues: a lifecycle, a
 * source queue, a destination queue, and whether user assignments are removed. Each queue is
 * either a fixed queue ID or the name of a property that supplies one, chosen by its
 * Is...FromProperty flag. ReadOverride and WriteOverride map these settings to the STATENUMFROM,
 * STATENUMTO, FLAGS and SCOPE columns and to property bag entries. The Studio conversions use the
 * keys in TaskConfigurationConstants. A LifeCycleID of 0 means no specific lifecycle and maps to
 * the Studio "all" item.
 */
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.TransitionItem
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Studio configuration keys. The two flag keys are stored under shorter names than their
        /// constant names.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string LifeCycleID = "LifeCycleID";
            public const string SourceQueueID = "SourceQueueID";
            public const string DestQueueID = "DestQueueID";
            public const string DestQueuePropertyName = "DestQueuePropertyName";
            public const string SourceQueuePropertyName = "SourceQueuePropertyName";
            public const string RemoveUserAssignments = "RemoveUserAssignments";
            public const string IsSourceQueueFromProperty = "IsFromQFromProp";
            public const string IsDestQueueFromProperty = "IsToQFromProp";
        }

        /// <summary>The stored names of the settings, for the configuration services.</summary>
        public const string LifeCycleID_FieldName = TaskConfigurationConstants.LifeCycleID;
        public const string SourceQueueID_FieldName = TaskConfigurationConstants.SourceQueueID;
        public const string SourceQueuePropertyName_FieldName = TaskConfigurationConstants.SourceQueuePropertyName;
        public const string DestQueueID_FieldName = TaskConfigurationConstants.DestQueueID;
        public const string DestQueuePropertyName_FieldName = TaskConfigurationConstants.DestQueuePropertyName;
        public const string RemoveUserAssignments_FieldName = TaskConfigurationConstants.RemoveUserAssignments;
        public const string IsFromQFromPropFieldName = TaskConfigurationConstants.IsSourceQueueFromProperty;
        public const string IsToQFromPropFieldName = TaskConfigurationConstants.IsDestQueueFromProperty;

        /// <summary>
        /// Zero means no lifecycle is set. ReadOverride tries to derive a lifecycle from the queues
        /// while this is still zero.
        /// </summary>
        private long _lifeCycleID;
        private long _sourceQueueID;
        private string _sourceQueuePropertyName;
        /// <summary>
        /// When true, _sourceQueuePropertyName applies and _sourceQueueID is not written to the
        /// row. The destination pair of fields works the same way.
        /// </summary>
        private bool _isSourceQueueFromProperty;
        private long _destinationQueueID;
        private string _destinationQueuePropertyName;
        private bool _isDestiniationQueueFromProperty;
        private bool _removeUserAssignments;

        public TaskConfiguration()
        {
        }

        public long LifeCycleID
        {
            get { return _lifeCycleID; }
            set { SetField(ref _lifeCycleID, value); }
        }

        public long SourceQueueID
        {
            get { return _sourceQueueID; }
            set { SetField(ref _sourceQueueID, value); }
        }

        public string SourceQueuePropertyName
        {
            get { return _sourceQueuePropertyName; }
            set { SetField(ref _sourceQueuePropertyName, value); }
        }

        public bool IsSourceQueueFromProperty
        {
            get { return _isSourceQueueFromProperty; }
            set { SetField(ref _isSourceQueueFromProperty, value); }
        }

        public long DestinationQueueID
        {
            get { return _destinationQueueID; }
            set { SetField(ref _destinationQueueID, value); }
        }

        public string DestinationQueuePropertyName
        {
            get { return _destinationQueuePropertyName; }
            set { SetField(ref _destinationQueuePropertyName, value); }
        }

        public bool IsDestinationQueueFromProperty
        {
            get { return _isDestiniationQueueFromProperty; }
            set { SetField(ref _isDestiniationQueueFromProperty, value); }
        }

        public bool RemoveUserAssignments
        {
            get { return _removeUserAssignments; }
            set { SetField(ref _removeUserAssignments, value); }
        }
        
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Get "release from" state
            string fromQPropertyName;
            // The mode comes solely from whether a "FromQueueProperty" bag entry exists. In
            // property mode SourceQueueID is not read and keeps its earlier value.
            IsSourceQueueFromProperty = reader.TryGetValue("FromQueueProperty",
                out fromQPropertyName);
            if (IsSourceQueueFromProperty)
            {
                SourceQueuePropertyName = fromQPropertyName;
            }
            else
            {
                SourceQueueID = internalReader.ReadColumn<long>(action.Columns.STATENUMFROM);
            }

            // Get "destination" state
            string toQPropertyName;
            IsDestinationQueueFromProperty = reader.TryGetValue("ToQueueProperty", out toQPropertyName);
            if (IsDestinationQueueFromProperty)
            {
                DestinationQueuePropertyName = toQPropertyName;
            }
            else
            {
                DestinationQueueID = internalReader.ReadColumn<long>(action.Columns.STATENUMTO);
            }

            // Get LifeCycle ID
            IItemID lifeCyclePropertyNameOrID;
            long lifeCycleID;
            // When we have a property name configured, we try to save off the 
            // lifecycle, so that we have a hint to where to search for...
            if (reader.TryGetValue("LifeCycleProperty", out lifeCyclePropertyNameOrID))
            {
                // The entry is tried first as an IItemID and then as a plain long. WriteOverride
                // stores it as a long.
                LifeCycleID = lifeCyclePropertyNameOrID.ID;
            }
            else if (reader.TryGetValue("LifeCycleProperty", out lifeCycleID))
            {
                LifeCycleID = lifeCycleID;
            }

            if (LifeCycleID == 0)
            {
                // If we're pointed at a queue directly, we can try to default the lifecycle to the
                // known lifecycle
                long queueLifeCycleID;
                // A fixed destination queue is looked up first. The source queue is looked up only
                // when the destination comes from a property, so a failed destination lookup is
                // not followed by a source lookup.
                if (!IsDestinationQueueFromProperty)
                {
                    if (internalReader.TryGetQueueLifeCycleID(DestinationQueueID, out queueLifeCycleID))
                    {
                        LifeCycleID = queueLifeCycleID;
                    }
                }
                else if (!IsSourceQueueFromProperty && internalReader.TryGetQueueLifeCycleID(SourceQueueID, out queueLifeCycleID))
                {
                    LifeCycleID = queueLifeCycleID;
                }
            }

            // If we don't have any other option, give us the "any" option...
            if (LifeCycleID == 0 && !IsSourceQueueFromProperty && !IsDestinationQueueFromProperty)
            {
                // Reached only when both queues are fixed and no lifecycle was found, for example
                // after a failed destination lookup. The SCOPE column then supplies the value,
                // which may itself be 0.
                LifeCycleID = internalReader.ReadColumn<long>(action.Columns.SCOPE);
            }

            long flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);
            // Only the DisplaySeparate bit of the flags value decides RemoveUserAssignments.
            RemoveUserAssignments = FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            var internalWriter = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // The lifecycle goes into the bag only in property mode and only when positive. When
            // both queues are fixed, ReadOverride derives it again from a queue or the SCOPE
            // column.
            if (IsSourceQueueFromProperty || IsDestinationQueueFromProperty)
            {
                if (LifeCycleID > 0)
                {
                    writer.Set("LifeCycleProperty", LifeCycleID);
                }
            }

            if (IsSourceQueueFromProperty)
            {
                writer.Set("FromQueueProperty",
                    SourceQueuePropertyName ?? string.Empty);
            }
            else
            {
                // A fixed queue ID is written even when it is zero; the destination queue is
                // handled the same way.
                internalWriter.WriteColumn(action.Columns.STATENUMFROM, SourceQueueID);
            }

            if (IsDestinationQueueFromProperty)
            {
                writer.Set("ToQueueProperty",
                    DestinationQueuePropertyName ?? string.Empty);
            }
            else
            {
                internalWriter.WriteColumn(action.Columns.STATENUMTO, DestinationQueueID);
            }

            // Written on every save regardless of queue modes. ReadOverride maps it back by
            // testing ActionFlags.DisplaySeparate.
            internalWriter.WriteColumn(action.Columns.FLAGS,
                RemoveUserAssignments ? 0x10L : 0x0L);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            // LifeCycle
            {
                IItemID lifeCycleOrAll;
                if (configuration.TryGetValue(TransitionItem.TaskConfiguration.TaskConfigurationConstants.LifeCycleID, out lifeCycleOrAll))
                {
                    // The Studio "all" item becomes 0, the same value the Studio export turns back
                    // into ctx.ItemID.All. A missing key leaves LifeCycleID unchanged.
                    LifeCycleID = lifeCycleOrAll.IsAll ? 0 : lifeCycleOrAll.ID;
                }
            }            

            // Source Queue
            {
                IItemID sourceQueue;
                if (configuration.TryGetValue(TransitionItem.TaskConfiguration.TaskConfigurationConstants.SourceQueueID, out sourceQueue))
                {
                    // The queue ID is taken whenever it is present, even in property mode, so the
                    // ID and the property name can both be held at once.
                    SourceQueueID = sourceQueue.ID;
                }

                bool isFrom;
                // A missing flag key counts as false, whereas missing IDs leave the current values
                // in place. The property name is read only when the flag is true, and the
                // destination queue follows the same steps.
                if (configuration.TryGetValue(TransitionItem.TaskConfiguration.TaskConfigurationConstants.IsSourceQueueFromProperty, out isFrom)
                    && isFrom)
                {
                    IsSourceQueueFromProperty = true;
                    string fromProperty;
                    if (configuration.TryGetValue(TransitionItem.TaskConfiguration.TaskConfigurationConstants.SourceQueuePropertyName, out fromProperty))
                    {
                        SourceQueuePropertyName = fromProperty;
                    }
                }
                else
                {
                    IsSourceQueueFromProperty = false;
                }
            }

            // Destination Queue
            {
                IItemID destQueue;
                if (configuration.TryGetValue(TransitionItem.TaskConfiguration.TaskConfigurationConstants.DestQueueID, out destQueue))
                {
                    DestinationQueueID = destQueue.ID;
                }

                bool isTo;
                if (configuration.TryGetValue(TransitionItem.TaskConfiguration.TaskConfigurationConstants.IsDestQueueFromProperty, out isTo)
                    && isTo)
                {
                    IsDestinationQueueFromProperty = true;
                    string toProperty;
                    if (configuration.TryGetValue(TransitionItem.TaskConfiguration.TaskConfigurationConstants.DestQueuePropertyName, out toProperty))
                    {
                        DestinationQueuePropertyName = toProperty;
                    }
                }
                else
                {
                    IsDestinationQueueFromProperty = false;
                }
            }

            {
                bool removeUserAssignments;
                // Left unchanged when the key is missing.
                if (configuration.TryGetValue(TransitionItem.TaskConfiguration.TaskConfigurationConstants.RemoveUserAssignments, out removeUserAssignments))
                {
                    RemoveUserAssignments = removeUserAssignments;
                }
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // LifeCycle
            if (LifeCycleID == 0)
            {
                // Zero is exported as the "all" item rather than as an ID of 0.
                configuration.Set(TransitionItem.TaskConfiguration.TaskConfigurationConstants.LifeCycleID, ctx.ItemID.All);
            }
            else
            {
                configuration.Set(TransitionItem.TaskConfiguration.TaskConfigurationConstants.LifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
            }

            // Source Queue
            configuration.Set(TransitionItem.TaskConfiguration.TaskConfigurationConstants.IsSourceQueueFromProperty, IsSourceQueueFromProperty);
            // The flag key is always written before this check. The name is written only when it
            // contains non-whitespace text. The fixed ID is written only outside property mode,
            // even when it is 0.
            if (IsSourceQueueFromProperty)
            {
                if (!string.IsNullOrWhiteSpace(SourceQueuePropertyName))
                {
                    configuration.Set(TransitionItem.TaskConfiguration.TaskConfigurationConstants.SourceQueuePropertyName,
                        SourceQueuePropertyName);
                }
            }
            else
            {
                configuration.Set(TransitionItem.TaskConfiguration.TaskConfigurationConstants.SourceQueueID, ctx.ItemID.Create(IDType.WFQueue, SourceQueueID));
            }

            // Destination Queue
            configuration.Set(TransitionItem.TaskConfiguration.TaskConfigurationConstants.IsDestQueueFromProperty, IsDestinationQueueFromProperty);
            // Follows the same rules as the source queue above.
            if (IsDestinationQueueFromProperty)
            {
                if (!string.IsNullOrWhiteSpace(DestinationQueuePropertyName))
                {
                    configuration.Set(TransitionItem.TaskConfiguration.TaskConfigurationConstants.DestQueuePropertyName,
                        DestinationQueuePropertyName);
                }
            }
            else
            {
                configuration.Set(TransitionItem.TaskConfiguration.TaskConfigurationConstants.DestQueueID, ctx.ItemID.Create(IDType.WFQueue, DestinationQueueID));
            }

            configuration.Set(TransitionItem.TaskConfiguration.TaskConfigurationConstants.RemoveUserAssignments, RemoveUserAssignments);
        }
    }

}
