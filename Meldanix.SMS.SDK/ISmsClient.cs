using System.Collections.Generic;
using System.Threading.Tasks;
using RestSharp;

namespace Meldanix.SMS.SDK
{
	public interface ISmsClient
	{
        /// <summary>
        /// Initializes a static instance of SmsClient for making SMS SDK calls against the default API implementation. 
        /// </summary>
        /// <param name="location">The URI of the SMS WebApi</param>
        void Init(string location);

        /// <summary>
        /// Initializes a static instance of SmsClient based on the provided IRestClient. This method is useful for making SDK calls against alternative API implementations. 
        /// </summary>
        /// <param name="restClient">A RestClient implementation which is capable of properly handling the request and response model from the Json API</param>
        void Init(IRestClient restClient);

        /// <summary>
        /// Resets SmsClient
        /// </summary>
        void Uninit();

        /// <summary>
        /// Creates an Account.
        /// </summary>
        /// <param name="options">
        /// An Account object containing all the needed information, including Name, AccountType,
        /// the Id of the Provider and the bearer Access Token.
        /// </param>
        /// <returns>The Account that was created.</returns>
        Account CreateAccount(Account options);

        /// <summary>
        /// Creates an Account.
        /// </summary>
        /// <param name="options">
        /// An Account object containing all the needed information, including Name, AccountType,
        /// the Id of the Provider and the bearer Access Token.
        /// </param>
        /// <returns>The Account that was created.</returns>
        Task<Account> CreateAccountAsync(Account options);

        /// <summary>
        /// Creates an Account.
        /// </summary>
        /// <param name="name">The name of the account to be created.</param>
        /// <param name="accountType">The type of account to be created.</param>
        /// <param name="providerId">The id of the Provider for the account.</param>
        /// <param name="accountSecret">The secret used to authenticate the account.</param>
        /// <returns>The Account that was created.</returns>
        Account CreateAccount(string name, AccountType accountType, string providerId, string accountSecret);

        /// <summary>
        /// Creates an Account.
        /// </summary>
        /// <param name="name">The name of the account to be created.</param>
        /// <param name="accountType">The type of account to be created.</param>
        /// <param name="providerId">The id of the Provider for the account.</param>
        /// <param name="accountSecret">The secret used to authenticate the account.</param>
        /// <returns>An Async Task with a result of the Account that was created.</returns>
        Task<Account> CreateAccountAsync(string name, AccountType accountType, string providerId, string accountSecret);
        
        /// <summary>
        /// Get a list of all accounts currently enabled.
        /// </summary>
        /// <returns>An enumerable of all accounts currently enabled.</returns>
        IEnumerable<Account> ListAccounts();

        /// <summary>
        /// Get a list of all accounts currently enabled.
        /// </summary>
        /// <returns>An enumerable of all accounts currently enabled.</returns>
        Task<IEnumerable<Account>> ListAccountsAsync();

        /// <summary>
        /// Gets the account with the specified account ID.
        /// </summary>
        /// <param name="accountId">The id of the account to get information about.</param>
        /// <returns>The Account with the matching id.</returns>
        Account GetAccount(long accountId);

        /// <summary>
        /// Gets the account with the specified account ID.
        /// </summary>
        /// <param name="accountId">The id of the account to get information about.</param>
        /// <returns>An Async Task with a result of the Account with the matching id.</returns>
        Task<Account> GetAccountAsync(long accountId);
        
        /// <summary>
        /// Updates the account, replacing its secret and name.
        /// </summary>
        /// <param name="options">
        /// An Account object containing all the needed information, including the accountId of the
        /// account to be updated, the new Name, AccountType, and the bearer Access Token.
        /// </param>
        /// <returns>Whether the update was successful or not.</returns>
        bool UpdateAccount(Account options);

        /// <summary>
        /// Updates the account, replacing its secret and name.
        /// </summary>
        /// <param name="options">
        /// An Account object containing all the needed information, including the accountId of the
        /// account to be updated, the new Name, AccountType, and the bearer Access Token.
        /// </param>
        /// <returns>An Async Task with a result of whether the update was successful or not.</returns>
        Task<bool> UpdateAccountAsync(Account options);

        /// <summary>
        /// Updates the account, replacing its secret and name.
        /// </summary>
        /// <param name="accountId">The id of the account to be updated.</param>
        /// <param name="name">The new name that the account will have.</param>
        /// <param name="accountType">The type of the account.</param>
        /// <param name="providerId">The id of the Provider for the account.</param>
        /// <param name="accountSecret">The secret used to authenticate the account.</param>
        /// <returns>Whether the update was successful or not.</returns>
        bool UpdateAccount(long accountId, string name, AccountType accountType, string providerId, string accountSecret);

        /// <summary>
        /// Updates the account, replacing its secret and name.
        /// </summary>
        /// <param name="accountId">The id of the account to be updated.</param>
        /// <param name="name">The new name that the account will have.</param>
        /// <param name="accountType">The type of the account.</param>
        /// <param name="providerId">The id of the Provider for the account.</param>
        /// <param name="accountSecret">The secret used to authenticate the account.</param>
        /// <returns>An Async Task with a result of whether the update was successful or not.</returns>
        Task<bool> UpdateAccountAsync(long accountId, string name, AccountType accountType, string providerId, string accountSecret);

        /// <summary>
        /// Deletes an Account (currently disables).
        /// </summary>
        /// <param name="accountId">The id of the account to be disabled.</param>
        /// <returns>Whether the deletion was successful or not.</returns>
        bool DeleteAccount(long accountId);

        /// <summary>
        /// Deletes an Account (currently disables).
        /// </summary>
        /// <param name="accountId">The id of the account to be disabled.</param>
        /// <returns>An Async Task with a result of whether the deletion was successful or not.</returns>
        Task<bool> DeleteAccountAsync(long accountId);

        /// <summary>
        /// Check for valid account credentials
        /// </summary>
        /// <param name="accountType">The type of account the credentials belong to.</param>
        /// <param name="credentials">The credentials to check.</param>
        /// <returns>Whether the check was successful or not.</returns>
        bool VerifyCredentials(AccountType accountType, Credentials credentials);

        /// <summary>
        /// Check for valid account credentials
        /// </summary>
        /// <param name="accountType">The type of account the credentials belong to.</param>
        /// <param name="credentials">The credentials to check.</param>
        /// <returns>An Async Task with a result of whether the credentials are valid.</returns>
        Task<bool> VerifyCredentialsAsync(AccountType accountType, Credentials credentials);

        /// <summary>
        /// Check for valid account credentials
        /// </summary>
        /// <param name="accountType">The type of account the credentials belong to.</param>
        /// <param name="username">The user name to check.</param>
        /// <param name="password">The password to check.</param>
        /// <returns>Whether the check was successful or not.</returns>
        bool VerifyCredentials(AccountType accountType, string username, string password);

        /// <summary>
        /// Check for valid account credentials
        /// </summary>
        /// <param name="accountType">The type of account the credentials belong to.</param>
        /// <param name="username">The user name to check.</param>
        /// <param name="password">The password to check.</param>
        /// <returns>An Async Task with a result of whether the credentials are valid.</returns>
        Task<bool> VerifyCredentialsAsync(AccountType accountType, string username, string password);

        /// <summary>
        /// Sends a new message using the specified account.
        /// </summary>
        /// <param name="options">
        /// A Message object including the desired accountId, the message recipient and body, and 
        /// (if the account type is Provider) the message sender.
        /// </param>
        /// <returns>Whether the message was successfully sent or not.</returns>
        bool SendMessage(Message options);

        /// <summary>
        /// Sends a new message using the specified account.
        /// </summary>
        /// <param name="options">
        /// A Message object including the desired accountId, the message recipient and body, and 
        /// (if the account type is Provider) the message sender.
        /// </param>
        /// <returns>An Async Task with a result of whether the message was successfully sent or not.</returns>
        Task<bool> SendMessageAsync(Message options);

        /// <summary>
        /// Sends a new message using the specified account.
        /// </summary>
        /// <param name="accountId">The account to send the message with.</param>
        /// <param name="from">The address the message is from. Must be a valid address for the account. Provider accounts only.</param>
        /// <param name="to">The address the message is being sent to.</param>
        /// <param name="body">The text of the message.</param>
        /// <returns>Whether the message was successfully sent or not.</returns>
        bool SendMessage(long accountId, string from, string to, string body, string statusCallback = null);

        /// <summary>
        /// Sends a new message using the specified account.
        /// </summary>
        /// <param name="accountId">The account to send the message with.</param>
        /// <param name="from">The address the message is from. Must be a valid address for the account. Provider accounts only.</param>
        /// <param name="to">The address the message is being sent to.</param>
        /// <param name="body">The text of the message.</param>
        /// <returns>An Async Task with a result of whether the message was successfully sent or not.</returns>
        Task<bool> SendMessageAsync(long accountId, string from, string to, string body, string statusCallback = null);

        /// <summary>
        /// Gets a list of messages sent/received using the specified account.
        /// </summary>
        /// <param name="accountId">The account to retrieve messages for.</param>
        /// <param name="continuationToken">The token returned from the last page request.</param>
        /// <param name="limit">How many results to return on a page</param>
        /// <returns>A list of messages associated with that account.</returns>
        IEnumerable<Message> ListMessages(long accountId, string continuationToken = null, int? limit = null);

        /// <summary>
        /// Gets a list of messages sent/received using the specified account.
        /// </summary>
        /// <param name="accountId">The account to retrieve messages for.</param>
        /// <param name="continuationToken">The token returned from the last page request.</param>
        /// <param name="limit">How many results to return on a page</param>
        /// <returns>An Async Task with a result of a list of messages associated with that account. </returns>
        Task<IEnumerable<Message>> ListMessagesAsync(long accountId, string continuationToken = null, int? limit = null);

        /// <summary>
        /// Gets a message by its id.
        /// </summary>
        /// <param name="messageId">The id of the message to retrieve.</param>
        /// <returns>The message with the requested id.</returns>
        Message GetMessage(long messageId);

        /// <summary>
        /// Gets a message by its id.
        /// </summary>
        /// <param name="messageId">The id of the message to retrieve.</param>
        /// <returns>An Async Task with a result of the message with the requested id.</returns>
        Task<Message> GetMessageAsync(long messageId);

        /// <summary>
        /// Gets a list of available phone numbers for a given account.
        /// </summary>
        /// <param name="accountId">The account to retrieve phone numbers for.</param>
        /// <returns>A list of available phone numbers for that account.</returns>
        Dictionary<string, List<string>> ListPhoneNumbers(long accountId);

        /// <summary>
        /// Gets a list of available phone numbers for a given account.
        /// </summary>
        /// <param name="accountId">The account to retrieve phone numbers for.</param>
        /// <returns>An Async Task with a result of a list of available phone numbers for that account.</returns>
        Task<Dictionary<string, List<string>>> ListPhoneNumbersAsync(long accountId);

        /// <summary>
        /// Gets a list of available Message Service Providers.
        /// </summary>
        /// <returns>A list of available providers.</returns>
        Dictionary<string, List<Dictionary<string, string>>> ListProviders();

        /// <summary>
        /// Gets a list of available Message Service Providers.
        /// </summary>
        /// <returns>An Async Task with a result of a list of available providers.</returns>
        Task<Dictionary<string, List<Dictionary<string,string>>>> ListProvidersAsync();

        /// <summary>
        /// Checks if the API is available and responding to requests. If the api is not available, an
        /// <see cref="SmsResourceException"/> will be thrown.
        /// </summary>
        /// <returns>True if the API is currently available, false otherwise.</returns>
        bool HealthCheck();

        /// <summary>
        /// Checks if the API is available and responding to requests. If the api is not available, an
        /// <see cref="SmsResourceException"/> will be thrown.
        /// </summary>
        /// <returns>True if the API is currently available, false otherwise.</returns>
        Task<bool> HealthCheckAsync();
	}
}
