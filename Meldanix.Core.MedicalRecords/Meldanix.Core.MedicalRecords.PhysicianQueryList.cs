using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;

    /// <summary>
    /// Represents a list of physician query objects,
    /// mapped onto the analog domain object <see cref="DocumentDeficiency"/>.
    /// </summary>
    public class PhysicianQueryList : DataObjectList<PhysicianQuery>
    {
        /// <summary>
        /// Filters the list down to only SecureDocument queries that you have access to
        /// </summary>
        /// <param name="session">The session for checking privileges.</param>
        public void FilterSecureDocumentPhysicianQueries(Session session)
        {
            var deficiencies = this.Select(q => q.Deficiency).ToList();
            var count = deficiencies.FilterSecureDocumentDeficiencies(session);
            if (count > 0)
            {
                var toRemove = new List<PhysicianQuery>();
                foreach (var query in this)
                {
                    if (!deficiencies.Contains(query.Deficiency))
                    {
                        toRemove.Add(query);
                    }
                }
                EnumerableUtils.Action(toRemove, d => this.Remove(d));
            }
        }
    }
}
