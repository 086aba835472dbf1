/*
 * Produces NilRead viewer, patient search and thumbnail links from one named parameter list. Each
 * public method starts from a freshly parsed copy of the "Static Parameters" query, adds its own
 * keys, and hands the result to build. build resolves the scheme, server and base path, then
 * appends the page name. No state changes between calls, so one call's keys never leak into
 * another.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using Meldanix.Common;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// The NilRead viewer's links, built from the archive's "Server", "Viewer Path", "Enable HTTPS"
    /// and "Static Parameters".
    /// </summary>
    public sealed class NilReadURLProvider : IDICOMURLProvider
    {
        private readonly IEnumerable<VendorNeutralArchiveParameter> _parameters;

        public NilReadURLProvider(IEnumerable<VendorNeutralArchiveParameter> parameters)
        {
            Guard.VerifyArgumentNotNull(parameters, "parameters");
            _parameters = parameters;
        }

        /// <summary>
        /// Unlike the other two links, this one carries the session's user name.
        /// </summary>
        public string GenerateViewingURL(Session session, string studyUID)
        {
            NameValueCollection query = staticQuery();
            query["user"] = session.User.Name;
            query["studyuid"] = studyUID;
            return build("viewer", query);
        }

        public string GenerateFederatedSearchURL(string patientID)
        {
            NameValueCollection query = staticQuery();
            query["patientid"] = patientID;
            return build("search", query);
        }

        public string GenerateThumbnailURL(string studyUID, string deviceID)
        {
            NameValueCollection query = staticQuery();
            query["studyuid"] = studyUID;
            query["device"] = deviceID;
            return build("thumbnail", query);
        }

        /// <summary>
        /// Parsing again on each call gives every link its own collection, so keys set for one page
        /// do not carry over to the next.
        /// </summary>
        private NameValueCollection staticQuery()
        {
            VendorNeutralArchiveParameter staticParameters = _parameters.FirstOrDefault(param => param.Name == "Static Parameters");
            return HttpUtility.ParseQueryString(staticParameters == null ? string.Empty : staticParameters.Value);
        }

        private string build(string page, NameValueCollection query)
        {
            string server = _parameters.First(param => param.Name == "Server").Value;
            // "1" selects HTTPS and "0" selects HTTP; non-numeric text throws, as does a missing
            // "Server" or "Enable HTTPS" entry.
            bool enableHttps = Convert.ToBoolean(Convert.ToInt64(_parameters.First(param => param.Name == "Enable HTTPS").Value));
            VendorNeutralArchiveParameter viewerPath = _parameters.FirstOrDefault(param => param.Name == "Viewer Path");
            // Trailing slashes are trimmed so that exactly one slash joins the page: "nilread/"
            // and "nilread" both give "nilread/viewer", and no entry gives "/viewer".
            string path = viewerPath == null ? string.Empty : viewerPath.Value.TrimEnd('/');
            UriBuilder uriBuilder = new UriBuilder(VendorNeutralArchiveBase.FormatSchemeAndServer(enableHttps, server))
            {
                Path = path + "/" + page,
                Query = query.ToString()
            };
            return uriBuilder.ToString();
        }
    }
}
