/*
 * Reads system options for one data source by running a select over defpopsysoptions and mapping
 * the result to SystemOptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class SystemOptionsDataAccess : DataAccessBase
    {
        internal SystemOptionsDataAccess(string dataSourceName) : base(dataSourceName) { }

        /// <summary>
        /// The query is built once and shared by all instances; each GetSystemOptions call executes
        /// it through a fresh NewDataOperation() from this instance.
        /// </summary>
        private static readonly IQuery _getSystemOptions = Select.From<defpopsysoptions>().EndQuery;

        internal SystemOptions GetSystemOptions() => _getSystemOptions.ExecuteAs<SystemOptions>(NewDataOperation());
    }
}
