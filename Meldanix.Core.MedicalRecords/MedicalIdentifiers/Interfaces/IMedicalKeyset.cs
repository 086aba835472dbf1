using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces
{
    /// <summary>
    ///     A reference to the Meldanix IKeysetData object, represents a set of queries for a given medical object or a collection thereof
    /// </summary>
    internal interface IMedicalKeyset : IMedicalIdentifier
    {

        /// <summary>
        /// True when the given metadata type may be auto-filled from this keyset; otherwise the
        /// field is left to be filled in another way.
        /// </summary>
        bool IsValidAutoFillField(ChartMetaDataType type);

        /// <summary>
        ///     Returns the value stored in the queryKeyset version of the column
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        string GetColumnValue(string columnName);

    }
}
