using System;

namespace Meldanix.Core.MedicalRecords
{
    public class PersonalTabCrossFacilityDocument : CrossFacilityDocument
    {
        private long _sequenceNumber;

        [Obsolete("do not use")]
        public PersonalTabCrossFacilityDocument() { }

        public PersonalTabCrossFacilityDocument(Document document, Chart chart, long sequenceNumber) 
            : base(document, chart)
        {
            // Fixed at construction; no setter exists.
            _sequenceNumber = sequenceNumber;
        }

        public long SequenceNumber
        {
            get { return _sequenceNumber; }
        }
    }
}
