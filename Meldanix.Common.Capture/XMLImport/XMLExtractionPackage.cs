/*
 * Serializable bundle carrying the XML text, an extraction Guid and the classification mappings
 * that go with it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.Common.Capture.XMLImport
{
    [DataContract]
    public class XMLExtractionPackage
    {
        [DataMember]
        public string XMLData { get; set; }

        [DataMember]
        public Guid ExtractionID { get; set; }

        [DataMember]
        public List<XMLClassificationMapping> ClassificationMappings { get; set; }
    }
}
