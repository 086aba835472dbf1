/*
 * Loads every row of the ihecommunity table and returns them as an eagerly built list of
 * IHECommunity wrappers.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <remarks />
    internal class IHECommunityDataAccess : ICommunityDataAccess
    {
        #region Static Queries
        /// <remarks />
        private static IQuery _getCommunities = Select
            .From<ihecommunity>()
            .EndQuery;
        #endregion

        /// <summary>
        /// The constructor stores this as given, and GetCommunities uses it for its one query.
        /// </summary>
        private readonly DatabaseContext _databaseContext;
        /// <summary>
        /// IHE Community Data Access Constructor
        /// </summary>
        /// <param name="context">Database Controller</param>
        public IHECommunityDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <inheritdoc />
       public IEnumerable<IHECommunity> GetCommunities()
        {
            // The list is filled before return, so an empty table yields an empty list rather than
            // null.
            var communities = new List<IHECommunity>();

            // The query has no filter, so every community row is read.
            var results = _databaseContext.Execute(_getCommunities);
            foreach (AggregateDataObject row in results)
            {
                var community = row.GetDataObject<ihecommunity>();
                communities.Add(new IHECommunity(community)); ;
            }

            return communities;
        }
    }
}
