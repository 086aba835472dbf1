/*
 * Holds manual-complete document type rules in a typed DataObjectList, the type that the rule
 * loader fills and caches once per datasource.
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
    /// Adds no members of its own; when the list is empty, the auto-complete check treats every
    /// document type as auto-complete.
    /// </summary>
    internal class ManualCompleteDocumentTypeRuleList : Meldanix.Data.Legacy.DataObjectList<ManualCompleteDocumentTypeRule>
    {
        #region Constructor

        /// <summary>
        /// Typed list for the cached set of manual-complete rules.
        /// </summary>
        public ManualCompleteDocumentTypeRuleList()
        {
        }

        #endregion // Constructor
    }
}
