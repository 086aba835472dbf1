using System;
using System.IO;
using System.Web;

namespace Meldanix.Applications.Web.Extensions
{
    public static class StreamExtensions
    {
        const int BUFFER_SIZE_64KB = 65536;

        /// <summary>
        /// Copies a <see cref="Stream"/>s content to an <see cref="HttpResponse"/>
        /// </summary>
        /// <param name="source">Source <see cref="Stream"/>.</param>
        /// <param name="httpResponse">Destination <see cref="HttpResponse"/> whose OutputStream gets written to.</param>
        /// <param name="startPosition">Starting position of source.</param>
        /// <param name="endPosition">Ending position of source.</param>
        /// <param name="fileLength">Size of source.</param>
        /// <param name="maxBufferSize">Maximum chunks size in bytes. Default is 65536 (64Kb).</param>
        public static void CopyToHttpResponse(this Stream source, HttpResponse httpResponse, Int64 fileLength, Int64 startPosition, Int64 endPosition, Int32 maxBufferSize = BUFFER_SIZE_64KB)
        {
            if (maxBufferSize <= 0)
            {
                throw new ArgumentException("maxBufferSize must be greater than zero");
            }

            if (startPosition < 0 || endPosition > fileLength || startPosition > endPosition)
            {
                throw new HttpException(416, "Requested Range Not Satisfiable");
            }

            // Flush the data
            httpResponse.Flush();

            Int64 bytesToRead = endPosition - startPosition;

            Int32 currentRead = 0;
            byte[] buffer = new Byte[Math.Min(bytesToRead, maxBufferSize)];
            source.Seek(startPosition, SeekOrigin.Begin);

            while (bytesToRead > 0 && httpResponse.IsClientConnected)
            {
                //Read the data in buffer
                currentRead = source.Read(buffer, 0, (Int32)Math.Min(buffer.Length, bytesToRead));
                bytesToRead -= currentRead;
                // Write the stream to HTTP directly.
                httpResponse.OutputStream.Write(buffer, 0, currentRead);

                //Flush out the stream to response     
                if (httpResponse.BufferOutput)
                {
                    httpResponse.Flush();
                }
            }
        }
    }
}
