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
		/// Typed list of merge history entries.
		/// </summary>
		public MasterPatientIndexHistoryList()
		{
		}
		#endregion
    }
}
