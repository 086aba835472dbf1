/*
 * Exposes the Launch Link Document Activities settings as bindable properties that read and write
 * the underlying ITaskConfiguration directly, keeping no local copy, so every get reflects the
 * current stored value. Each setter stores the value and then raises PropertyChanged. The two
 * launch-type setters also switch LaunchTypeMappingType to match the field just edited.
 * GetMappedPropertyNames collects the property names the configuration refers to, which the
 * dependency service reports.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.Interfaces;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities
{
    /// <summary>
    /// ViewModel of the Configuration
    /// </summary>
    public class LaunchLinkDocumentActivitiesViewModel : ILaunchLinkDocumentActivitiesViewModel
    {
        /// <summary>
        /// The caller's own configuration object, so writes through these setters change that
        /// object.
        /// </summary>
        private readonly ITaskConfiguration _configuration;

        public LaunchLinkDocumentActivitiesViewModel( ITaskConfiguration configuration )
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Property name to use for Link Doc Launcher Response
        /// </summary>
        public string LauncherResponsePropertyName
        {
            // A missing or null entry reads as string.Empty; a non-string value comes back through
            // ToString.
            get => _configuration["LauncherResponsePropertyName"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["LauncherResponsePropertyName"] = value;
                PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( "LauncherResponsePropertyName" ) );
            }
        }

        /// <summary>
        /// GET/SET Property for Launch Type Mapping radio buttons
        /// </summary>
        public LaunchTypeMappingType LaunchTypeMappingType
        {
            get
            {
                // Falls back to Property when the key is absent; any stored number casts to the
                // enum without a range check.
                return _configuration.TryGetValue( "LaunchTypeMappingType", out long rawValue )
                    ? (LaunchTypeMappingType)rawValue
                    : LaunchTypeMappingType.Property;
            }
            set
            {
                _configuration["LaunchTypeMappingType"] = (long)value;
                PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( "LaunchTypeMappingType"  ) );
            }
        }

        /// <summary>
        /// GET/SET Property for Doc Linker Api Uri
        /// </summary>
        public string DocLinkerApiUriPropertyName
        {
            // Stored under the key DocLinkerApiUri, while the change notification carries this
            // property's own name.
            get => _configuration["DocLinkerApiUri"]?.ToString() ?? string.Empty;
            set
            {
                _configuration["DocLinkerApiUri"] = value;
                PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( "DocLinkerApiUriPropertyName" ) );

            }
        }

        /// <summary>
        /// GET/SET Property for Launch Type Property Name
        /// </summary>
        public string LaunchTypePropertyName
        {
            get => _configuration[ "LaunchTypePropertyName" ]?.ToString() ?? string.Empty;
            set
            {
                _configuration["LaunchTypePropertyName"] = value;
                PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( "LaunchTypePropertyName"  ) );
                // Editing the name implies property mode; this raises a second PropertyChanged,
                // for LaunchTypeMappingType, after the one above.
                LaunchTypeMappingType = LaunchTypeMappingType.Property;
            }
        }

        /// <summary>
        /// GET/SET Property for Launch Type Const Value
        /// </summary>
        public string LaunchTypeValue
        {
            get => _configuration[ "LaunchTypeValue" ]?.ToString() ?? string.Empty;
            set
            {
                _configuration[ "LaunchTypeValue" ] = value;
                PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( "LaunchTypeValue" ) );
                // Likewise, setting a constant value switches the mapping to Const and raises a
                // second notification.
                LaunchTypeMappingType = LaunchTypeMappingType.Const;
            }
        }

        /// <summary>
        /// GET/SET Property for Doc Linker Description Keyword ID
        /// </summary>
        public ItemID DocLinkerDescriptionKeywordID
        {
            // An absent key reads as ItemID.None.
            get => _configuration.TryGetValue("DocLinkerDescriptionKeywordID", out IItemID rawValue)
                ? (ItemID)rawValue
                : ItemID.None;
            set
            {
                _configuration["DocLinkerDescriptionKeywordID"] = value;
                PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( "DocLinkerDescriptionKeywordID" ) );
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// GetMappedPropertyNames
        /// </summary>
        public void GetMappedPropertyNames( out HashSet<string> propertyNames )
        {
            // The set is case-insensitive, so names that differ only by case collapse into one
            // entry. Unset names arrive as string.Empty, so the set can hold an empty entry.
            propertyNames = new HashSet<string>( System.StringComparer.InvariantCultureIgnoreCase );
            propertyNames.Add( LauncherResponsePropertyName );
            propertyNames.Add( DocLinkerApiUriPropertyName );

            // The launch type name counts only in property mode; a constant launch type refers to
            // no property.
            if ( this.LaunchTypeMappingType == LaunchTypeMappingType.Property )
            {
                propertyNames.Add( this.LaunchTypePropertyName );
            }
        }
    }
}
