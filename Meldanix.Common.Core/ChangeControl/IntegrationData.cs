using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class IntegrationData {
        public object IntegratedTemplateLineItems { get; set; }
        public bool ContainsDeletedTemplates { get; set; }
        public object ufintegrationnum { get; set; }
        public object ufintegrationname { get; set; }
        public object Flags { get; set; }
        public long ID { get; set; }
        public string Name { get; set; }
        public object Token { get; set; }
    }
}
