using System.IO;
using System.Text;
using System.Collections;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// This class is used to handle the multipart form posts to the clients.
	/// </summary>
	public class MultipartFormWriter
	{
		private const string CRLF = "\r\n";

		public MultipartFormWriter()
		{
		}

		public static void writeHeaders(MemoryStream stream, Hashtable headers)
		{
			//Generate the headers string
			string headerAsString = ComposeHeaderStream(headers);

			byte[] encoded = Encoding.ASCII.GetBytes(headerAsString);
			stream.Write(encoded, 0, encoded.Length);
		}//end writeHeaders()

		/// <summary>
		/// Writes "Name: key=value; key\r\n" for each header and then a blank line, which ends the
		/// header block. Hashtable order means the header order is not fixed.
		/// </summary>
		public static string ComposeHeaderStream(Hashtable headers) 
		{
			//Optimize the holding place for the headers
			StringBuilder sb = new StringBuilder(headers.Keys.Count * 32); //Minimum size

			foreach(string key in headers.Keys)
			{
				sb.AppendFormat("{0}: ", key);
				HeaderItem hItem = (HeaderItem)headers[key];
				int valCnt = hItem.Values.Count;

				foreach(string vKey in hItem.Values.Keys)
				{
					sb.Append(vKey);
					if(hItem.Values[vKey].Length > 0)
						sb.AppendFormat("={0}", hItem.Values[vKey]);
					valCnt--;
					if(valCnt > 0)
						sb.Append("; ");
				}//end foreach

                sb.Append(CRLF);
			}//end foreach

			sb.Append(CRLF);

			return sb.ToString();
		}//end ComposeHeaderStream()


		public static void writeBody(MemoryStream stream, byte[] body)
		{
			stream.Write(body, 0, body.Length);
		}//end writeBody()

		/// <summary>
		/// Builds the whole multipart body in memory: each part is boundary, headers and body,
		/// followed by the closing boundary. A CRLF ends each body before the next boundary.
		/// </summary>
		public static byte[] GetData(MultipartFormPartList parts, string boundary)
		{
			byte[] ret;
			using(MemoryStream stream = new MemoryStream())
			{
				byte[] boundaryBytes = Encoding.ASCII.GetBytes(
					string.Format("--{0}\r\n", boundary));

				foreach(MultipartFormPart part in parts)
				{
					stream.Write(boundaryBytes, 0, boundaryBytes.Length);

					//Write the headers
					writeHeaders(stream, part.Headers);

					//Write the body
					writeBody(stream, part.Body);
					stream.Write(Encoding.ASCII.GetBytes(CRLF), 0, CRLF.Length);
				}//end foreach

				//Write ending boundary marker
				byte[] endBoundaryBytes = Encoding.ASCII.GetBytes(
					string.Format("--{0}--\r\n", boundary));
				stream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

				//Get the bytes of the stream
				ret = stream.ToArray();
			}

			return ret;
		}//end GetData()
	}//end class MultipartFormWriter
}//end namespace Meldanix.ServiceHandler.ArchiveLink
