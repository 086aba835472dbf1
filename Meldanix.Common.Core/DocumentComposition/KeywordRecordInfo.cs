using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class KeywordRecordInfo {
        public long GroupID { get; set; }
        public long ID { get; set; }
        public object Keywords { get; set; }
        public int Count { get; set; }
        public long KeywordRecordTypeID { get; set; }
    }
}
