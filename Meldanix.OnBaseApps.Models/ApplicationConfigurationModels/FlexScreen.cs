/*
 * Data-contract model of one screen. Only members marked DataMember are serialized, under names
 * such as "name" for SystemName. HtmlContentTemplate, Hooks, ControlConfigurations and
 * OperationLists are left out of that output. In this class, ControlConfigurations and
 * OperationLists hold plain strings, not the configuration objects that FlexApplication carries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    [DataContract]
    public class FlexScreen : IOBAConfigScreen
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string SystemName { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "route")]
        public string Route { get; set; }

        [DataMember(Name = "layoutType")]
        public string LayoutType { get; set; }

        [DataMember(Name = "isTopLevel")]
        public bool IsTopLevel { get; set; }

        [DataMember(Name = "flags")]
        public string Flags { get; set; }

        [DataMember(Name = "userGroups")]
        public IEnumerable<long> UserGroupIds { get; set; }

        public string HtmlContentTemplate { get; set; }

        public IEnumerable<FlexLifecycleHook> Hooks { get; set; }

        public IEnumerable<string> ControlConfigurations { get; set; }

        public IEnumerable<string> OperationLists { get; set; }
    }
}
