/*
 * Describes the JSON shape of configuration data for the control with selector
 * "hy-master-detail-w-sources". The data holds groups of sources and a list of actions. Each group
 * has a label, an icon and routed source entries. Each action carries an IActionConfiguration. The
 * three concrete configurations derive from ActionConfigurationBase. Its read-only Type property
 * writes "type" by converting the enum value from each subclass's GetActionType override to its
 * string form through EnumStringValueAttribute. Callers never set that field directly.
 */
using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps.Operations;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Controls
{
    [ControlSelector("hy-master-detail-w-sources")]
    public class MasterDetailWithSourcesConfigurationData : IControlConfigurationData
    {
        [JsonProperty("sourceGroups")]
        public IEnumerable<SourceGroup> SourceGroups { get; set; }

        [JsonProperty("actions")]
        public IEnumerable<Action> Actions { get; set; }
    }

    public class SourceGroup
    {
        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("sources")]
        public IList<Source> Sources { get; set; } = new List<Source>();
    }

    public class Source
    {
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("helpText")]
        public string HelpText { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("route")]
        public string Route { get; set; }
    }

    public class Action
    {
        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("helpText")]
        public string HelpText { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Declared as the interface, so what gets written depends on the runtime subclass, which
        /// also supplies the "type" field.
        /// </summary>
        [JsonProperty("config")]
        public IActionConfiguration Config { get; set; }
    }

    public abstract class ActionConfigurationBase : IActionConfiguration
    {
        [JsonProperty("type")]
        public string Type => EnumStringValueAttribute.GetEnumStringValue(GetActionType());

        /// <summary>
        /// Each subclass returns one fixed member, so adding a new action kind needs both a new
        /// subclass and a matching enum member.
        /// </summary>
        protected abstract Enumerations.ActionType GetActionType();
    }

    public class CreateUnityFormActionConfiguration : ActionConfigurationBase
    {
        [JsonProperty("templateId")]
        public string TemplateID { get; set; }

        protected override Enumerations.ActionType GetActionType()
        {
            return Enumerations.ActionType.CreateUnityForm;
        }
    }

    public class DisplayToastActionConfiguration : ActionConfigurationBase
    {
        [JsonProperty("messageType")]
        public string MessageType { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        protected override Enumerations.ActionType GetActionType()
        {
            return Enumerations.ActionType.DisplayToast;
        }
    }

    public class NavigateToSourceActionConfiguration : ActionConfigurationBase
    {
        [JsonProperty("route")]
        public string Route { get; set; }

        protected override Enumerations.ActionType GetActionType()
        {
            return Enumerations.ActionType.NavigateToSource;
        }
    }
}
