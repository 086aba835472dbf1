/*
 * Internal helper that turns the resolved patient ID rule value into the patient ID string, so
 * callers work with the text rather than the IRuleValue and its rule.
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
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Derives a patient ID from its resolved rule value.
    /// </summary>
    internal interface IPatientIdProvider 
    {
        string GetPatientId(IRuleValue patientIdRuleValue);
    }
}
