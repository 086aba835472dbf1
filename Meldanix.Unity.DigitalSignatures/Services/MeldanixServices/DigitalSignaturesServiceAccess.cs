/*
 * Sends sign and verify requests to the "UnityDigitalSignatures" service for one rendition,
 * identified by its document, revision and file type IDs. DigitalSignatures.Sign and
 * DigitalSignatures.VerifySignature collect these IDs from a Rendition and call the matching
 * member here.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices;

namespace Meldanix.Unity.DigitalSignatures.Services.MeldanixServices
{
    internal sealed class DigitalSignaturesServiceAccess : ServiceAccessBase, Services.IDigitalSignaturesServiceAccess
    {
        #region Constructors

        internal DigitalSignaturesServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #endregion

        #region IDigitalSignatureServiceAccess Members

        void Services.IDigitalSignaturesServiceAccess.Sign(long docID, long revID, long fileTypeID)
        {
            Request request = ServiceClient.CreateRequest("UnityDigitalSignatures", "DigitalSignatures\\SignDocument");
            request.AddParameter("DocumentID", docID);
            request.AddParameter("RevisionID", revID);
            request.AddParameter("FileTypeID", fileTypeID);

            // The response is not read.
            ServiceClient.Execute(request);
        }

        SignatureValidity Services.IDigitalSignaturesServiceAccess.VerifySignature(long docID, long revID, long fileTypeID)
        {
            Request request = ServiceClient.CreateRequest("UnityDigitalSignatures", "DigitalSignatures\\VerifyDocumentSignature");
            request.AddParameter("DocumentID", docID);
            request.AddParameter("RevisionID", revID);
            request.AddParameter("FileTypeID", fileTypeID);

            // The "Validity" value is converted to long and cast to SignatureValidity. The cast
            // does not check range, so a value with no named member passes through unchanged.
            long result = Convert.ToInt64(ServiceClient.Execute(request)["Validity"]);
            return (SignatureValidity)result;
        }

        #endregion
    }
}
