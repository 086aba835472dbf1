/*
 * Exposes a MedicalRecord through IMedicalRecord, reading its ID and assigning authority code from
 * the wrapped record each time they are accessed.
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
    internal sealed class DeficiencyPopMedicalRecord : IMedicalRecord
    {
        private readonly MedicalRecord _medicalRecord;

        public DeficiencyPopMedicalRecord(MedicalRecord medicalRecord)
        {
            // Null-checked up front since both properties read through the stored record.
            Guard.VerifyArgumentNotNull(medicalRecord, nameof(medicalRecord));

            _medicalRecord = medicalRecord;
        }

        public long ID => _medicalRecord.ID;

        public string AssigningAuthorityCode => _medicalRecord.AssigningAuthorityCode;
    }
}
