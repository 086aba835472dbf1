using System;
using System.Web;

namespace Meldanix.MultipartForm
{
    public class SimpleMPFHandler
    {
        private const int WRITE_BUFFER_SIZE = 65536;

        /// <summary>
        /// Handler for a multipart post that only has one part that isn't the xml description tag.
        /// </summary>
        /// <param name="WorkerRequest">The HttpWorkerRequest that ASP.NET(tm) already contructed for you</param>
        /// <param name="context">The current HttpContext that ASP.NET(tm) already contructed for you</param>
        /// <param name="contentType"></param>
        /// <param name="charset"></param>
        /// <param name="version"></param>
        /// <param name="compID"></param>
        /// <returns>returns the full path to the uploaded file.</returns>
        public static string HandleMultipartRequest( HttpWorkerRequest WorkerRequest, HttpContext context, out string contentType, out string charset, out string version, out string compID )
        {
            // build a state holder for the multipart message
            // this will be pushed around from method to method to manage the current byte array
            MPFParseToken readingState = new MPFParseToken(context.Request.Headers);
            try
            {
            
                // Handle the preloaded part of the message
                byte[] preloadedBytes = WorkerRequest.GetPreloadedEntityBody();
                int nContentReceived = 0;
                if ( preloadedBytes != null )
                {
                    nContentReceived = preloadedBytes.Length;
                    MPFStateReader.ProcessCurrentData( ref readingState, preloadedBytes );
                }

                // Read the rest of the message
                if ( !WorkerRequest.IsEntireEntityBodyIsPreloaded() )
                    WriteRemainingRequest( WorkerRequest, ref readingState, nContentReceived );

                MultipartFormPart part = readingState.CurrentPart;
                contentType = part.ContentType;
                charset = part.Charset;
                version = part.Version;
                compID = Convert.ToString(part.Headers["X-compId"]);

                return readingState.CurrentPart.CachedFileLocation;
            }
            finally
            {
                readingState.Dispose();
            }

        }


        // Write the remaining portion of the HTTP request to a physical file
        private static void WriteRemainingRequest( HttpWorkerRequest WorkerRequest, ref MPFParseToken readingState, int nContentReceived )
        {
            int contentLength = Convert.ToInt32(WorkerRequest.GetKnownRequestHeader(HttpWorkerRequest.HeaderContentLength));

            // usually will use the WRITE_BUFFER_SIZE, unless there are less bytes in the request
            int nBytesToRead = WRITE_BUFFER_SIZE;
            byte[] pBytes = new byte[nBytesToRead];

            // if there are fewer bytes in the request, use that instead
            if ( (contentLength - nContentReceived) < nBytesToRead)
            {
                nBytesToRead = (contentLength - nContentReceived);
                pBytes = new byte[nBytesToRead];
            }

            int nBytesRead = 0;

            // read the bytes into the byte[]
            // if there's potentially more bytes read, keep reading and writing
            while ( nBytesToRead > 0 )
            {
                nBytesRead = WorkerRequest.ReadEntityBody(pBytes, nBytesToRead);
                if ( nBytesRead <= 0 )
                    break;
                nContentReceived += nBytesRead;

                if ( nBytesRead > 0 )
                {
                    byte[] bytesRead = new byte[nBytesRead];
                    System.Array.Copy(pBytes, bytesRead, nBytesRead);
                    MPFStateReader.ProcessCurrentData(ref readingState, bytesRead);
                }

                if ( contentLength - nContentReceived < nBytesToRead )
                {
                    nBytesToRead = contentLength - nContentReceived;
                    pBytes = new byte[nBytesToRead];
                }
            }
        }
    }
}
