using System;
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
using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.PendingItemStartup
{
    /// <summary>
    ///     Loads Patient and Mediqual data (the Submission set) (in the IHE-ITI model) for a given PendingItem record
    /// </summary>
    public interface ITransactionRecordFinder
    {

        /// <summary>
        ///     Loads appropriate data from the Star.Patient table (as directed by the Star.PatientImportVariables Star.Patient |
        ///     Star.NewbornPatient) using the Star.MediqualBridge as a source of information to link related information
        /// </summary>
        /// <param name="pendingItem"></param>
        /// <returns></returns>
        IEnumerable<ITransactionRecord> BuildTransactionRecords(IPendingItem pendingItem);
    }
}
