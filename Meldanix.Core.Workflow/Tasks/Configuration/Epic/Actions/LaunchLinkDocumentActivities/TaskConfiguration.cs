/*
 * Holds the Launch Link Document Activities settings as typed fields and serializes them to and
 * from the task configuration store. ReadOverride loads the mapping type before the launch-type
 * switch, so that only the launch-type entry for the active mode is read. WriteOverride mirrors
 * this, writing the property name or the constant only for that mode and only when it is not
 * blank. The storage keys match TaskConfigurationConstants and the keys the view model reads and
 * writes.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Storage keys; note that DocLinkerApiUriPropertyName maps to the key DocLinkerApiUri, not
        /// to its own name.
        /// </summary>
        public static class TaskConfigurationConstants
        {
            public const string LauncherResponsePropertyName = "LauncherResponsePropertyName";
            public const string LaunchTypeMappingType = "LaunchTypeMappingType";
            public const string LaunchTypePropertyName = "LaunchTypePropertyName";
            public const string LaunchTypeValue = "LaunchTypeValue";
            public const string DocLinkerApiUriPropertyName = "DocLinkerApiUri";
            public const string DocLinkerDescriptionKeywordID = "DocLinkerDescriptionKeywordID";
        }

        public TaskConfiguration()
        {
        }

        private string _launchTypePropertyName;
        private string _launchTypeValue;
        private string _launcherResponsePropertyName;
        private string _docLinkerApiUriPropertyName;
        private ItemID _docLinkerDescriptionKeywordID;
        /// <summary>
        /// Property mode is the default, matching the view model's fallback when the key is absent.
        /// </summary>
        private LaunchTypeMappingType _launchTypeMappingType = LaunchTypeMappingType.Property;

        public string LauncherResponsePropertyName
        {
            get => _launcherResponsePropertyName;
            set => this.SetField( ref _launcherResponsePropertyName, value );
        }

        public string DocLinkerApiUriPropertyName
        {
            get => _docLinkerApiUriPropertyName;
            set => this.SetField( ref _docLinkerApiUriPropertyName, value );
        }

        public LaunchTypeMappingType LaunchTypeMappingType
        {
            get => _launchTypeMappingType;
            set => this.SetField( ref _launchTypeMappingType, value );
        }

        public string LaunchTypePropertyName
        {
            get => _launchTypePropertyName;
            set => this.SetField( ref _launchTypePropertyName, value );
        }

        public string LaunchTypeValue
        {
            get => _launchTypeValue;
            set => this.SetField( ref _launchTypeValue, value );
        }

        public ItemID DocLinkerDescriptionKeywordID
        {
            get => _docLinkerDescriptionKeywordID;
            set => this.SetField( ref _docLinkerDescriptionKeywordID, value );
        }


        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( ctx, "ctx" );
            Guard.VerifyArgumentNotNull( reader, "reader" );

            // Each field is overwritten only when its key is present; otherwise the current value,
            // which for a new instance is the field default, is kept.
            if ( reader.TryGetValue( "LauncherResponsePropertyName", out string launcherResponsePropertyName ) )
            {
                _launcherResponsePropertyName = launcherResponsePropertyName;
            }

            if ( reader.TryGetValue( "DocLinkerApiUri", out string docLinkerApiUriPropertyName ) )
            {
                _docLinkerApiUriPropertyName = docLinkerApiUriPropertyName;
            }

            // Read before the switch because it decides which launch-type entry gets loaded.
            if ( reader.TryGetValue( "LaunchTypeMappingType", out long launchTypeMappingType ) )
            {
                _launchTypeMappingType = (LaunchTypeMappingType) launchTypeMappingType;
            }

            // Only the active mode's entry is read; the other field keeps its earlier value, and a
            // mode that is neither Property nor Const reads neither entry.
            switch ( _launchTypeMappingType )
            {
                case LaunchTypeMappingType.Property:
                    if ( reader.TryGetValue( "LaunchTypePropertyName", out string launchTypePropertyName ) )
                    {
                        _launchTypePropertyName = launchTypePropertyName;
                    }
                    break;

                case LaunchTypeMappingType.Const:
                    if ( reader.TryGetValue( "LaunchTypeValue", out string launchTypeValue ) )
                    {
                        _launchTypeValue = launchTypeValue;
                    }
                    break;
            }

            if ( reader.TryGetValue( "DocLinkerDescriptionKeywordID", out IItemID docLinkerDescriptionKeywordID ) )
            {
                _docLinkerDescriptionKeywordID = (ItemID)docLinkerDescriptionKeywordID;
            }
        }

        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( ctx, "ctx" );
            Guard.VerifyArgumentNotNull( writer, "writer" );

            // These three entries are written even when they are empty or null.
            writer.Set( "LauncherResponsePropertyName", _launcherResponsePropertyName );
            writer.Set( "DocLinkerApiUri", _docLinkerApiUriPropertyName );
            writer.Set( "LaunchTypeMappingType", (long)_launchTypeMappingType );

            // Example: mode Const with LaunchTypeValue "3" writes only LaunchTypeValue. A blank
            // value writes neither key, so a later read leaves that field unchanged.
            switch ( _launchTypeMappingType )
            {
                case LaunchTypeMappingType.Property:
                    if ( string.IsNullOrWhiteSpace( _launchTypePropertyName ) == false )
                    {
                        writer.Set( "LaunchTypePropertyName", _launchTypePropertyName );
                    }
                    break;

                case LaunchTypeMappingType.Const:
                    if ( string.IsNullOrWhiteSpace( _launchTypeValue ) == false )
                    {
                        writer.Set( "LaunchTypeValue", _launchTypeValue );
                    }
                    break;
            }

            // Written unconditionally, cast to the interface type that ReadOverride asks the
            // reader for.
            writer.Set( "DocLinkerDescriptionKeywordID", (IItemID)_docLinkerDescriptionKeywordID );
        }
    }
}
