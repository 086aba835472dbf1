using System;

namespace Meldanix.Common.Core.UnityForms {
    /// <summary>
    /// One integration that takes fields of a form (a ufintegrationdefinition row with the keys
    /// of its ufintegrationfield rows).
    /// </summary>
    public class IntegratedTemplateInfo {
        public System.Collections.Generic.List<string> IntegratedFieldKeys { get; } = new System.Collections.Generic.List<string>();
        public long IntegrationDefinitionID { get; set; }
        public long IntegrationNum { get; set; }
        public string IntegrationName { get; set; }
    }
}
