using System;

namespace Meldanix.Common.Core.WorkView {
    public class WVResourceData {
        public long ID { get; set; }
        public object ResourceContentType { get; set; }
        public string ResourceFileName { get; set; }
        public string Name { get; set; }
        public object Flags { get; set; }
        public object LastModified { get; set; }
        public bool IsResourceDataInitialized { get; set; }
        public object ResourceData { get; set; }
        public object resourceid { get; set; }
    }
}
