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
using System;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces
{
    /// <summary>
    ///     A simple petite query record which is used by the Query Ruler to determine our queries
    /// </summary>
    internal interface IQueryToken
    {
        /// <summary>
        ///     The table which is evaluated upon
        /// </summary>
        DataObject Table { get; }

        /// <summary>
        ///     The column which is evaluated upon
        /// </summary>
        DatabaseColumn Column { get; }

        /// <summary>
        ///     The value against which to test
        /// </summary>
        object Value { get; }

        /// <summary>
        ///     The relational operator which specifies the relation between the value and table
        /// </summary>
        Operator Operator { get; }

        /// <summary>
        ///     A flag which signifies whether to use an == or a like operation when comparing strings
        /// </summary>
        Boolean StrictForeignKey { get; }
    }
}
