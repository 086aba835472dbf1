/*
 * Plain data holder for a fragment: a local ID, a template ID and a name.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class FragmentInfo {
        public long LocalID { get; set; }
        public long TemplateID { get; set; }
        public string Name { get; set; }
    }
}
