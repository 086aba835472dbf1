using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class IntegratedTemplateInfo {
        public System.Collections.Generic.List<string> IntegratedFieldKeys { get; } = new System.Collections.Generic.List<string>();
        public long IntegrationDefinitionID { get; set; }
        public long IntegrationNum { get; set; }
        public string IntegrationName { get; set; }
    }
}
