using System.IO;
using System.Runtime.Serialization;

namespace Meldanix.Services.Web {
	/// <summary>
	/// The answer of the service handler to an <see cref="HttpServiceRequest"/>.
	/// </summary>
	[DataContract]
	public sealed class HttpServiceResponse {
		public HttpServiceResponse() {
			StatusCode = 200;
		}

		[DataMember]
		public int StatusCode { get; set; }

		[DataMember]
		public string ContentType { get; set; }

		[DataMember]
		public HttpServiceHeader[] Headers { get; set; }

		/// <summary>
		/// The response body. Until it is set, it is what was written to <see cref="OutputStream"/>.
		/// </summary>
		[DataMember]
		public byte[] ResponseBytes {
			get {
				if (_responseBytes == null && _outputStream != null) {
					return _outputStream.ToArray();
				}
				return _responseBytes;
			}
			set { _responseBytes = value; }
		}

		/// <summary>
		/// A stream the handler writes the body to.
		/// </summary>
		public Stream OutputStream {
			get { return _outputStream ?? (_outputStream = new MemoryStream()); }
		}

		private byte[] _responseBytes;
		private MemoryStream _outputStream;
	}
}
