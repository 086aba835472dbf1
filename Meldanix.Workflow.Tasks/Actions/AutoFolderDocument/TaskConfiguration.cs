/*
 * Holds one setting, a folder type ID, and moves it between the task's stored form and the Studio
 * configuration form. Zero means no folder type is chosen. In stored form that is shown by leaving
 * the value out. In Studio form it is shown by the All item ID. Reading stored data ignores an All
 * entry, and writes store only a positive ID.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.AutoFolderDocument
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        private long _autoFolderTypeID;

        public TaskConfiguration()
        {
        }

        public long AutoFolderTypeID
        {
            get { return _autoFolderTypeID; }
            set { this.SetField( ref _autoFolderTypeID, value ); }
        }

        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( ctx, nameof( ctx ) );
            Guard.VerifyArgumentNotNull( reader, nameof(reader) );

            // A missing key or an All entry leaves AutoFolderTypeID at its current value, which is
            // zero on a new instance.
            if( reader.TryGetValue( TaskConfigurationConstants.AutoFolderTypeID, out IItemID autoFolderTypeID ) && !autoFolderTypeID.IsAll )
                {
                AutoFolderTypeID = autoFolderTypeID.ID;
                }
        }

        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( ctx, nameof( ctx ) );
            Guard.VerifyArgumentNotNull( writer, nameof(writer) );

            // Zero or a negative ID writes nothing, so a later ReadOverride leaves the property
            // unchanged.
            if( AutoFolderTypeID > 0 )
                {
                writer.Set( TaskConfigurationConstants.AutoFolderTypeID, IDType.FolderType, AutoFolderTypeID );
                }
        }

        protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( ctx, nameof( ctx ) );
            Guard.VerifyArgumentNotNull( configuration, nameof(configuration) );

            // Zero and negative IDs are sent as the All item rather than leaving the key absent,
            // so Studio always finds the key.
            if( AutoFolderTypeID > 0 )
                {
                configuration.Set( TaskConfigurationConstants.AutoFolderTypeID, ctx.ItemID.Create(IDType.FolderType, AutoFolderTypeID) );
                }
            else
                {
                configuration.Set( TaskConfigurationConstants.AutoFolderTypeID, ctx.ItemID.All );
                }
        }

        protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( configuration, nameof(configuration) );

            // No IsAll test is made here, so the ID carried by whatever item Studio returns is
            // copied as it is.
            if( configuration.TryGetValue( TaskConfigurationConstants.AutoFolderTypeID, out IItemID autoFolderTypeID ) )
                {
                AutoFolderTypeID = autoFolderTypeID.ID;
                }
        }

        private static class TaskConfigurationConstants
        {
            public const string AutoFolderTypeID = nameof(AutoFolderTypeID);
        }
    }
}
