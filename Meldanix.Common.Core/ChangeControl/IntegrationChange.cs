using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class IntegrationChange {
        public object DirtyTemplateItems { get; set; }
        public string Name { get; set; }
        public object Token { get; set; }
        public long ID { get; set; }
        public object State { get; set; }
    }
}
