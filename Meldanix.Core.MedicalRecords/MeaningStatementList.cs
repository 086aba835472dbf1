/*
 * Typed list of MeaningStatement objects with no members of its own.
 * MeaningStatement.MeaningStatementsAvailableForDocTypeID tests whether its Count is above zero.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System.Collections.Generic;
    using Meldanix.Core.MedicalRecords.Data;

    /// <summary>
    /// List of Medical Meaning Statements
    /// </summary>
    public class MeaningStatementList : Meldanix.Data.Legacy.DataObjectList<MeaningStatement>
    {
		#region Constructor
		/// <summary>
		/// Creates an empty list. An empty result makes the availability check for a document type
		/// return false.
		/// </summary>
		public MeaningStatementList()
		{
		}
		#endregion
    }
}
