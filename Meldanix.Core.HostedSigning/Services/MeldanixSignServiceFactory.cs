/*
 * Builds signing jobs behind ISignOnBaseService, choosing an Adobe job or a DocuSign job from the
 * isAdobe flag, and wraps envelope status values into the generic status that the DocuSign
 * worker's envelope-creation methods return.
 */
using System;
using DocuSignService.DocuSignWS;
using Meldanix.Core.HostedSigning.Interfaces;
using Meldanix.Core.HostedSigning.Models;

namespace Meldanix.Core.HostedSigning.Services
{
    public static class MeldanixSignServiceFactory
    {
        public static ISignOnBaseService CreateOnBaseDocSignService(DocumentList itemList, Session session, bool isAdobe = false)
        {
            ISignOnBaseService service = null;
            if (isAdobe)
            {
                // The Adobe job is built without the document list or session.
                service = new AdobeSignJob();
            }
            else
            {
                service = new DocuSignJob(itemList, session);
            }
            return service;
        }

        public static ISignOnBaseService CreateOnBaseDocSignService(Session session, bool isAdobe = false)
        {
            ISignOnBaseService service = null;
            if (isAdobe)
            {
                service = new AdobeSignJob();
            }
            else
            {
                service = new DocuSignJob(session);
            }
            return service;
        }

        /// <summary>
        /// The status code arrives as a name string, which the worker gets from Enum.GetName on
        /// EnvelopeStatusCode.
        /// </summary>
        internal static IEnvelopeStatusGeneric CreateGenericStatus(string envelopeId, DateTime uploadDate, string envelopeStatusCode)
        {
            return new EnvelopeStatusGeneric(envelopeId, uploadDate, envelopeStatusCode);
        }

    }
}
