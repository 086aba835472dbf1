/*
 * Extends a cross-facility document, built from a document and its chart, with a sequence number
 * that is set once at construction and can only be read afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords
{
    public class PersonalTabCrossFacilityDocument : CrossFacilityDocument
    {
        private long _sequenceNumber;

        /// <summary>
        /// Marked obsolete only as a warning, so callers can still compile against it; it leaves
        /// SequenceNumber at zero.
        /// </summary>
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
