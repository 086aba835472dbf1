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
            TenThousandths
        }

        public List<AttributeMapping> AttributeMappings { get; set; }

        public string DocumentTypeName { get; set; }

        public long DocumentTypeId { get; set; }

        public bool HasRangeKeywordTypes { get; set; }

        public FloatingPointAccuracy RangeBuffer { get; set; }
    }
}
