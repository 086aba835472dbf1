/*
 * Declares a typed list of MasterPatientIndexHistory entries that adds no behaviour. Duplicates
 * and ordering follow the DataObjectList base unchanged.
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
    /// List of Master Patient Index history entries 
    /// </summary>
    public class MasterPatientIndexHistoryList : Meldanix.Data.Legacy.DataObjectList<MasterPatientIndexHistory>
    {
		#region Constructor
		/// <summary>
		/// Creates an empty list for history entries to be added afterwards.
		/// </summary>
		public MasterPatientIndexHistoryList()
		{
		}
		#endregion
    }
}
