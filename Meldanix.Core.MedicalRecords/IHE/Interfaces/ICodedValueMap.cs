/*
 * Links a rule, a coded value and a community, each by numeric ID, to a mapped string value. All
 * four members have getters only, so a holder cannot change them through this interface.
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
    public interface ICodedValueMap
    {
        long RuleID { get; }
        long CodedValueID { get; }
        long CommunityID { get; }
        string MappedValue { get; }
    }
}
