using System;
using System.IO;
using System.Web;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Applications.Web.Utilities
{
	/// <summary>
	/// Provides stream utility methods used by the OnBase .Net application.
	/// </summary>
	public static class StreamServerUtility
	{
		/// <summary>
		/// The length of the file buffer when copying files to or from the
		/// transfer service.
		/// </summary>
		public const int STREAM_BUFFER_SIZE = 81920;

		/// <summary>
		/// Retrieves a file transfer stream and copies the file to the
		/// current response using a file buffer to chunk the stream
		/// in production amounts.
		/// </summary>
		/// <param name="response">The Current Response.</param>
		/// <param name="serviceClient">The background client request.</param>
		/// <param name="serviceClientUrl">The Service URL Hint</param>
		/// <param name="streamId">The Stream to be retrieved.</param>
		public static void CopyFileTransferStreamToOutput(
			HttpResponse response,
            IServiceClient serviceClient,
			string serviceClientUrl,
			Guid streamId)
		{
			string idString = Convert.ToString(streamId);
			
			using (var outStream = new FileTransferStream(serviceClient, serviceClientUrl, idString))
			{
				outStream.CopyTo(response.OutputStream);
			}
		}

		/// <summary>
		/// Retrieves a file transfer stream and copies the file into a
		/// memory stream.
		/// </summary>
		/// <param name="serviceClient">The background client request.</param>
		/// <param name="serviceClientUrl">The Service URL Hint</param>
		/// <param name="streamId">The Stream to be retrieved.</param>
		public static Stream CopyFileTransferStreamToStream(
			IServiceClient serviceClient,
			string serviceClientUrl,
			Guid streamId)
		{
			var returnStream = new MemoryStream();
			string idString = Convert.ToString(streamId);
			
			using (var outStream = new FileTransferStream(serviceClient, serviceClientUrl, idString))
			{
				outStream.CopyTo(returnStream);
			}
			
			returnStream.Position = 0;
			return returnStream;
		}
        /// <summary>
        /// Sets and base 64 encode string for a given file stream.
        /// </summary>
        /// <param name="response">The Current Response.</param>
        /// <param name="serviceClient">The background client request.</param>
        /// <param name="serviceClientUrl">The Service URL Hint</param>
        /// <param name="streamId">The Stream to be retrieved.</param>
        public static void CopyFileTransferStreamToBase64Response(
            HttpResponse response,
            IServiceClient serviceClient,
			string serviceClientUrl,
			Guid streamId)
        {
            string idString = Convert.ToString(streamId);

            using (var outStream = new FileTransferStream(serviceClient, serviceClientUrl, idString))
            {
                Byte[] inBytes = new Byte[STREAM_BUFFER_SIZE];
                int bytesRead = 0;
                var base64Stream = new System.Security.Cryptography.CryptoStream(
                    response.OutputStream,
                    new System.Security.Cryptography.ToBase64Transform(),
                    System.Security.Cryptography.CryptoStreamMode.Write);
                bytesRead = outStream.Read(inBytes, 0, inBytes.Length);
                while (bytesRead > 0)
                {
                    base64Stream.Write(inBytes, 0, bytesRead);
                    bytesRead = outStream.Read(inBytes, 0, inBytes.Length);
                }
                base64Stream.FlushFinalBlock();
            }
        }

        /// <summary>
        /// Gets a base 64 encoded string from a file transfer stream and
        /// copies the file into a memory stream.
        /// </summary>
        /// <param name="serviceClient">The background client request.</param>
        /// <param name="serviceClientUrl">The Service URL Hint</param>
        /// <param name="streamId">The Stream to be retrieved.</param>
        public static string CopyFileTransferStreamToBase64String(
            IServiceClient serviceClient,
			string serviceClientUrl,
			Guid streamId)
        {
            string returnString = string.Empty;
            string idString = Convert.ToString(streamId);  
          
            using (Stream streamOut = new MemoryStream())
            {
                using (var outStream = new FileTransferStream(serviceClient, serviceClientUrl, idString))
                {
                    outStream.CopyTo(streamOut);
                }
                streamOut.Position = 0;
                returnString = Convert.ToBase64String(StreamUtils.CopyStreamToByteArray(streamOut));
            }
            return returnString;
        }
    }
}
