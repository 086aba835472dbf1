using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models.FeatureBasedAccess
{
    /// <summary>
    /// A document type related to a map layer, with the attribute mappings that find its
    /// documents.
    /// </summary>
    public class RelatedDocumentTypes
    {
        /// <summary>
        /// The precision of the buffer kept around range keyword values.
        /// </summary>
        public enum FloatingPointAccuracy
        {
            None,
            Tenths,
            Hundredths,
            Thousandths,
            TenThousandths,
            /// <summary>
            /// The same precisions by their number of decimals.
            /// </summary>
            One = Tenths,
            Two = Hundredths,
            Three = Thousandths,
            Four = TenThousandths
        }

        public List<AttributeMapping> AttributeMappings { get; set; }

        public string DocumentTypeName { get; set; }

        public long DocumentTypeId { get; set; }

        public bool HasRangeKeywordTypes { get; set; }

        public FloatingPointAccuracy RangeBuffer { get; set; }

        /// <summary>
        /// The ids of this document type and of the equal ones on other layers merged into it.
        /// </summary>
        public List<long> CommonDocumentTypeIDs { get; set; }
    }
}
