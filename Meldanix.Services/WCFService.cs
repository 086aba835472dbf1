/*
 * Exposes a WCF contract for a ping, an XML execute call and a JSON adhoc POST endpoint, and
 * implements the adhoc call by adapting the serialized HttpServiceRequest to the common HTTP
 * handler interfaces. AdhocExecute wraps the request in an adapter and creates a response adapter
 * that buffers headers and body in memory. It then builds a context whose authenticator looks up
 * the session by the request's OnBaseSessionId, routes the relative URL, and converts the response
 * adapter back into a DTO. Bodies pass through a stream wrapper that copies its buffer into the
 * DTO when disposed, so that conversion must run after the handler has finished writing. A custom
 * host factory creates the host for WcfService.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.Authentication.ExtendedProtection;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;
using System.ServiceModel.Web;
using System.Web;
using Meldanix.Core;
using Meldanix.Server.Diagnostics;
using Meldanix.Services.Common.Services.Http;
using static Meldanix.Services.Configuration;
using Meldanix.Services.Web;
using HttpRequest = System.Web.HttpRequest;
using HttpResponse = System.Web.HttpResponse;

namespace Meldanix.Services {
	/// <summary>
	/// Only AdhocExecute is mapped to web POST requests under adhoc/, with JSON used for both the
	/// request body and the result.
	/// </summary>
	[ServiceContract]
	public interface IAppServerService {
		[OperationContract( Name = "Ping" )] string Ping();

		[OperationContract( Name = "Execute" )] string Execute(string xml);

		[OperationContract( Name = "AdhocExecute" ),
		 WebInvoke( Method = "POST", UriTemplate = "adhoc/{*relativeUrl}", ResponseFormat = WebMessageFormat.Json,
			 RequestFormat = WebMessageFormat.Json )]
		HttpServiceResponse AdhocExecute(HttpServiceRequest request);
	}
}

namespace Meldanix.Services.Web {
	public sealed class WcfService : IAppServerService {
		public string Ping() {
			return ServiceUtility.Ping();
		}

		public string Execute(string strXML) {
			// WCF calls have no HTTP headers to read, so the client default serialization context
			// is always used.
			return Service.Execute(strXML, Meldanix.Types.SerializationContext.ClientDefault);
		}

		/// <summary>
		/// The context resolves its session while it is constructed, which happens before routing,
		/// so the handler already sees the caller's session.
		/// </summary>
		public HttpServiceResponse AdhocExecute(HttpServiceRequest request) {

			WcfHttpRequest httpRequest = new WcfHttpRequest(request);
			WcfHttpResponse httpResponse = new WcfHttpResponse();

			Meldanix.Services.Common.Services.Http.HttpServiceContext context =
				new WcfServiceContext(new AuthenticationContext(new WcfCoreAuthenticator(request), false), httpRequest, httpResponse);

			// Routing takes the URL and locale ids from the request DTO itself, not from the
			// adapters built above.
			HttpServiceHandler.RouteRequest(request.RelativeUrl, context, request.LCID, request.LCIDUI);

			// Runs only after routing returns, so everything the handler wrote into the buffered
			// stream is captured.
			return httpResponse.ToHttpServiceResponse();
		}

		#region Nested Clasess

		/// <summary>
		/// Supplies the session for an adhoc call from the session id carried in the request DTO,
		/// keeping both the request and the session it found.
		/// </summary>
		private sealed class WcfCoreAuthenticator : Meldanix.Types.IAuthenticator {
			public WcfCoreAuthenticator(HttpServiceRequest request) {
				_request = request;
			}

			#region IAuthenticator Members

			public object Authenticate() {
				// The params overload never reads its extra arguments, so both overloads behave
				// the same.
				return Authenticate(null);
			}

			/// <summary>
			/// The session is resolved once and cached. With no session id it stays null, and later
			/// calls retry the lookup.
			/// </summary>
			public object Authenticate(params object[] extra) {
				if (_session == null) {
					string sessionId = _request.OnBaseSessionId;
					if (!string.IsNullOrEmpty(sessionId)) {
						AppServices appServices = new AppServices();
						_session = appServices.GetSession(sessionId);
					}
				}             
				return _session;
			}

			/// <summary>
			/// Closing is not supported here, so a caller that closes this authenticator gets
			/// NotSupportedException.
			/// </summary>
			public void Close() {
				throw new NotSupportedException();
			}

			#endregion

			#region Private members

			private HttpServiceRequest _request;
			private Session _session;
			#endregion
		}

		/// <summary>
		/// Exposes one uploaded file from the request DTO through the file interface the handlers
		/// use. GetFile builds a new wrapper on each call, so two lookups of the same key get
		/// separate streams.
		/// </summary>
		private sealed class WcfHttpFile : Meldanix.Services.Common.Services.Http.IHttpPostedFile {
			public WcfHttpFile(HttpServiceFile file) {
				_file = file;
			}

			public string FileName {
				get { return _file.Name; }
			}

			public Stream Stream {
				get {
					if (_stream == null) {
						// Created lazily so each file object hands out the same stream, wrapping
						// the uploaded bytes.
						_stream = new MemoryStream(_file.Bytes);
					}

					return _stream;
				}
			}

			#region Private Data

			private readonly HttpServiceFile _file;
			private Stream _stream;
			#endregion
		}

		private sealed class WcfHttpRequest : Meldanix.Services.Common.Services.Http.IHttpRequest {
			public WcfHttpRequest(HttpServiceRequest request) {
				_request = request;
			}

			public string ApplicationPath {
				get { return _request.ApplicationPath; }
			}

			/// <summary>
			/// Linear, case-insensitive scan: with duplicate headers the first match wins, and a
			/// missing header gives null.
			/// </summary>
			string GetHeader(string name) {
				foreach (HttpServiceHeader header in _request.Headers) {
					if (string.Equals(header.Name, name, StringComparison.OrdinalIgnoreCase))
						return header.Value;
				}

				return null;
			}

			/// <summary>
			/// Returns the raw If-None-Match value with no parsing of tag lists or weak markers.
			/// </summary>
			public string ETag {
				get { return GetHeader("If-None-Match"); }
			}

			public System.Collections.Specialized.NameValueCollection Form {
				get { return _request.Form; }
			}

			/// <summary>
			/// A missing or empty header gives null. Otherwise an RFC 1123 value is converted to
			/// UTC, and a malformed value throws FormatException from DateTime.Parse.
			/// </summary>
			public DateTime? IfModifiedSince {
				get {
					string header = GetHeader("If-Modified-Since");
					return string.IsNullOrEmpty(header)
						? (DateTime?) null
						: DateTime.Parse( header, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal );
				}
			}

			public string Method {
				get { return _request.Method; }
			}

			public Stream Stream {
				get {
					if (_stream == null) {
						// The wrapper copies any writes back into RequestBytes when it is
						// disposed.
						_stream = new HttpServiceMemoryStreamWrapper(new MemoryStream(_request.RequestBytes), _request);
					}

					return _stream;
				}
			}

			public NameValueCollection QueryString {
				get { return _request.QueryString; }
			}

			/// <summary>
			/// A new Uri is built on every read, and a relative or malformed FullUrl throws
			/// UriFormatException.
			/// </summary>
			public Uri URL {
				get { return new Uri(_request.FullUrl); }
			}

			public string Get( string name ) {
				// Matching is case-insensitive on the name. A value containing '=' is cut at the
				// first '=', and values are returned without URL decoding.
				string queryString =_request.QueryString.ToString();

				// Stripping the leading '?' lets the first pair match too, so "?a=1&b=2" yields
				// the pairs "a=1" and "b=2".
				if (queryString.StartsWith("?")) { queryString = queryString.Remove(0, 1); }

				foreach (string var in queryString.Split('&')) {
					// The prefix test includes '=', so for name "id" the pair "idx=5" does not
					// match but "ID=7" returns "7". A pair written as "id=" returns an empty
					// string.
					if (var.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase))
						return var.Split('=')[1];
				}

				return null;
			}

			/// <summary>
			/// Returns a wrapper for the first file whose key matches case-insensitively, or null
			/// when no file matches.
			/// </summary>
			public WcfService.WcfHttpFile GetFile( string name ) {
				foreach (HttpServiceFile file in _request.Files) {
					if (string.Equals(name, file.KeyName, StringComparison.OrdinalIgnoreCase))
						return new WcfHttpFile(file);
				}

				return null;
			}

			#region Private Data

			private readonly HttpServiceRequest _request;
			private Stream _stream;
			#endregion
		}

		/// <summary>
		/// Collects status, content type, headers and body in memory for the adhoc reply. Headers
		/// stay in a case-insensitive collection until ToHttpServiceResponse copies them into the
		/// DTO.
		/// </summary>
		private sealed class WcfHttpResponse : Meldanix.Services.Common.Services.Http.IHttpResponse {
			public WcfHttpResponse() {
				_response = new HttpServiceResponse();
			}

			public string CacheControl {
				get {
					// With no Cache-Control header the getter reports "NoCache", the enum name,
					// although nothing is added to the headers.
					string source = _headers.Get("Cache-Control");
					if (string.IsNullOrEmpty(source))
						return HttpCacheability.NoCache.ToString();
					return source;
				}
				set { _headers["Cache-Control"] = value; }
			}

			public string ContentType {
				get { return _response.ContentType; }
				set { _response.ContentType = value; }
			}

			public string ContentDisposition {
				get { return _headers.Get("Content-Disposition"); }
				set { _headers["Content-Disposition"] = value; }
			}

			public string EntityTag {
				get { return _headers.Get("ETag"); }
				set { _headers["ETag"] = value; }
			}

			public DateTime Expires {
				get { return default(DateTime); }
				set { }
			}

			public DateTime LastModifiedDate {
				get {
					string str = _headers.Get("Last-Modified");
					// Parsed with the invariant culture, matching the HTTP date format written
					// by the setter.
					return str != null ? DateTime.Parse(str, CultureInfo.InvariantCulture) : default(DateTime);
				}
				set
				{
					// ToUniversalTime treats a Local or Unspecified value as local time, and the
					// "R" format then writes RFC 1123 text in GMT.
					string changedValue = value.ToUniversalTime().ToString("R", CultureInfo.InvariantCulture);
					_headers["Last-Modified"] = (changedValue);
				}
			}

			/// <summary>
			/// Returns the DTO's own output stream directly, bypassing the buffered wrapper behind
			/// Stream.
			/// </summary>
			public Stream OutputStream
			{
				get
				{ 
					return _response.OutputStream; }
			}

			public int StatusCode
			{ 
				get { return _response.StatusCode; }
				set { _response.StatusCode = value; }
			}

			public Stream Stream {
				get {
					if (_stream == null) {
						// Starts empty; bytes written here reach ResponseBytes only when the
						// wrapper is disposed.
						_stream = new HttpServiceMemoryStreamWrapper(new MemoryStream(), _response);
					}

					return _stream;
				}
			}

			/// <summary>
			/// NameValueCollection.Add appends, so adding a name twice keeps both values (Get joins
			/// them with commas), whereas the indexer setters above replace any earlier value.
			/// </summary>
			public void AddHeader(string name, string value)
			{
				_headers.Add(name, value);
			}

			public HttpServiceResponse ToHttpServiceResponse()
			{
				// Disposing the stream copies its buffer into ResponseBytes, so everything written
				// through Stream reaches the response only after this call.
				_response.Headers = HttpServiceHeader.FromNameValueCollection(_headers);

				// When no handler touched Stream, ResponseBytes is left as it was. Clearing the
				// field means a later read of Stream starts a new, empty buffer.
				if (_stream != null) {
					_stream.Dispose();
					_stream = null;
				}

				return _response;
			}

			#region Private Data
			private Stream _stream;
			private readonly HttpServiceResponse _response;

			private readonly NameValueCollection _headers = new NameValueCollection(StringComparer.OrdinalIgnoreCase);

			#endregion
		}

		/// <summary>
		/// Binds the authentication context and the request and response adapters for one adhoc
		/// call. Setting Request or Response throws.
		/// </summary>
		private sealed class WcfServiceContext : Meldanix.Services.Common.Services.Http.HttpServiceContext {
			public WcfServiceContext(AuthenticationContext authenticationContext, WcfHttpRequest request, WcfHttpResponse response) {
				_authenticationContext = authenticationContext;
				// The session is looked up once, here, so ProcessingLock uses the session found at
				// construction time.
				_session = _authenticationContext.CheckSession();
				_request = request;
				_response = response;
			}

			public override AuthenticationContextBase AuthenticationContext
			{
				get
				{ 
					return _authenticationContext;
				}
			}

			public override object ProcessingLock
			{ 
				// Throws NullReferenceException when no session was resolved.
				get { return _session.SoaLock; }
			}

			public override Meldanix.Services.Common.Services.Http.IHttpRequest Request {
				get { return _request; }
				protected set { throw new NotSupportedException(); }
			}

			public override Meldanix.Services.Common.Services.Http.IHttpResponse Response {
				get { return _response; }
				protected set { throw new NotSupportedException(); }
			}

			/// <summary>
			/// Query and file lookups go to the request adapter and use its case-insensitive
			/// matching.
			/// </summary>
			public override string Get( string name ) {
				return _request.Get( name );
			}

			public override Meldanix.Services.Common.Services.Http.IHttpPostedFile GetFile( string name ) {
				return _request.GetFile( name );
			}

			private readonly AuthenticationContext _authenticationContext;
			private Session _session;
			private WcfHttpRequest _request;
			private WcfHttpResponse _response;
		}

		/// <summary>
		/// Forwards every Stream member to a MemoryStream. On disposal it writes the buffer into
		/// whichever DTO it was built with, and each constructor sets exactly one of _request and
		/// _response.
		/// </summary>
		private sealed class HttpServiceMemoryStreamWrapper : Stream {
			public HttpServiceMemoryStreamWrapper(MemoryStream wrappedStream, HttpServiceRequest request) {
				_wrappedStream = wrappedStream;
				_request = request;
			}

			public HttpServiceMemoryStreamWrapper(MemoryStream wrappedStream, HttpServiceResponse response) {
				_wrappedStream = wrappedStream;
				_response = response;
			}

			public override bool CanRead { get { return _wrappedStream.CanRead; } }
			public override bool CanSeek { get { return _wrappedStream.CanSeek; } }
			public override bool CanWrite { get { return _wrappedStream.CanWrite; } }
			public override void Flush() { _wrappedStream.Flush(); }
			public override long Length { get { return _wrappedStream.Length; } }
			public override long Position { get { return _wrappedStream.Position; } set { _wrappedStream.Position = value; } }
			public override int Read( byte[] buffer, int offset, int count ) { return _wrappedStream.Read( buffer, offset, count ); }
			public override long Seek( long offset, SeekOrigin origin ) { return _wrappedStream.Seek( offset, origin ); }
			public override void SetLength( long value ) { _wrappedStream.SetLength( value ); }
			public override void Write( byte[] buffer, int offset, int count ) { _wrappedStream.Write( buffer, offset, count ); }

			/// <summary>
			/// Copies the buffer back even during finalization. Only explicit disposal closes the
			/// wrapped MemoryStream, and base.Dispose runs even if the copy throws.
			/// </summary>
			protected override void Dispose( bool disposing ) {
				try {
					_wrappedStream.Flush();

					if (_request != null) {
						// ToArray copies bytes only up to Length, not the whole capacity; writing
						// 3 bytes into an empty stream gives a 3-byte array. For a request the
						// initial RequestBytes are copied back even if nothing was written.
						_request.RequestBytes = _wrappedStream.ToArray();
					} else if (_response != null) {
						_response.ResponseBytes = _wrappedStream.ToArray();
					}

					if (disposing)
						_wrappedStream.Close();
				}
				finally {
					base.Dispose( disposing );
				}
			}

			private readonly MemoryStream _wrappedStream;
			private readonly HttpServiceRequest _request;
			private readonly HttpServiceResponse _response;
		}
		#endregion // Nested Class
	}

	/// <summary>
	/// Adds nothing to ServiceHost; it only passes the service type and base addresses to the base
	/// constructor.
	/// </summary>
	public class WcfServiceHost : ServiceHost {
		public WcfServiceHost(
			Type serviceType, params Uri[] baseAddresses )
			: base( serviceType, baseAddresses ) {
		}
	}

	/// <summary>
	/// Always hosts WcfService, whatever constructorString names.
	/// </summary>
	public class WcfServiceHostFactory : ServiceHostFactory {
		public override ServiceHostBase CreateServiceHost(
			string constructorString, Uri[] baseAddresses ) {
			// The base addresses are passed through unchanged.
			return new WcfServiceHost( typeof( WcfService ), baseAddresses );
		}
	}
}
