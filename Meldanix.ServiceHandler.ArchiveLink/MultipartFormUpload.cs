using System;
using System.Text;
using System.Collections;
using System.Web;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// Summary description for MultipartFormUpload.
	/// </summary>
	public class MultipartFormUpload : MultipartForm
	{
		#region Local Fields
		private ArrayList _streamList = new ArrayList();
		#endregion Local Fields

		#region Properties
		public ArrayList Streams 
		{
			get { return _streamList; }
		}//end Streams
		#endregion Properties

		#region Methods
		/// <summary>
		/// Queues a whole byte range as the body. Each append adds its size to ContentLength.
		/// </summary>
		public void AppendSubStream(OBALSubstream subStream) 
		{
			if(ContentType.ToUpper().CompareTo("MULTIPART/FORM-DATA") == 0) 
			{
				throw new ArchiveLinkException(ArchiveLinkStatus.INTERNAL_SERVER_ERROR, 
					"Cannot append data to body.  Content type is either not set or is multipart/form.");
			}//end if

			_streamList.Add(subStream);
			ContentLength += subStream.Size;
		}//end AppendSubStream()


		/// <summary>
		/// When streams are queued, the raw ranges are written with no boundaries. Otherwise each
		/// part is framed by the boundary, and the last marker is the closing form.
		/// </summary>
		public void WriteSelf(HttpResponse response) 
		{
			byte[] boundaryBytes = Encoding.ASCII.GetBytes(
				string.Format("--{0}\r\n", Boundary));

			if(_streamList.Count > 0) 
			{
				response.AddHeader("Content-Length", ContentLength.ToString());
				foreach(OBALSubstream stream in _streamList) 
				{
					writeStream(response, stream);
				}//end foreach
			}//end if
			else 
			{
				foreach(MultipartFormPartUpload part in Parts) 
				{
					response.BinaryWrite(boundaryBytes);
					response.Flush();

					writeHeaders(response, part.Headers);
					response.Flush();

					part.WriteSelf(response);
				}//end foreach

				response.BinaryWrite(Encoding.ASCII.GetBytes(
					string.Format("--{0}--\r\n", Boundary)));
			}//end else
		}//end WriteSelf()


		/// <summary>
		/// Writes the stream's range; WriteSelf sends the Content-Length header for all the streams.
		/// </summary>
		public static void writeStream(HttpResponse response, OBALSubstream stream) 
		{
			if(stream != null) 
			{
				using(stream) 
				{
					byte[] buf = null;
					const int readLength = 65536; //Something sufficiently high, but less than 2GB
					int bytesWritten = 0;

					//Get the content-length
					int remainingBytes = stream.Size;

					do 
					{
						buf = stream.Read(readLength);
						bytesWritten = buf.Length;
						response.OutputStream.Write(buf, 0, bytesWritten);
						response.Flush();
						remainingBytes -= bytesWritten;
					} while(remainingBytes > 0 && bytesWritten > 0);
				}//end using
			}//end if
		}//end writeStream()


		public static void writeHeaders(HttpResponse response, Hashtable headers) 
		{
			string headerComposition = MultipartFormWriter.ComposeHeaderStream(headers);
			byte[] headerBytes = Encoding.ASCII.GetBytes(headerComposition);
			response.BinaryWrite(headerBytes);
		}//end writeHeaders()


		/// <summary>
		/// Figures out length of headers
		/// </summary>
		/// <param name="response"></param>
		/// <param name="headers"></param>
		/// <returns></returns>
		public static int GetHeaderLength(HttpResponse response, Hashtable headers) 
		{
			string headerComposition = MultipartFormWriter.ComposeHeaderStream(headers);
			// The character count equals the ASCII byte count written by writeHeaders only while
			// the headers are plain ASCII.
			return headerComposition.Length;
		}//end GetHeaderLength()

		
		#endregion Methods
	}//end class
}//end namespace Meldanix.ServiceHandler.ArchiveLink
