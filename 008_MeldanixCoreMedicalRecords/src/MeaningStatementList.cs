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
		/// Typed list of meaning statements for a document type.
		/// </summary>
		public MeaningStatementList()
		{
		}
		#endregion
    }
}
