/*
 * Ties a string value to the rule that produced it, with a CanStore flag. ICodeRuleValueSet holds
 * three of these, and IRuleValueResults collects them.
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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    public interface IRuleValue
    {
        string Value { get; }
        IRule Rule { get; }
        bool CanStore { get; }
    }
}
