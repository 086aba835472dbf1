/*
 * Model of one control's configuration, tied to a screen by ScreenId. Data maps string keys to
 * dynamic values. Bindings accepts any IFlexPropertyBinding, such as the classes derived from
 * FlexPropertyBindingBase.
 */
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    public class FlexControlConfiguration
    {
        public string Id { get; set; }

        public string SystemName { get; set; }

        public string Type { get; set; }

        public string ScreenId { get; set; }

        public Dictionary<string, dynamic> Data { get; set; }

        public FlexControlConfigurationFormData FormData { get; set; }

        public IEnumerable<FlexOperationEventMapping> EventMappings { get; set; }

        public IEnumerable<IFlexPropertyBinding> Bindings { get; set; }
    }
}
