using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Meldanix.Services.Web {
	/// <summary>
	/// An HTTP request to the service handler carried through the WCF AdhocExecute operation.
	/// </summary>
	[DataContract]
	public sealed class HttpServiceRequest {
		/// <summary>The route of the service handler, relative to the application.</summary>
		[DataMember]
		public string RelativeUrl { get; set; }

		[DataMember]
		public string FullUrl { get; set; }

		[DataMember]
		public string ApplicationPath { get; set; }

		[DataMember]
		public string Method { get; set; }

		[DataMember]
		public string LCID { get; set; }

		[DataMember]
		public string LCIDUI { get; set; }

		/// <summary>The session the request runs in.</summary>
		[DataMember]
		public string OnBaseSessionId { get; set; }

		[DataMember]
		public HttpServiceHeader[] Headers {
			get { return _headers ?? (_headers = new HttpServiceHeader[0]); }
			set { _headers = value; }
		}

		[DataMember]
		public NameValueCollection Form {
			get { return _form ?? (_form = new NameValueCollection()); }
			set { _form = value; }
		}

		[DataMember]
		public NameValueCollection QueryString {
			get { return _queryString ?? (_queryString = new NameValueCollection()); }
			set { _queryString = value; }
		}

		[DataMember]
		public HttpServiceFile[] Files {
			get { return _files ?? (_files = new HttpServiceFile[0]); }
			set { _files = value; }
		}

		/// <summary>The request body.</summary>
		[DataMember]
		public byte[] RequestBytes {
			get { return _requestBytes ?? (_requestBytes = new byte[0]); }
			set { _requestBytes = value; }
		}

		private HttpServiceHeader[] _headers;
		private NameValueCollection _form;
		private NameValueCollection _queryString;
		private HttpServiceFile[] _files;
		private byte[] _requestBytes;
	}
}
