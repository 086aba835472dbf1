/*
 * Loads one data source's packet options with an unfiltered select on the options table and
 * returns them as a PacketOptions instance. When the query yields nothing, it substitutes a
 * default one instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    public class PacketOptionsDataAccess : DataAccessBase
    {
        public PacketOptionsDataAccess(string dataSourceName) : base(dataSourceName) { }

        internal PacketOptions GetPacketOptions()
        {
            // Reads the first options row; when there is none, defaults are used and IsTranslated
            // is false.
            PacketOptions packetOptions = _getPacketOptions.ExecuteAs<PacketOptions>(NewDataOperation());
            return packetOptions ?? new PacketOptions
            {
                IsTranslated = false,
            };
        }

        #region queries

        /// <summary>
        /// There is no where clause and no ordering, so when the table holds several rows, the
        /// database decides which one comes back first.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getPacketOptions =
            Meldanix.Data.StaticQuery.Select
                .From<prfpacketoptions>()
            .EndQuery;
        #endregion
    }
}
