/*
 * Supplies read-only ROI configuration lists: confidentiality codes, and document types either in
 * general or for one request type. Both document type methods require the FulfillROI privilege,
 * while the confidentiality code lookup does no privilege check in this class. The general list
 * combines patient document types with those of the master patient index custom query named in the
 * medical system settings, skipping IDs already present. The per-request-type list also checks
 * access to the request type's facility.
 */
using System;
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
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class ROIConfigurationModule : ROIPermissionsModuleBase
    {
        internal ROIConfigurationModule( Session session )
            : base( session )
        {
        }

        /// <summary>
        /// Gets the confidentiality codes.
        /// </summary>
        public ROIConfidentialityCodeList GetConfidentialityCodes()
        {
            return ROIConfidentialityCode.GetConfidentialityCodes( this.Session );
        }


        /// <summary>
        /// Gets the document types.
        /// </summary>
        public DocumentTypeList GetDocumentTypes()
        {
            this.CheckPermissions( ROIPrivilegeType.FulfillROI );
            var docTypeList = new DocumentTypeList();
            docTypeList.AddRange( MedicalRecordsDocumentType.GetPatientDocumentTypes( this.Session ) );
            // If no custom query matches the configured ID, Find returns null and only the patient
            // document types are returned.
            var mpiCQID = MedicalSystemSettings.GetMedicalSystemSettings( Session.DataSourceName ).MasterPatientIndexCustomQueryID;
            var mpiCQ = CustomQuery.GetCustomQueries( Session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate ).Find( mpiCQID );
            if( mpiCQ != null )
            {
                foreach( DocumentType docType in mpiCQ.GetDocumentTypes( Session ) )
                {
                    // Duplicates are detected by ID, so a type already present from the patient
                    // list is not added twice.
                    if( !docTypeList.ContainsID( docType.ID ) )
                    {
                        docTypeList.Add( docType );
                    }
                }
            }
            return docTypeList;
        }

        public DocumentTypeList GetDocumentTypesForRequestType( long requestTypeID )
        {
            this.CheckPermissions( ROIPrivilegeType.FulfillROI );
            var docTypeList = new DocumentTypeList();
            // A request type ID of 0 or less returns an empty list without any lookup.
            if( requestTypeID > 0 )
            {
                var requestType = RequestType.FromID( Session.DataSourceName, requestTypeID );
                // A request type tied to a facility (FacilityID > 0) requires access to that
                // facility, otherwise ROIFacilitySecurityException is thrown. A FacilityID of 0 or
                // less skips the check.
                if( requestType.FacilityID > 0 && !ROIFacility.HasAccessToFacility( Session, requestType.FacilityID ) )
                {
                    throw new ROIFacilitySecurityException( Session.User.DisplayName, requestType.FacilityID );
                }

                if( requestType != null )
                {
                    docTypeList.AddRange( requestType.GetDocumentTypes( this.Session.DataSourceName ) );
                }
            }
            return docTypeList;
        }
    }
}
