/*
 * Data-contract model of one application. Only members marked DataMember take part in
 * data-contract serialization, under the JSON names given, such as "name" for SystemName and
 * "themeId" for Theme. Version, Screens, OperationLists, ControlConfigurations and
 * ControlDefinitions carry no DataMember, so they are left out of that output.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    [DataContract]
    public class FlexApplication  : IOBAConfigApplication
    {
        /// <summary>
        /// Takes FlexScreen items, but the property is typed as IOBAConfigScreen, so any other
        /// implementation can be assigned later through the setter.
        /// </summary>
        public FlexApplication(IEnumerable<FlexScreen> screens)
        {
            Screens = screens;
        }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string SystemName { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "icon")]
        public string IconString { get; set; }

        [DataMember(Name = "route")]
        public string Route { get; set; }

        [DataMember(Name = "bootstrapScreen")]
        public string BootstrapScreen { get; set; }

        [DataMember(Name = "themeId")]
        public string Theme { get; set; }

        [DataMember(Name = "flags")]
        public string Flags { get; set; }

        [DataMember(Name = "userGroups")]
        public IEnumerable<long> UserGroupIds { get; set; }

        /// <summary>
        /// Has no DataMember, so the data contract neither writes nor reads it.
        /// </summary>
        public string Version { get; set; }

        public IEnumerable<IOBAConfigScreen> Screens { get; set; }

        public IEnumerable<FlexOperationConfigurationList> OperationLists { get; set; }

        public IEnumerable<FlexControlConfiguration> ControlConfigurations { get; set; }

        public IEnumerable<FlexControlDefinition> ControlDefinitions { get; set; }
    }
}
