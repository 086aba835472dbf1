using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models.FeatureBasedAccess
{
    /// <summary>
    /// A WorkView class related to a map layer, with the filter and attribute mappings that find
    /// its objects.
    /// </summary>
    public class RelatedWorkviewClass
    {
        public List<AttributeMapping> AttributeMappings { get; set; }

        public string ClassName { get; set; }

        public long ClassId { get; set; }

        public long FilterId { get; set; }

        /// <summary>
        /// The ids of this class and of the equal ones on other layers merged into it.
        /// </summary>
        public List<long> CommonClassIDs { get; set; }
    }
}
