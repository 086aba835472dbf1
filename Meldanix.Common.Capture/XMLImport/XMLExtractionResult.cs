/*
 * Serializable result tying a set of index mappings to an extraction Guid and a classification's
 * unique ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.Common.Capture.XMLImport
{
    [DataContract]
    public class XMLExtractionResult
    {
        [DataMember]
        public Guid ExtractionID { get; set; }

        [DataMember]
        public Int64 ClassificationUniqueID { get; set; }

        [DataMember]
        public List<XMLMapping> IndexMappings { get; set; }
    }
}
