/*
 * Exposes a MasterPatientIndex through IMasterPatientIndex, forwarding its ID and assigning
 * authority on each read; the constructor parameter is named medicalRecord but holds the master
 * patient index.
 */
using System;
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
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class DeficiencyPopMasterPatientIndex : IMasterPatientIndex
    {
        private readonly MasterPatientIndex _masterPatientIndex;

        public DeficiencyPopMasterPatientIndex(MasterPatientIndex medicalRecord)
        {
            // The index is null-checked before it is stored because both properties dereference
            // it.
            Guard.VerifyArgumentNotNull(medicalRecord, nameof(medicalRecord));

            _masterPatientIndex = medicalRecord;
        }

        public long ID => _masterPatientIndex.ID;

        public string MasterPatientIndexAssigningAuthority => _masterPatientIndex.MasterPatientIndexAssigningAuthority;
    }
}
