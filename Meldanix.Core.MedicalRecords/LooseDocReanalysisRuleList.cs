/*
 * Declares a typed list of LooseDocReanalysisRule objects that adds no members of its own.
 * Storage, lookup and indexing all come unchanged from the DataObjectList base.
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
namespace Meldanix.Core.MedicalRecords
{
    using Data;

    /// <summary>
    ///     Internal list of LooseDocReanalysisRule that can be sorted by different criteria
    /// </summary>
    internal class LooseDocReanalysisRuleList : Meldanix.Data.Legacy.DataObjectList<LooseDocReanalysisRule>
    {
        #region Constructor

        /// <summary>
        /// Creates an empty list. Entries are added afterwards through the inherited list methods.
        /// </summary>
        public LooseDocReanalysisRuleList()
        {
        }

        #endregion // Constructor
    }
}
