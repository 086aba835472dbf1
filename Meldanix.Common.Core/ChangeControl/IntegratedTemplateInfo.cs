using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class IntegratedTemplateInfo {
        public object IntegratedFieldKeys { get; set; }
        public long IntegrationDefinitionID { get; set; }
        public long IntegrationNum { get; set; }
    }
}
