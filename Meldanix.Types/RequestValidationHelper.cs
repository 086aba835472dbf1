using System;
using System.Text;
using System.Security.Cryptography;
namespace Meldanix.Types
{
    /// <summary>
    /// Request validation helper.
    /// </summary>
    internal class RequestValidationHelper
    {
        /// <summary>
        /// Signs all unsigned requests in a request list.
        /// </summary>
        /// <param name="requests">Requests.</param>
        internal static void SignRequests(RequestList requests)
        {
            foreach (Request request in requests)
            {
                if (String.IsNullOrEmpty(request.Sig))
                {
                    request.SetSig(Sign(request));
                }
            }
        }

        /// <summary>
        /// Creates the signature for a request.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>The request signature.</returns>
        internal static string Sign(Request request)
        {
            StringBuilder hashedString = new StringBuilder(1024);
            hashedString.Append(request.Guid.ToString());
            foreach (Parameter param in request.Parameters)
            {
                hashedString.Append(param.Value == null ? String.Empty : param.Value.ToString());
            }
            string sig;
            using (HashAlgorithm hasher = new SHA1Cng())
            {
                byte[] bytes = hasher.ComputeHash(Encoding.UTF8.GetBytes(hashedString.ToString()));
                sig = Convert.ToBase64String(bytes);
            }

            return sig;
        }
    }
}
