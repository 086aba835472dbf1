/*
 * Carries patient and account identifiers, each with its assigning authority, plus the providers
 * whose deficiencies are synchronized; chart matching uses only the account and record numbers,
 * and MPI appears only in log messages.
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
namespace Meldanix.Core.MedicalRecords
{
    public class SynchronizeDeficiencyInfo
    {
        public string MPI { get; set; }
        public string MPIAssigningAuthority { get; set; }
        public string MRN { get; set; }
        public string MRNAssigningAuthority { get; set; }
        public string ACCT { get; set; }
        public string AccountAssigningAuthority { get; set; }
        public SynchronizeProviderList DrList { get; set; }
    }
}
