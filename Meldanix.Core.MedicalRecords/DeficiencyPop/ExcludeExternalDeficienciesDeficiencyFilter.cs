/*
 * Drops every deficiency marked as external. DeficiencyFilterProviderFactory adds this filter when
 * external deficiencies are disabled.
 */
using System;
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
using System.Linq;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class ExcludeExternalDeficienciesDeficiencyFilter
                    : IDeficiencyFilter
    {
        public IEnumerable<IDeficiencyPopDeficiency> FilterDeficiencies(IEnumerable<IDeficiencyPopDeficiency> deficiencies)
        {
            // This is a deferred query that preserves input order, and nothing is evaluated until
            // the result is enumerated.
            return deficiencies.Where(deficiency => !deficiency.IsExternalDeficiency);
        }
    }
}
