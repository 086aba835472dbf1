using System;
using System.Dynamic;
using System.Security.Authentication;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;

namespace Meldanix.SMS.SDK
{
    /// <summary>Methods for working with Credentials.</summary>
    public static class CredentialResource
    {
        #region VerifyCredentials
        /// <summary>Verify Account Secrets</summary>
        /// <param name="accountType"><see cref="AccountType"/></param>
        /// <param name="credentials"><see cref="Credentials"/></param>
        /// <returns><see cref="Boolean"/>.</returns>
        public static bool VerifyCredentials(
          AccountType accountType
        , Credentials credentials
        ) =>
        SmsClient.Instance.VerifyCredentials(
          accountType
        , credentials
        );
        /// <summary>Verify Account Secrets</summary>
        /// <param name="accountType"><see cref="AccountType"/></param>
        /// <param name="credentials"><see cref="Credentials"/></param>
        /// <returns>Promise wrapping <see cref="Boolean"/>.</returns>
        public static async Task<bool> VerifyCredentialsAsync(
          AccountType accountType
        , Credentials credentials
        ) =>
        await SmsClient.Instance.VerifyCredentialsAsync(
          accountType
        , credentials
        );
        /// <summary>Verify Account Secrets</summary>
        /// <param name="accountType"><see cref="AccountType"/></param>
        /// <param name="username">Command separated list of Credentials API usernames</param>
        /// <param name="password">Command separated list of Credentials API passwords</param>
        /// <returns><see cref="Boolean"/>.</returns>
        public static bool VerifyCredentials(
          AccountType accountType
        , string username
        , string password
        ) =>
        SmsClient.Instance.VerifyCredentials(
          accountType
        , username
        , password
        );
        /// <summary>Verify Account Secrets</summary>
        /// <param name="accountType"><see cref="AccountType"/></param>
        /// <param name="username">Command separated list of Credentials API usernames</param>
        /// <param name="password">Command separated list of Credentials API passwords</param>
        /// <returns>Promise wrapping <see cref="Boolean"/>.</returns>
        public static async Task<bool> VerifyCredentialsAsync(
          AccountType accountType
        , string username
        , string password
        ) =>
        await SmsClient.Instance.VerifyCredentialsAsync(
          accountType
        , username
        , password
        );
        #endregion VerifyCredentials
    }
}
