/*
 * Callback for reporting validation failures; IResolverProperties exposes one so rule resolvers
 * can pass an error message along with the status to record.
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
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Receives validation errors together with the status to record.
    /// </summary>
    public interface IFailedValidation
    {
        /// <summary>
        /// Returns nothing, so the caller cannot learn from this call how the error was handled.
        /// </summary>
        void OnError(string error, IHEStatusType status);
    }
}
