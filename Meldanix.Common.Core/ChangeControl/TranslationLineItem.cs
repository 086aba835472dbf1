using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class TranslationLineItem {
        public object TranslatedValue { get; set; }
        public object Revisions { get; set; }
        public object StringType { get; set; }
        public long ID { get; set; }
        public long FormId { get; set; }
    }
}
