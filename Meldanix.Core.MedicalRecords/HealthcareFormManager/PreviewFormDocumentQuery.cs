/*
 * Runs a document query that returns the name, ID and pending-set ID of documents in form-packet
 * pending sets for one master patient index number. The only public method,
 * GetDocumentsIgnoreSecurity, calls executeDocumentQuery with useSecurity false, so the query runs
 * under document-query and keyword security overrides. The session and number are fixed at
 * construction and reused by every call.
 */
using System.Collections.Generic;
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
using System.Linq;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// Used to get all documents from a preview set.
    /// </summary>
    public class PreviewFormDocumentQuery
    {
        #region - - - - - - Private Data Members - - - - - -

        private readonly Session _session;
        private readonly string _masterPatientIndexNumber;

        #endregion

        public PreviewFormDocumentQuery(Session session, string masterPatientIndexNumber)
        {
            _masterPatientIndexNumber = masterPatientIndexNumber;
            _session = session;
        }

        private DocumentResults executeDocumentQuery(bool useSecurity)
        {
            // When useSecurity is true each helper returns null, and a using statement skips
            // disposing a null resource, so normal security applies; otherwise both overrides stay
            // open until Execute returns.
            using (getDocumentQueryOverride(_session, useSecurity))
            using (getKeywordSecurityOverride(_session, useSecurity))
            {
                DocumentQuery query = new DocumentQuery(_session);
                query.AddDisplayAttribute(Meldanix.DisplayItemAttribute.Name);
                query.AddDisplayAttribute(Meldanix.DisplayItemAttribute.ID);
                // PendingSetID is taken from a different DisplayItemAttribute enum, so it is
                // converted through its numeric value into the Meldanix attribute type.
                query.AddDisplayAttribute((Meldanix.DisplayItemAttribute)(long)DisplayItemAttribute.PendingSetID);
                // Limits the results to pending-set documents for the stored index number.
                query.AddQueryElement(new FormPacketsPendingSetDocumentQueryElement(_masterPatientIndexNumber));
                return query.Execute();
            }
        }

        private static IDisposable getDocumentQueryOverride(Session session, bool applysecurity)
        {
            return applysecurity ? null : session.Security.OverrideDocumentQuerySecurityChecks();
        }

        private static IDisposable getKeywordSecurityOverride(Session session, bool applysecurity)
        {
            return applysecurity ? null : session.Security.OverrideKeywordSecurityChecks();
        }

        /// <summary>
        /// Executes the specified query without security, and returns the results.
        /// </summary>
        /// <returns>Document results</returns>
        public DocumentResults GetDocumentsIgnoreSecurity()
        {
            return executeDocumentQuery(false);
        }
    }
}
