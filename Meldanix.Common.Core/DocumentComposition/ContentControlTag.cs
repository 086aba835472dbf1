using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class ContentControlTag {
        public ContentControlTag(object arg1, object arg2, object arg3, object arg4, string arg5) { }
        public long ID { get; set; }
        public object Key { get; set; }
        public object Type { get; set; }
    }
}
