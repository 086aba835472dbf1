using System;
using System.Net.Http;
using System.Net.Http.Headers;
using IdentityModel.Client;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	/// <summary>
	/// Implements the HTTP requests to communicate with the
	/// Scan Signature Deficiencies service running in Epic.
	/// </summary>
	public sealed class ScanSignatureHttpClient
		: IScanSignatureClient
	{
		private const string MEDIA_TYPE = "application/json";
		private readonly EpicScanSigApiLogger _logger;
		private readonly Uri _uri;
		private readonly string _epicAccessToken;
		private readonly HttpClient _client;

		/// <summary>
		/// Creates a new instance of the <see cref="ScanSignatureHttpClient" /> class.
		/// </summary>
		/// <param name="logger">A logger instance. This cannot be null, otherwise an ArgumentNullException will be thrown.</param>
		/// <param name="uri">Uri for POST request to Epic's service.</param>
		/// <param name="epicAccessToken">The FHIR Epic access token used for bearer authentication</param>
		/// <param name="client">The <see cref="HttpClient"/> to use. If null, the default client will be used.</param>
		/// <remarks>The <see cref="Logger"/> cannot be null, otherwise an <see cref="ArgumentNullException"/> will be thrown.</remarks>
		/// <exception cref="ArgumentNullException"><paramref name="logger"/> or <paramref name="uri"/> is null</exception>
		/// <exception cref="ArgumentException"><paramref name="epicAccessToken"/> is empty or only whitespace</exception>
		public ScanSignatureHttpClient( Microsoft.Extensions.Logging.ILogger logger, Uri uri, string epicAccessToken, HttpClient client = null )
		{
			// The token is checked before the logger, so a bad token throws even when logger is
			// also null.
			Guard.StringIsNotNullOrWhitespace( epicAccessToken, nameof( epicAccessToken ) );
			Guard.VerifyArgumentNotNull( logger, nameof( logger ) );

			_logger = new EpicScanSigApiLogger( logger );
			
			_uri = uri ?? throw new ArgumentNullException( nameof( uri ) );
			_epicAccessToken = epicAccessToken;
			// The Accept header is added to the client's defaults, so a shared client passed in is
			// changed for all its callers.
			_client = client ?? HttpClientFactory.Create();
			_client.DefaultRequestHeaders.Accept.Add( new MediaTypeWithQualityHeaderValue( MEDIA_TYPE ) );
		}

		public async Task<UpdateScanDeficiencyResponse> SendRequestAsync( UpdateScanDeficiencyRequest request )
		{
			Guard.VerifyArgumentNotNull( request, nameof( request ) );

			_logger.LogDebug( "Setting bearer token." );
			// Set on every send, so the client's default Authorization header always carries this
			// token.
			_client.SetBearerToken( _epicAccessToken );

			_logger.LogDebug( "Serializing request to JSON string." );
			string requestContentString = JsonConvert.SerializeObject( request );

			_logger.LogDebug( "Sending POST to: {url}", _uri );
			_logger.LogTrace( "JSON Content: {content}", requestContentString );

			var response = await _client.PostAsync(
				_uri,
				new StringContent( requestContentString, Encoding.UTF8, MEDIA_TYPE ) ).ConfigureAwait( false );

			_logger.LogTrace( "Checking response status code." );
			// A non-success status throws HttpRequestException instead of returning a response.
			response.EnsureSuccessStatusCode();

			_logger.LogTrace( "Reading response content." );
			string responseContentString = await response.Content.ReadAsStringAsync().ConfigureAwait( false );

			_logger.LogTrace( "Response content: {responseContentString}", responseContentString );
			// An empty body deserializes to null.
			return JsonConvert.DeserializeObject<UpdateScanDeficiencyResponse>( responseContentString );
		}
	}
}
