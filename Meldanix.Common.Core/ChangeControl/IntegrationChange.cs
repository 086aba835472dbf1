/*
 * One changed integration: its id, name and token, whether it was added, modified or deleted, and
 * its template changes.
 */
using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class IntegrationChange {
        public System.Collections.Generic.List<IntegrationTemplateChange> DirtyTemplateItems { get; set; }
        public string Name { get; set; }
        public string Token { get; set; }
        public long ID { get; set; }
        public IntegrationObjectState State { get; set; }
    }
}
