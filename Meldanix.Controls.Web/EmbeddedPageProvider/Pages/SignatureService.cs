using System;
using System.Linq;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.DigitalSignatures;
using static Meldanix.Applications.Web.MeldanixWebUtility;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// The signature pages' client of the application server's digital signatures service.
    /// </summary>
    public class SignatureService
    {
        /// <summary>
        /// The signatures on the requested rendition, newest first: who signed, when and in which
        /// sequence, with the validity of the rendition's signature.
        /// </summary>
        public object ViewSignatures(SignatureRequest signatureRequest)
        {
            IRequest request = SoaAccessor.Instance.CreateRequest("UnityDigitalSignatures", "DigitalSignatures\\GetDocumentSignatures");
            request.AddParameter("DocumentID", signatureRequest.DocumentID);
            request.AddParameter("RevisionID", signatureRequest.RevisionID);
            request.AddParameter("FileTypeID", signatureRequest.FileTypeID);

            IResponse response = SoaAccessor.Instance.ExecuteRequest(request);
            ElementList signatures = (ElementList)response.Parameters.AccessList("Signatures");
            return new
            {
                Validity = ((SignatureValidity)Convert.ToInt64(response.Parameters.Values["Validity"])).ToString(),
                Signatures = signatures.Cast<Element>().Select(signature => new
                {
                    SequenceNumber = Convert.ToInt64(signature["SequenceNumber"]),
                    UserID = Convert.ToInt64(signature["UserID"]),
                    UserName = Convert.ToString(signature["UserName"]),
                    Timestamp = Utility.EpochToDateTime(Convert.ToInt64(signature["Timestamp"]))
                }).ToList()
            };
        }
    }
}
