using System.Collections.Generic;
using Meldanix.Core.Healthcare.DataAccess;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// Represents a Medical Record History in the database
	/// </summary>
	public class MedicalRecordHistory :
	  CoreDataObjectContainerDataSourceBased<medrechistory>
	{
        /// <summary>
        /// Initializes a new instance of MedicalRecordHistory.
        /// </summary>
        public MedicalRecordHistory()
        {
        }

        /// <summary>
        /// Initializes a new instance of MedicalRecordHistory.
        /// </summary>
        public MedicalRecordHistory( medrechistory hist )
            : base( hist )
        {
        }

		/// <summary>
		/// Medical record ID.
		/// </summary>
		internal long MedicalRecordID
		{
			// The medical record that previous numbers were merged into.
			get
			{
				return this.dataObject.mrnum;
			}
		}

		/// <summary>
		/// Previous medical record number.
		/// </summary>
		internal string PreviousMedicalRecordNumber
		{
			get
			{
				// A medical record number that was merged into the record above.
				return this.dataObject.prevmedrec;
			}
		}

        /// <summary>
        /// Returns a list of medical record ids that have had the specified medical record numbers merged into them.
        /// </summary>
        internal static IEnumerable<long> GetMedicalRecordIDsForMergedMedicalRecordNumbers( string dataSourceName,
                                                                                            IEnumerable<string>
                                                                                              nonWildcardMedicalRecordNumbers,
                                                                                            IEnumerable<string>
                                                                                              wildcardMedicalRecordNumbers )
        {
            // Exact numbers and wildcard patterns are passed separately so the data access layer
            // can match each kind in its own way.
            return new MedicalRecordHistoryDataAccess( dataSourceName ).GetMedicalRecordIDsForMergedMedicalRecordNumbers(
                nonWildcardMedicalRecordNumbers,
                wildcardMedicalRecordNumbers );
        }

	}

	/// <summary>
	/// Represents a list of related Medical Record IDs.
	/// </summary>
	public class MedicalRecordHistoryList : DataObjectList<MedicalRecordHistory>
	{
        /// <summary>
        /// Initializes a new instance of an empty <see cref="MedicalRecordHistoryList"/>.
        /// </summary>
        public MedicalRecordHistoryList()
            : base()
        {
        }
	}
}
