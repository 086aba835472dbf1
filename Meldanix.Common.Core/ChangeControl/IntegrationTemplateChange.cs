/*
 * One changed integration template: its id, its form, its state and the keys of its integrated
 * form fields.
 */
using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class IntegrationTemplateChange {
        public long FormID { get; set; }
        public IntegrationObjectState State { get; set; }
        public long ID { get; set; }
        public System.Collections.Generic.List<string> IntegratedFormFieldKeys { get; set; }
    }
}
