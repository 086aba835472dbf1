using System.IO;
using System.Web;
using System.Web.UI;

namespace Meldanix
{
    /// <summary>
    /// Extensions available to System.IO.Stream.
    /// </summary>
    public static class StreamServerUtility
    {
        /// <summary>
        /// Copies the contents of a stream to the response output stream.
        /// </summary>
        /// <param name="source">The stream to be copied. </param>
        /// <param name="response">The current HTTP response.</param>
        public static void CopyStreamToHttpResponse(this Stream source, HttpResponse response)
        {
            if (source == null)
            {
                // Nothing to copy.
                return;
            }

            // Copies from the stream's current position to its end; the source is not rewound,
            // closed or disposed here, so the caller keeps ownership.
            source.CopyTo(response.OutputStream);
        }
    }
}
