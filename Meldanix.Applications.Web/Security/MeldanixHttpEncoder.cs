/*
 * Exposes HttpEncoder's protected header encoding as a static call by running it on one shared
 * instance of this subclass and returning the encoded header name and value as a tuple.
 */
using System.Web;
using System.Web.Util;

namespace Meldanix.Applications.Web.Security
{
    public class MeldanixHttpEncoder : HttpEncoder
    {
        private static readonly MeldanixHttpEncoder _encoder = new MeldanixHttpEncoder();

        public static (string encodedName, string encodedValue) HeaderNameValueEncode(string headerName, string headerValue)
        {
            string encodedName = string.Empty;
            string encodedValue = string.Empty;
            _encoder.HeaderNameValueEncode(headerName, headerValue, out encodedName, out encodedValue);
            return (encodedName, encodedValue);
        }
    }
}
