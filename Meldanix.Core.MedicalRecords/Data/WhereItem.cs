using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// A way to add a WHERE clause to a query command in the TypicalReportCommand set of classes.
    /// </summary>
    public class WhereItem
    {
        /// <summary>
        /// The column the restriction applies to.
        /// </summary>
        public DatabaseColumn ColumnName;

        /// <summary>
        /// The value they are searching for.
        /// </summary>
        public object ColumnValue;

        /// <summary>
        /// Use for compound expressions such as "WHERE column=value AND column2=value2"
        /// </summary>
        public Connector Connector;

        /// <summary>
        /// The search operator such as =, != or >.
        /// </summary>
        public Operator Op;

        /// <summary>
        /// Whether the restriction for this column also covers the case where it is null.
        /// </summary>
        public bool IsNull;
    }
}
