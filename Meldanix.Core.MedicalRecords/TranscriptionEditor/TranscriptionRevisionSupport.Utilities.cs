/*
 * Checks whether a session may edit transcription headers. One method requires four privileges for
 * a document type and throws a rights exception when any is absent; the other loads a document by
 * ID and throws the same exception when none is found. Both are stateless and cast the session to
 * the concrete Session type.
 */
using System;
using System.Collections.Generic;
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
using System.Text;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords.TranscriptionEditor
{
    public static class TranscriptionHeaderEditPermissions
    {
        /// <summary>
        /// Editing needs View, CreateRevision and Store on the document type plus the transcription
        /// editor privilege; any one missing throws.
        /// </summary>
        public static void CheckPermissions(ISession _session, long docTypeID)
        {
            // The conditions short-circuit, so later privilege lookups run only while the earlier
            // ones pass.
            if (!User.GetDocumentTypePrivileges((Session)_session, DocumentPrivilege.View, docTypeID)
                || !User.GetDocumentTypePrivileges((Session)_session, DocumentPrivilege.CreateRevision, docTypeID)
                || !User.GetDocumentTypePrivileges((Session)_session, DocumentPrivilege.Store, docTypeID)
                || !Privilege.HasPrivilege((Session)_session, Common.Core.MedicalRecordsPrivilegeType.TranscriptionEditor))
            {
                // The message comes from the same localization key as the missing-document case,
                // so both failures read alike.
                throw new SessionDoesNotHaveRightsException(Meldanix.Localization.Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
            }
        }

        /// <summary>
        /// The returned document is never null, since a failed lookup throws instead.
        /// </summary>
        public static Document GetDocumentCheckPermissions(ISession _session, long documentID)
        {
            Document document = Document.FromID((Session)_session, documentID);
            // A missing document reports insufficient rights, the same as a denied one.
            if (document == null)
            {
                throw new SessionDoesNotHaveRightsException(Meldanix.Localization.Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
            }
            return document;
        }
    }
}
