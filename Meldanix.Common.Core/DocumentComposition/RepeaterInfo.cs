/*
 * Plain property bag for one repeater: its ID, name, RepeaterType and template ID alongside a
 * keyword group ID, UnityForm IDs and XPath text, with no checks between them.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class RepeaterInfo {
        public long ID { get; set; }
        public long KeywordGroupID { get; set; }
        public string Name { get; set; }
        public RepeaterType RepeaterType { get; set; }
        public long TemplateID { get; set; }
        public long UnityFormID { get; set; }
        public string UnityFormParentID { get; set; }
        public string XPathText { get; set; }
    }
}
