/*
 * Identifies a rule by its own ID, the rule set and community it belongs to, and the attribute it
 * applies to. IRuleData extends this interface, and IDiscoveredRuleSet returns a sequence of it.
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
namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IRuleIdentity 
    {
        long ID { get; }
        long RuleSetID { get; }
        long CommunityID { get; }
        long AttributeID { get; }
    }
}
