using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Data Acces Layer for cold auto dfcy type
    /// </summary>
    internal class AutomaticDocumentDeficiencyTypeDataAccess : DataAccessBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">The session</param>
        internal AutomaticDocumentDeficiencyTypeDataAccess(Session session) : base(session.DataSourceName) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datasource">The data source</param>
        internal AutomaticDocumentDeficiencyTypeDataAccess(string datasource) : base(datasource) { }

        /// <summary>
        /// Gets the auto deficiency types.
        /// </summary>
        /// <returns>List of auto defiency types</returns>
        internal AutomaticDocumentDeficiencyTypeList GetAllAutoDeficiencyTypes()
        {
            // Returns every row of the automatic deficiency type table with no filter. The query
            // is built once and shared by all instances.
            return _getAllDeficiencyTypes.ExecuteListAs<AutomaticDocumentDeficiencyTypeList>(NewDataOperation());
        }

        
        /// <summary>
        /// A static query definition. It carries no per-call state, so sharing it across threads
        /// and instances needs no locking.
        /// </summary>
        private static IQuery _getAllDeficiencyTypes = Select
        .From<coldautodfcytype>()
           .EndQuery;

    }
}
