using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Microsoft;
using Newtonsoft.Json;
using RestSharp;

namespace Meldanix.SMS.SDK
{
	/// <summary>
	/// Single process-wide client reached through Instance; the private constructor stops callers
	/// from making their own, so Init and Uninit apply to every caller that shares it.
	/// </summary>
	public sealed class SmsClient : ISmsClient
	{
		/// <summary>
		/// Base URI for Accounts endpoints.
		/// </summary>
		private const string ACCOUNTSBASEURI = "api/tmb/accounts/";

		/// <summary>
		/// Error message when the SMS Client has not been initialized.
		/// </summary>
		internal const string INITIALIZECLIENT = "Please initialize the Text Messaging Broker Client.";

		/// <summary>
		/// Exception message when an Error Response is present.
		/// </summary>
		private const string EXCEPTIONMESSAGE = "Error retrieving response. Refer to the inner exception for more details.";

		/// <summary>
		/// Content-Type Header Key.
		/// </summary>
		internal const string CONTENTTYPE = "Content-Type";

		/// <summary>
		/// Application/json Content Type Value.
		/// </summary>
		internal const string APPLICATIONJSON = "application/json";

		/// <summary>
		/// Instance of the SMS Client.
		/// </summary>
		private static ISmsClient _instance;

		/// <summary>
		/// Base URI for Health endpoint.
		/// </summary>
		internal const string HEALTHCHECKBASEURI = "api/tmb/health";

		/// <summary>
		/// Error message when the SMS API is not healthy.
		/// </summary>
		private const string HEALTHCHECKEXCEPTIONMESSAGE = "Text Messaging Broker API communication error. TMB is not ready to accept queries. Contact your system administrator.";

		/// <summary>
		/// Base URI for Messages endpoints.
		/// </summary>
		private const string MESSAGESBASEURI = "api/tmb/messages/";

		/// <summary>
		/// Base URI for Phone Numbers endpoints.
		/// </summary>
		private const string PHONENUMBERSBASEURI = "api/tmb/accounts/{0}/phonenumbers";

		/// <summary>
		/// Base URI for Provider endpoints.
		/// </summary>
		private const string PROVIDERSBASEURI = "api/tmb/providers";

		/// <inheritdoc cref="ISmsClient.CreateAccount(Account)"/>
		Account ISmsClient.CreateAccount(Account options)
		{
			// The initialization check comes before argument checks, so an uninitialized client
			// reports that first even when the arguments are also invalid.
			RequireSmsClientInitialization();
			Requires.NotNull(options, nameof(options));

			// The path ends in a slash, so the create request goes to the collection root, e.g.
			// "api/tmb/accounts/".
			return Post(ACCOUNTSBASEURI, options);
		}

		/// <inheritdoc cref="ISmsClient.CreateAccountAsync(Account)"/>
		async Task<Account> ISmsClient.CreateAccountAsync(Account options)
		{
			RequireSmsClientInitialization();
			Requires.NotNull(options, nameof(options));

			return await PostAsync(ACCOUNTSBASEURI, options).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.CreateAccount(string, AccountType, string, string)"/>
		Account ISmsClient.CreateAccount(string name, AccountType accountType, string providerId, string accountSecret)
		{
			RequireSmsClientInitialization();
			Requires.NotNullOrWhiteSpace(name, nameof(name));
			Requires.NotNullOrWhiteSpace(providerId, nameof(providerId));
			Requires.NotNullOrWhiteSpace(accountSecret, nameof(accountSecret));

			// Goes back through Instance to the Account overload, so the null and initialization
			// checks there run again on the built object.
			return Instance.CreateAccount(new Account
			{
				Name = name,
				Type = accountType,
				ProviderId = providerId,
				AccountSecret = accountSecret
			});
		}

		/// <inheritdoc cref="ISmsClient.CreateAccountAsync(string, AccountType, string, string)"/>
		async Task<Account> ISmsClient.CreateAccountAsync(string name, AccountType accountType, string providerId, string accountSecret)
		{
			RequireSmsClientInitialization();
			Requires.NotNullOrWhiteSpace(name, nameof(name));
			Requires.NotNullOrWhiteSpace(providerId, nameof(providerId));
			Requires.NotNullOrWhiteSpace(accountSecret, nameof(accountSecret));

			return await Instance.CreateAccountAsync(new Account
			{
				Name = name,
				Type = accountType,
				ProviderId = providerId,
				AccountSecret = accountSecret
			}).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.ListAccounts"/>
		IEnumerable<Account> ISmsClient.ListAccounts()
		{
			RequireSmsClientInitialization();

			return Get<List<Account>>(ACCOUNTSBASEURI);
		}

		/// <inheritdoc cref="ISmsClient.ListAccountsAsync"/>
		async Task<IEnumerable<Account>> ISmsClient.ListAccountsAsync()
		{
			RequireSmsClientInitialization();

			return await GetAsync<List<Account>>(ACCOUNTSBASEURI).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.GetAccount(long)"/>
		Account ISmsClient.GetAccount(long accountId)
		{
			RequireSmsClientInitialization();
			// Ids must be at least 1; zero or a negative id throws before any request or health
			// check is made.
			Requires.Range(accountId > 0, nameof(accountId));

			// The id is appended straight after the trailing slash of the base, e.g. id 42 gives
			// "api/tmb/accounts/42".
			return Get<Account>($"{ACCOUNTSBASEURI}{accountId}");
		}

		/// <inheritdoc cref="ISmsClient.GetAccountAsync(long)"/>
		async Task<Account> ISmsClient.GetAccountAsync(long accountId)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));

			return await GetAsync<Account>($"{ACCOUNTSBASEURI}{accountId}").ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.UpdateAccount(Account)"/>
		bool ISmsClient.UpdateAccount(Account options)
		{
			RequireSmsClientInitialization();
			Requires.NotNull(options, nameof(options));

			// The target URL comes from options.Id, so an object with an unset Id is sent to the
			// path built from that value; only the explicit-id overload checks the range.
			return Update($"{ACCOUNTSBASEURI}{options.Id}", options);
		}

		/// <inheritdoc cref="ISmsClient.UpdateAccountAsync(Account)"/>
		async Task<bool> ISmsClient.UpdateAccountAsync(Account options)
		{
			RequireSmsClientInitialization();
			Requires.NotNull(options, nameof(options));

			return await UpdateAsync($"{ACCOUNTSBASEURI}{options.Id}", options).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.UpdateAccount(long, string, AccountType, string, string)"/>
		bool ISmsClient.UpdateAccount(long accountId, string name, AccountType accountType, string providerId, string accountSecret)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));
			Requires.NotNullOrWhiteSpace(name, nameof(name));
			Requires.NotNullOrWhiteSpace(providerId, nameof(providerId));
			Requires.NotNullOrWhiteSpace(accountSecret, nameof(accountSecret));

			return Instance.UpdateAccount(new Account { Id = accountId, Name = name, Type = accountType, ProviderId = providerId, AccountSecret = accountSecret });
		}

		/// <inheritdoc cref="ISmsClient.UpdateAccountAsync(long, string, AccountType, string, string)"/>
		async Task<bool> ISmsClient.UpdateAccountAsync(long accountId, string name, AccountType accountType, string providerId, string accountSecret)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));
			Requires.NotNullOrWhiteSpace(name, nameof(name));
			Requires.NotNullOrWhiteSpace(providerId, nameof(providerId));
			Requires.NotNullOrWhiteSpace(accountSecret, nameof(accountSecret));

			return await Instance.UpdateAccountAsync(new Account { Id = accountId, Name = name, Type = accountType, ProviderId = providerId, AccountSecret = accountSecret }).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.DeleteAccount(long)"/>
		bool ISmsClient.DeleteAccount(long accountId)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));

			// Account only serves as the type for reading an error body here; no body object is
			// sent.
			return Delete<Account>($"{ACCOUNTSBASEURI}{accountId}");
		}

		/// <inheritdoc cref="ISmsClient.DeleteAccountAsync(long)"/>
		async Task<bool> ISmsClient.DeleteAccountAsync(long accountId)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));

			return await DeleteAsync<Account>($"{ACCOUNTSBASEURI}{accountId}").ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.VerifyCredentials(AccountType, Credentials)"/>
		bool ISmsClient.VerifyCredentials(AccountType accountType, Credentials options)
		{
			RequireSmsClientInitialization();
			// Default is refused because the account type becomes a path segment. For example, a
			// type named Sample gives "api/tmb/providers/Sample".
			Requires.Argument(accountType != AccountType.Default, nameof(accountType), "Account type cannot be Default.");
			Requires.NotNull(options, nameof(options));

			// Only the HTTP success flag is returned. A rejected credential and a failed call both
			// yield false, and the response body is not read.
			return PostCredentials($"{PROVIDERSBASEURI}/{accountType}", options);
		}

		/// <inheritdoc cref="ISmsClient.VerifyCredentialsAsync(AccountType, Credentials)"/>
		async Task<bool> ISmsClient.VerifyCredentialsAsync(AccountType accountType, Credentials options)
		{
			RequireSmsClientInitialization();
			Requires.Argument(accountType != AccountType.Default, nameof(accountType), "Account type cannot be Default.");
			Requires.NotNull(options, nameof(options));

			return await PostCredentialsAsync($"{PROVIDERSBASEURI}/{accountType}", options).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.VerifyCredentials(AccountType, string, string)"/>
		bool ISmsClient.VerifyCredentials(AccountType accountType, string username, string password)
		{
			RequireSmsClientInitialization();
			Requires.Argument(accountType != AccountType.Default, nameof(accountType), "Account type cannot be Default.");
			Requires.NotNullOrWhiteSpace(username, nameof(username));
			Requires.NotNullOrWhiteSpace(password, nameof(password));

			return Instance.VerifyCredentials(
				accountType,
				new Credentials { Username = username, Password = password }
			);
		}

		/// <inheritdoc cref="ISmsClient.VerifyCredentialsAsync(AccountType, string, string)"/>
		async Task<bool> ISmsClient.VerifyCredentialsAsync(AccountType accountType, string username, string password)
		{
			RequireSmsClientInitialization();
			Requires.Argument(accountType != AccountType.Default, nameof(accountType), "Account type cannot be Default.");
			Requires.NotNullOrWhiteSpace(username, nameof(username));
			Requires.NotNullOrWhiteSpace(password, nameof(password));

			return await Instance.VerifyCredentialsAsync(
				accountType,
				new Credentials { Username = username, Password = password }
			).ConfigureAwait(false);
		}

		/// <summary>
		/// Private so that all access goes through Instance.
		/// </summary>
		private SmsClient()
		{
		}

		/// <summary>
		/// Gets a static instance of the SMS Client.
		/// </summary>
		public static ISmsClient Instance => _instance ?? (_instance = new SmsClient());

		/// <summary>
		/// Rest client used to send the requests.
		/// </summary>
		internal RestSharp.IRestClient RestClient { get; private set; }

		/// <summary>
		/// Call this method to initialize the Text Messaging Broker SMS Client
		/// </summary>
		/// <param name="location">Base URL for the request</param>
		[ExcludeFromCodeCoverage]
		public void Init(string location)
		{
			// A new RestClient is built for the given base URL, and every resource path below is
			// resolved against it.
			RestClient = new RestClient(location);
			Init(RestClient);
		}

		/// <summary>
		/// Call this method to initialize the Text Messaging Broker SMS Client
		/// </summary>
		/// <param name="restClient">Rest client for the request</param>
		public void Init(IRestClient restClient)
		{
			// Passing null here has the same effect as Uninit: later calls fail the initialization
			// check.
			RestClient = restClient;
		}

		/// <summary>
		/// Uninitializes the Text Messaging Broker SMS Client
		/// </summary>
		public void Uninit()
		{
			// Later calls throw the "Please initialize" argument error until Init is called again.
			RestClient = null;
		}

		/// <summary>
		/// Executes a POST request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>An instance of T.</returns>
		internal T Post<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			// Each request first makes its own health request, so every call costs two round
			// trips. If the health request fails, an SmsResourceException is thrown and the real
			// request is never sent.
			RequireHealthyApi();
			// The path is checked only after the health request, so an empty path still costs one
			// health round trip.
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			var response = RestClient.Execute(BuildRequest(Method.POST, path, body, query));

			// A transport failure throws SmsResourceException. A response with no content yields
			// null rather than an exception.
			return GetResponseObject<T>(response);
		}

		/// <summary>
		/// Executes a POST request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>An instance of T.</returns>
		internal async Task<T> PostAsync<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			// This overload of BuildRequest sets no method; the POST comes from
			// ExecutePostTaskAsync.
			var response = await RestClient.ExecutePostTaskAsync(BuildRequest(path, body, query)).ConfigureAwait(false);

			return GetResponseObject<T>(response);
		}

		/// <summary>
		/// Executes a POST request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>Successful response.</returns>
		internal bool PostVoid<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			var response = RestClient.Execute(BuildRequest(Method.POST, path, body, query));

			if (!response.IsSuccessful)
			{
				GetResponseObject<T>(response);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Executes a POST request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>Successful response.</returns>
		internal async Task<bool> PostVoidAsync<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			var response = await RestClient.ExecutePostTaskAsync(BuildRequest(path, body, query)).ConfigureAwait(false);

			if (!response.IsSuccessful)
			{
				GetResponseObject<T>(response);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Executes a POST request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>Successful response.</returns>
		internal bool PostCredentials<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			var response = RestClient.Execute(BuildRequest(Method.POST, path, body, query));

			// Unlike PostVoid, the body is never read, so a failed call gives false instead of an
			// exception.
			return response.IsSuccessful;
		}

		/// <summary>
		/// Executes a POST request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>Successful response.</returns>
		internal async Task<bool> PostCredentialsAsync<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			var response = await RestClient.ExecutePostTaskAsync(BuildRequest(path, body, query)).ConfigureAwait(false);

			return response.IsSuccessful;
		}

		/// <summary>
		/// Executes a GET request.
		/// </summary>
		/// <typeparam name="T">Object type that will be returned from the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>An instance of T.</returns>
		internal T Get<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			var response = RestClient.Execute(BuildRequest(Method.GET, path, body, query));

			return GetResponseObject<T>(response);
		}

		/// <summary>
		/// Executes a GET request.
		/// </summary>
		/// <typeparam name="T">Object type that will be returned from the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>An instance of T.</returns>
		internal async Task<T> GetAsync<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			// The GET verb is supplied by ExecuteGetTaskAsync, not by the request.
			var response = await RestClient.ExecuteGetTaskAsync(BuildRequest(path, body, query)).ConfigureAwait(false);

			return GetResponseObject<T>(response);
		}

		/// <summary>
		/// Executes a PUT (Update) request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>Successful response.</returns>
		internal bool Update<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			var response = RestClient.Execute(BuildRequest(Method.PUT, path, body, query));

			if (!response.IsSuccessful)
			{
				GetResponseObject<T>(response);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Executes a PUT (Update) request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>Successful response.</returns>
		internal async Task<bool> UpdateAsync<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			// The PUT verb is supplied by ExecutePutTaskAsync, not by the request.
			var response = await RestClient.ExecutePutTaskAsync(BuildRequest(path, body, query)).ConfigureAwait(false);

			if (!response.IsSuccessful)
			{
				GetResponseObject<T>(response);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Executes a DELETE request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>Successful response.</returns>
		internal bool Delete<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			var response = RestClient.Execute(BuildRequest(Method.DELETE, path, body, query));

			if (!response.IsSuccessful)
			{
				GetResponseObject<T>(response);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Executes a DELETE request.
		/// </summary>
		/// <typeparam name="T">Object type that will be sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in the request.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns>Successful response.</returns>
		internal async Task<bool> DeleteAsync<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			RequireSmsClientInitialization();
			RequireHealthyApi();
			Requires.NotNullOrWhiteSpace(path, nameof(path));

			// The method is set on the request here because ExecuteTaskAsync takes the verb from
			// the request itself.
			var response = await RestClient.ExecuteTaskAsync<T>(BuildRequest(Method.DELETE, path, body, query)).ConfigureAwait(false);

			if (!response.IsSuccessful)
			{
				GetResponseObject<T>(response);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Method that creates the request object with it's content type, base URL, and body already set.
		/// </summary>
		/// <typeparam name="T">Object type that will be returned or sent in the body of the request.</typeparam>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in a POST.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns></returns>
		private IRestRequest BuildRequest<T>(string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			var request = new RestSharp.RestRequest();

			// Every request carries a JSON content type, including GET and DELETE, which send no
			// body.
			request.AddHeader(CONTENTTYPE, APPLICATIONJSON);
			// The resource is relative to the base URL given to the RestClient.
			request.SetResource(path);
			request.SetBodyParameter(body);
			request.SetQueryParameters(query);

			return request;
		}

		/// <summary>
		/// Method that creates the request object with it's content type, base URL, and body already set.
		/// </summary>
		/// <typeparam name="T">Object type that will be returned or sent in the body of the request.</typeparam>
		/// <param name="method"><see cref="Method"/>.</param>
		/// <param name="path">Path that is appended to the end of the base URL.</param>
		/// <param name="body">Body data that will be sent in a POST.</param>
		/// <param name="query">Query string paramters.</param>
		/// <returns></returns>
		private IRestRequest BuildRequest<T>(Method method, string path, T body = null, params KeyValuePair<string, string>[] query) where T : class, new()
		{
			var request = new RestSharp.RestRequest();

			request.AddHeader(CONTENTTYPE, APPLICATIONJSON);
			request.SetMethod(method);
			request.SetResource(path);
			request.SetBodyParameter(body);
			request.SetQueryParameters(query);

			return request;
		}

		/// <summary>
		/// Gets the object from the content of the response object.
		/// </summary>
		/// <typeparam name="T">Object type that will be returned from the request.</typeparam>
		/// <param name="response">Response object received from the SMS API.</param>
		/// <returns>The JSON data in the response object serialized into type T.</returns>
		private T GetResponseObject<T>(IRestResponse response)
		{
			// A null response is refused at once instead of surfacing later as a null dereference.
			Requires.NotNull(response, nameof(response));

			// A transport-level error, such as a network or timeout error, is turned into
			// SmsResourceException, and only its message is kept.
			if (response.ErrorException != null)
			{
				throw new SmsResourceException(response.ErrorException.Message);
			}

			// An HTTP error status with no ErrorException still reaches deserialization, so an
			// error body may be read as T.
			return DeserializeContent<T>(response);
		}

		/// <summary>
		/// Deserializes the body string into an object.
		/// </summary>
		/// <typeparam name="T">Object type that will be returned from the request.</typeparam>
		/// <param name="response">Response object received from the SMS API.</param>
		/// <returns>The JSON data in the response object serialized into type T.</returns>
		private T DeserializeContent<T>(IRestResponse response)
		{
			// A null Content leaves the result as default(T), which is null for the reference
			// types used here.
			var content = default(T);

			if (response.Content != null)
			{
				try
				{
					// Only JsonSerializationException is handled below. Other Json.NET errors,
					// such as a JsonReaderException for malformed text, propagate to the caller
					// unchanged.
					content = JsonConvert.DeserializeObject<T>(response.Content);
				} catch (JsonSerializationException)
				{
					// A body that does not fit T is read as an SmsError instead, and its Detail
					// becomes the exception message. If that second parse also fails, its Json.NET
					// exception escapes instead.
					throw new SmsResourceException(JsonConvert.DeserializeObject<SmsError>(response.Content).Detail);
				}
			}

			return content;
		}

		/// <summary>
		/// Validates the SDK has been initialized before making a request.
		/// </summary>
		private void RequireSmsClientInitialization()
		{
			// Thrown as an argument error naming RestClient, not as an invalid-operation error, so
			// callers catching argument exceptions will catch this too.
			Requires.Argument(RestClient != null, nameof(RestClient), INITIALIZECLIENT);
		}

		/// <summary>
		/// Validates the SMS API is healthy before making a request.
		/// </summary>
		private void RequireHealthyApi()
		{
			// This goes through Instance, not this object; with the private constructor the two
			// are the same object.
			if( !Instance.HealthCheck() )
			{
				throw new SmsResourceException(HEALTHCHECKEXCEPTIONMESSAGE);
			}
		}

		/// <inheritdoc cref="ISmsClient.HealthCheck"/>
		bool ISmsClient.HealthCheck()
		{
			RequireSmsClientInitialization();

			// No method is set, so the verb is whatever RestRequest defaults to; only the success
			// flag is used.
			var request = new RestSharp.RestRequest();
			request.AddHeader(CONTENTTYPE, APPLICATIONJSON);
			request.SetResource(HEALTHCHECKBASEURI);

			// Any non-success status or transport failure counts as unhealthy, and no exception
			// escapes from the response itself.
			return RestClient.Execute(request).IsSuccessful;
		}

		/// <inheritdoc cref="ISmsClient.HealthCheckAsync"/>
		async Task<bool> ISmsClient.HealthCheckAsync()
		{
			RequireSmsClientInitialization();

			var request = new RestSharp.RestRequest();
			request.AddHeader(CONTENTTYPE, APPLICATIONJSON);
			request.SetResource(HEALTHCHECKBASEURI);

			// The async form sends an explicit GET to the same health path.
			return (await RestClient.ExecuteGetTaskAsync(request).ConfigureAwait(false)).IsSuccessful;
		}

		/// <inheritdoc cref="ISmsClient.SendMessage"/>
		bool ISmsClient.SendMessage(Message options)
		{
			RequireSmsClientInitialization();
			Requires.NotNull(options, nameof(options));

			// The account id travels both in the JSON body and as the "accountId" query parameter.
			return PostVoid(MESSAGESBASEURI, options, new KeyValuePair<string, string>("accountId", options.AccountId.ToString()));
		}

		/// <inheritdoc cref="ISmsClient.SendMessageAsync"/>
		async Task<bool> ISmsClient.SendMessageAsync(Message options)
		{
			RequireSmsClientInitialization();
			Requires.NotNull(options, nameof(options));

			 return await PostVoidAsync(MESSAGESBASEURI, options, new KeyValuePair<string, string>("accountId", options.AccountId.ToString())).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.SendMessage(long, string, string, string, string)"/>
		bool ISmsClient.SendMessage(long accountId, string from, string to, string body, string statusCallback)
		{
			RequireSmsClientInitialization();
			// statusCallback is the only argument left unchecked, so it may be null or empty.
			Requires.Range(accountId > 0, nameof(accountId));
			Requires.NotNullOrWhiteSpace(from, nameof(@from));
			Requires.NotNullOrWhiteSpace(to, nameof(to));
			Requires.NotNullOrWhiteSpace(body, nameof(body));

			return Instance.SendMessage(
				new Message
				{
					AccountId = accountId,
					From = from,
					To = to,
					Body = body,
					StatusCallback = statusCallback
				});
		}

		/// <inheritdoc cref="ISmsClient.SendMessageAsync(long, string, string, string, string)"/>
		async Task<bool> ISmsClient.SendMessageAsync(long accountId, string from, string to, string body, string statusCallback)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));
			Requires.NotNullOrWhiteSpace(from, nameof(@from));
			Requires.NotNullOrWhiteSpace(to, nameof(to));
			Requires.NotNullOrWhiteSpace(body, nameof(body));

			return await Instance.SendMessageAsync(
				new Message
				{
					AccountId = accountId,
					From = from,
					To = to,
					Body = body,
					StatusCallback = statusCallback
				}
			).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.ListMessages(long, string, int?)"/>
		IEnumerable<Message> ISmsClient.ListMessages(long accountId, string continuationToken, int? limit)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));

			// An omitted token or limit becomes a default KeyValuePair with a null key; both slots
			// are always passed through to SetQueryParameters.
			var token = string.IsNullOrEmpty(continuationToken) ? default : new KeyValuePair<string, string>("continuationToken", continuationToken);
			// The limit is sent as text, e.g. 50 becomes "50". A null limit leaves the paging size
			// to the service.
			var lim = limit is null ? default : new KeyValuePair<string, string>("limit", limit.Value.ToString());

			return Get<List<Message>>(MESSAGESBASEURI, query: new[] { new KeyValuePair<string, string>("accountId", accountId.ToString()), token, lim });
		}

		/// <inheritdoc cref="ISmsClient.ListMessagesAsync(long, string, int?)"/>
		async Task<IEnumerable<Message>> ISmsClient.ListMessagesAsync(long accountId, string continuationToken, int? limit)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));

			var token = string.IsNullOrEmpty(continuationToken) ? default : new KeyValuePair<string, string>("continuationToken", continuationToken);
			var lim = limit is null ? default : new KeyValuePair<string, string>("limit", limit.Value.ToString());

			return await GetAsync<List<Message>>(MESSAGESBASEURI, query: new[] { new KeyValuePair<string, string>("accountId", accountId.ToString()), token, lim }).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.GetMessage(long)"/>
		Message ISmsClient.GetMessage(long messageId)
		{
			RequireSmsClientInitialization();
			Requires.Range(messageId > 0, nameof(messageId));

			return Get<Message>($"{MESSAGESBASEURI}{messageId}");
		}

		/// <inheritdoc cref="ISmsClient.GetMessageAsync(long)"/>
		async Task<Message> ISmsClient.GetMessageAsync(long messageId)
		{
			RequireSmsClientInitialization();
			Requires.Range(messageId > 0, nameof(messageId));

			return await GetAsync<Message>($"{MESSAGESBASEURI}{messageId}").ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.ListPhoneNumbers(long)"/>
		Dictionary<string, List<string>> ISmsClient.ListPhoneNumbers(long accountId)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));

			// The account id fills the {0} placeholder, e.g. 7 gives
			// "api/tmb/accounts/7/phonenumbers". This route has no trailing slash.
			return Get<Dictionary<string, List<string>>>(string.Format(PHONENUMBERSBASEURI, accountId));
		}

		/// <inheritdoc cref="ISmsClient.ListPhoneNumbersAsync(long)"/>
		async Task<Dictionary<string, List<string>>> ISmsClient.ListPhoneNumbersAsync(long accountId)
		{
			RequireSmsClientInitialization();
			Requires.Range(accountId > 0, nameof(accountId));

			return await GetAsync<Dictionary<string, List<string>>>(string.Format(PHONENUMBERSBASEURI, accountId)).ConfigureAwait(false);
		}

		/// <inheritdoc cref="ISmsClient.ListProviders"/>
		Dictionary<string, List<Dictionary<string, string>>> ISmsClient.ListProviders()
		{
			RequireSmsClientInitialization();

			// Provider data is deserialized into plain nested dictionaries, not a typed model.
			var response = Get<Dictionary<string, List<Dictionary<string, string>>>>(PROVIDERSBASEURI);

			return response;
		}

		/// <inheritdoc cref="ISmsClient.ListProvidersAsync"/>
		async Task<Dictionary<string, List<Dictionary<string, string>>>> ISmsClient.ListProvidersAsync()
		{
			RequireSmsClientInitialization();

			return await GetAsync<Dictionary<string, List<Dictionary<string, string>>>>(PROVIDERSBASEURI).ConfigureAwait(false);
		}
	}
}
