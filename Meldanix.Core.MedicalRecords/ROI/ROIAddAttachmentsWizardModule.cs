using System;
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
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Rebuilds a request's attachments from the chosen charts, document types, MPIs and MRNs.
    /// Requires FulfillROI.
    /// </summary>
    public class ROIAddAttachmentsWizardModule : ROIPermissionsModuleBase
    {
        internal ROIAddAttachmentsWizardModule( Session session )
            : base( session )
        {
        }
        /// <summary>
        /// Gets the updated attachment list.
        /// </summary>
        /// <param name="chartIDs">The chart IDs.</param>
        /// <param name="docTypeIDs">The doc type IDs.</param>
        /// <param name="mpiIDs">The mpi IDs.</param>
        /// <param name="mrnIDs">The mrn IDs.</param>
        /// <param name="documentsFilteredOut">if set to <c>true</c> [documents filtered out].</param>
        /// <exception cref="ROIRequestLockSecurityException">
        /// </exception>
        ///  <returns>Returns an ROIRequest with updated attachments list.</returns>
        public ROIRequest GetUpdatedAttachmentList( Element element, IEnumerable<long> chartIDs, IEnumerable<long> docTypeIDs, IEnumerable<long> mpiIDs, IEnumerable<long> mrnIDs, out bool documentsFilteredOut )
        {
            this.CheckPermissions( ROIPrivilegeType.FulfillROI );

            var request = this.GetRequest( element, r =>
            {
                // Unsaved requests (ID 0 or less) skip the lock check. Saved ones must hold the
                // lock, or the call throws before the element is applied.
                if( r.ID > 0 && !ROIRequest.IsLockAcquired( this.Session, r.ID ) )
                {
                    throw new ROIRequestLockSecurityException( this.Session.User.DisplayName, r.ID );
                }
            } );

            request.FillAttachments( chartIDs, docTypeIDs, mpiIDs, mrnIDs, out documentsFilteredOut );
            return request;
        }

    }
}
