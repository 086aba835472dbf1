/*
 * Loads a document by ID with document query security checks overridden for the lookup, logs any
 * exception, and returns null instead of throwing.
 */
using System;
using Meldanix.Logging;

namespace Meldanix.Core.Notifications
{
    public static class ServiceUtility
    {
        public static Document GetDocument(Session session, long documentID)
        {
            return getDocument(session, documentID);
        }

        private static Document getDocument(Session session, long documentID)
        {
            Document document = null;
            try
            {
                // The override lasts only for this using block, so it covers the FromID call
                // alone.
                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    document = Document.FromID(session, documentID);
                }
            }
            catch (Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
            }

            return document;
        }
    }
}
