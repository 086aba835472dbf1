/*
 * Pairs a rule with the string value resolved for it and a CanStore flag; RuleValueTranslation
 * reads its Rule and Value.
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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    public class RuleValue : IRuleValue
    {
        public IRule Rule { get; set; }
        public string Value { get; set; }
        public bool CanStore { get; set; }
    }
}
