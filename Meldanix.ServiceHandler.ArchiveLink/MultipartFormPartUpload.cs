using System.Web;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// Summary description for MultipartFormPartUpload.
	/// </summary>
	public class MultipartFormPartUpload : MultipartBase
	{
		#region Constants
		private const int ONE_KB = 1024;
		#endregion Constants

		#region Local Fields
		/// <summary>
		/// The byte range to stream for this part. Only the last one appended is kept.
		/// </summary>
		private OBALSubstream _stream;
		#endregion Local Fields

		#region Constructors
		public MultipartFormPartUpload()
		{

		}//end ()
		#endregion Constructors

		#region Methods
		public void AppendSubStream(OBALSubstream subStream) 
		{
			if(_stream != null) 
			{
				ContentLength -= _stream.Size;
				if(!ReferenceEquals(_stream, subStream)) 
				{
					((System.IDisposable)_stream).Dispose();
				}//end if
			}//end if
			_stream = subStream;
			// Replaces the previous stream's size with the new one, so the length matches the single stream kept.
			ContentLength += subStream.Size;
		}//end AppendSubStream()


		/// <summary>
		/// Streams the range in 64 KB chunks and flushes after each one. The using block closes the
		/// base stream, so this can only be called once.
		/// </summary>
		public void WriteSelf(HttpResponse response) 
		{
			if(_stream != null) 
			{
				using(_stream) 
				{
					byte[] buf = null;
					const int readLength = 65536; //Something sufficiently high, but less than 2GB
					int bytesWritten = 0;

					//Get the content-length
					int remainingBytes = _stream.Size;

					do 
					{
						buf = _stream.Read(readLength);
						bytesWritten = buf.Length;
						response.OutputStream.Write(buf, 0, bytesWritten);
						response.Flush();
						// The loop also stops on an empty read, so a short source cannot make it
						// spin forever.
						remainingBytes -= bytesWritten;
					} while(remainingBytes > 0 && bytesWritten > 0);
				}//end using
			}//end if
		}//end WriteSelf()
		#endregion Methods
	}//end class
}//end namespace Meldanix.ServiceHandler.ArchiveLink
