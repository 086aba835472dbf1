using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class IntegrationTemplateChange {
        public long FormID { get; set; }
        public object State { get; set; }
        public long ID { get; set; }
        public object IntegratedFormFieldKeys { get; set; }
    }
}
