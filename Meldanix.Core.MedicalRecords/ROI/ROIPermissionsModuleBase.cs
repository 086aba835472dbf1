/*
 * Common base for the ROI modules: holds the session and provides privilege checks, request
 * loading with access verification, and facility access checks. A derived module can either pass
 * privileges to the constructor, so they are checked once when the module is created, or call
 * CheckPermissions inside each method. The GetRequest overloads let derived methods load a request
 * by ID, or build it from an element with an optional check on the stored request before the
 * element's data is merged in.
 */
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
using System;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Localization;
using Guard = Meldanix.Common.Guard;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public abstract class ROIPermissionsModuleBase
    {
        /// <summary>
        /// Set once by the constructor after the null guard, so it is never null in derived code.
        /// </summary>
        public Session Session { get; private set; }

        internal ROIPermissionsModuleBase( Session session )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            this.Session = session;
        }
        internal ROIPermissionsModuleBase( Session session, params ROIPrivilegeType[] privileges )
            : this( session )
        {
            // Chaining through this(session) stores the session before the privilege check uses
            // it.
            CheckPermissions( privileges );
        }

        /// <summary>
        /// Checks the permissions.
        /// </summary>
        /// <param name="privileges">The privileges.</param>
        /// <exception cref="SessionDoesNotHaveRightsException">
        /// </exception>
        protected void CheckPermissions( params ROIPrivilegeType[] privileges )
        {
            // Any one listed privilege is enough, and the loop stops at the first match. An empty
            // privilege list always throws.
            bool roiPermissions = false;
            foreach( var privilege in privileges )
            {
                if( ROIPrivilege.HasPrivilege( this.Session, privilege ) )
                {
                    roiPermissions = true;
                    break;
                }
            }
            if( !roiPermissions )
            {
                throw new SessionDoesNotHaveRightsException( Strings.GetString( "STR_RC_INSUFFICIENTPRIVILEGES" ) );
            }
        }

        /// <summary>
        /// Gets the request.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <exception cref="RequestNotFoundException"></exception>
        /// <exception cref="ROIRequestSecurityException">You do not have access to the request.</exception>
        protected ROIRequest GetRequest( long requestID )
        {
            var request = ROIRequest.GetRequest( this.Session, requestID, true );
            // IsNew here means no stored request was found for the ID, which throws
            // RequestNotFoundException.
            if( request.IsNew )
                throw new RequestNotFoundException( requestID );

            // When this session holds the request's lock, the access check is skipped for this
            // load.
            if( !ROIRequest.IsLockAcquired( this.Session, request.ID ) )
            {
                this.VerifyRequestAccess( request );
            }
            return request;
        }

        /// <summary>
        /// Gets the request.
        /// </summary>
        /// <param name="requestElement">The request element.</param>
        protected ROIRequest GetRequest( Element requestElement, Action<ROIRequest> preDeserializationValidator = null )
        {
            // The ID comes from the element. IDs of 0 or less are loaded directly, with no
            // not-found or access check before the validator.
            var requestID = Convert.ToInt64( requestElement[DataConstants.ElementProperties.Request.ID] );

            ROIRequest roiRequest;
            if( requestID > 0 ) //invalid ids dont need verification
            {
                roiRequest = this.GetRequest( requestID );
            }
            else
            {
                roiRequest = ROIRequest.GetRequest( this.Session, requestID, true );
            }

            if( preDeserializationValidator != null )
            {
                // The validator sees the request as loaded, before the element's data is applied,
                // so it checks stored state such as status or lock.
                preDeserializationValidator( roiRequest );
            }

            ROIElementDeserializers.RequestDeserializer.CreateFromElement( requestElement, roiRequest );
            // Access is always checked after the element is merged, even when the lock let the ID
            // overload skip it, so documents added through the element are covered.
            this.VerifyRequestAccess( roiRequest );
            return roiRequest;
        }

        /// <summary>
        /// Verifies the request access.
        /// </summary>
        /// <param name="roiRequest">The roi request.</param>
        /// <exception cref="ROIRequestSecurityException"></exception>
        /// <exception cref="ROIFacilitySecurityException"></exception>
        protected void VerifyRequestAccess( ROIRequest roiRequest )
        {
            // Checks the request itself first, then every document on it.
            roiRequest.VerifyAccess();
            roiRequest.Documents.VerifyAccess( this.Session );
        }

        /// <summary>
        /// Verifies the facility of a facility ID matches the logged in user
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        /// <exception cref="MedicalRecordsException"></exception>
        protected void VerifyUserHasAccessToFacility( long facilityID )
        {
            // Facility IDs of 0 or less pass with no check. Otherwise an unknown facility throws
            // InvalidOperationException, and a facility the user cannot access throws
            // MedicalRecordsException.
            if( facilityID > 0 )
            {
                if( ROIFacility.FromID( Session, facilityID ) == null )
                {
                    throw new InvalidOperationException( "Specified facility not found" );
                }
                if( !ROIFacility.HasAccessToFacility( this.Session, facilityID ) )
                {
                    throw new MedicalRecordsException( "User is not authorized to access this facility" );
                }
            }
        }

    }
}
