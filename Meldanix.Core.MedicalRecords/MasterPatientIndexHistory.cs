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
    using System;
    using System.Collections.Generic;
    using Meldanix.Common;
    using Meldanix.Core.MedicalRecords.Data;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

    using Logging.Legacy;

    using Schema = FenteLor;

    /// <summary>
    ///     History entry of a Master Patient Index number that was merged
    /// </summary>
    public class MasterPatientIndexHistory : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<Schema.mpihistory>
    {
        /// <summary>
        /// Parameterless form used when the data layer builds history entries.
        /// </summary>
        public MasterPatientIndexHistory()
        {
        }

        public MasterPatientIndexHistory( Schema.mpihistory dataObject )
            : base( dataObject )
        {
        }

        /// <summary>
        ///     Current MasterPatientIndex ID of the previous MasterPatientIndex Number
        /// </summary>
        internal long MasterPatientIndexID
        {
            get
            {
                return this.dataObject.mpinum;
            }
            set
            {
                this.dataObject.mpinum = value;
            }
        }

        /// <summary>
        ///     Previous MasterPatientIndexNumber that was merged into, or unique identifier to be used for identifying a collection of separate MasterPatientIndexNumbers that are merged in the past.
        /// </summary>
        internal string PreviousMasterPatientIndexNumber
        {
            get
            {
                return this.dataObject.prevmpinumber;
            }
            set
            {
                this.dataObject.prevmpinumber = value;
            }
        }

        /// <summary>
        /// Determines the list of MasterPatientIndexIDs that have been the other side of a link/merge of the same MasterPatientIndexNumbers. Used when merging two MasterPatientIndexIDs of Charts. 
        /// </summary>
        internal static IEnumerable<long> GetMasterPatientIndexIDsForMergedMasterPatientIndexNumbers(string datasourceName, IEnumerable<string> nonWildcardMasterPatientIndexNumbers, IEnumerable<string> wildcardMasterPatientIndexNumbers)
        {
            // Only the non-wildcard list is checked for null; the wildcard list goes to the data
            // access as given.
            Guard.VerifyArgumentNotNull(nonWildcardMasterPatientIndexNumbers);
            var accessor = new Data.MasterPatientIndexHistoryDataAccess(datasourceName);
            return accessor.GetMasterPatientIndexIDsForMergedMasterPatientIndexNumbers(nonWildcardMasterPatientIndexNumbers, wildcardMasterPatientIndexNumbers);
        }

        /// <summary>
        /// Gives the history entries, meaning earlier MPI numbers, that were merged into the given
        /// MPI IDs.
        /// </summary>
        internal static MasterPatientIndexHistoryList GetMergedMasterPatientIndexNumbers( 
            string dataSourceName, 
            IEnumerable<long> masterPatientIndexIDs )
        {
            Data.MasterPatientIndexHistoryDataAccess accessor = new Data.MasterPatientIndexHistoryDataAccess( dataSourceName );
            return accessor.GetMergedMasterPatientIndexNumbersForMasterPatientIndexIDs( masterPatientIndexIDs );
        }

        /// <summary>
        /// Deletes the history row for this previous number and root, so that number no longer
        /// resolves to its merged MPI.
        /// </summary>
        public static void UnLinkMPI(Session session, string prevMPINumber, string hl7root)
        {
            var accessor = new MasterPatientIndexHistoryDataAccess( session.DataSourceName );
            accessor.deletePrevMPINumber( prevMPINumber, hl7root );
        }

        /// <summary>
        /// Finds the current MPI that an old, merged identifier now points to.
        /// </summary>
        internal static MasterPatientIndex GetMasterPatientIndexFromMergedIdentifier(Session session, IMasterPatientIndexExternalID identifer)
        {
            var accessor = new MasterPatientIndexHistoryDataAccess( session.DataSourceName );
            return accessor.GetMasterPatientIndexFromMergedIdentifier( session, identifer );
        }

    }
}
