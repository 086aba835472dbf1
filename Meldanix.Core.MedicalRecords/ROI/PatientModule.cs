/*
 * Finds one patient from a single identifier string for users who hold either the NewROI or the
 * FulfillROI privilege. The input is validated in order: it must not be blank, must not contain
 * wildcards, and after trimming must be at most 20 characters. The system's PatientIDMethod
 * setting then picks a search by medical record number or by master patient index; the None
 * setting throws. A patient and the related record are returned only when the match is
 * unambiguous, and the out flag reports whether more than one match was found.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class PatientModule : ROIPermissionsModuleBase
    {
        #region Constructor

        internal PatientModule( Session session )
            : base( session )
        {
        }

        #endregion

        #region Public Methods

        private const long PatientIDMaxLength = 20;
        public MasterPatientIndex FindPatientByPatientID( string patientID, out MedicalRecord relatedMRN, out bool foundMultiple )
        {
            // Holding either privilege is enough to search.
            this.CheckPermissions( ROIPrivilegeType.NewROI, ROIPrivilegeType.FulfillROI );

            if( string.IsNullOrWhiteSpace( patientID ) )
            {
                throw new ArgumentException( "Must provide search criteria" );
            }

            // The wildcard check runs on the untrimmed value, before the length check.
            if( patientID.HasWildcard() )
            {
                throw new MedicalRecordsException( "Search value cannot have wildcards" );
            }

            patientID = patientID.Trim();
            // The limit applies after trimming. For example, "  12345  " counts as 5 characters,
            // while a 21-character ID throws ArgumentException.
            if( patientID.Length > PatientIDMaxLength )
            {
                throw new ArgumentException( string.Format( "Value must be less than or equal to {0} characters", PatientIDMaxLength ) );
            }

            MasterPatientIndex matchingMpi = null;
            relatedMRN = null;

            var patientLoadMethod = ROISystemSettings.GetROISystemSettings( this.Session.DataSourceName ).PatientIDMethod;
            if( patientLoadMethod == Meldanix.Common.MedicalRecords.ROI.PatientIDMethod.None )
            {
                throw new InvalidOperationException( "System must be configured for either 'MRN' or 'MPI' as the patient identifier in order to search" );
            }

            // Any setting other than None and MRN falls through to the MPI search in the else
            // branch.
            if( patientLoadMethod == Meldanix.Common.MedicalRecords.ROI.PatientIDMethod.MRN )
            {
                var mrnList = MedicalRecord.FromMedicalRecordNumber( this.Session, patientID );
                // One record yields both the record and its MPI. Zero or several records leave
                // both null, and foundMultiple is true only when there are several.
                if( mrnList.Count == 1 )
                {
                    relatedMRN = mrnList[0];
                    matchingMpi = MasterPatientIndex.FromID( this.Session, relatedMRN.MasterPatientIndexID );
                }

                foundMultiple = mrnList.Count > 1;
            }
            else
            {
                // The filtered-documents flag from the MPI search is not passed on to the caller.
                var mpi = Search.MedicalRecordSearchProvider.SearchMasterPatientIndex( this.Session, patientID, out bool valueDocumentsFiltered );
                if( mpi.Count == 1 )
                {
                    matchingMpi = mpi[0];
                    var mrns = MedicalRecord.FromMPIID( this.Session, matchingMpi.ID );
                    // A single MPI match is returned even when it has several medical records.
                    // relatedMRN is set only when it has exactly one.
                    if( mrns.Count == 1 )
                    {
                        relatedMRN = mrns[0];
                    }
                }

                foundMultiple = mpi.Count > 1;
            }
            // Returns null when there was no match or more than one.
            return matchingMpi;
        }

        #endregion

    }
}
