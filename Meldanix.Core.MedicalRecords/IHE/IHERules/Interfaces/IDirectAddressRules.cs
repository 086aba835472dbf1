/*
 * Exposes two individual rules, named for the To and From direct addresses, and a method that
 * returns a sequence of rules.
 */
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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    public interface IDirectAddressRules
    {
        IRule DirectToRule { get; }
        IRule DirectFromRule { get; }
        /// <summary>
        /// The result is an IEnumerable, which promises no count or indexing. Callers that need
        /// either must copy it into a list.
        /// </summary>
        IEnumerable<IRule> GetRules();
    }
}
