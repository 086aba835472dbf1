using System;
using System.Dynamic;
using System.Security.Authentication;
using System.Collections.Generic;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;

namespace Meldanix.SMS.SDK
{
    /// <summary>Methods for working with Accounts.</summary>
    public static class AccountResource
    {
        #region CreateAccount
        /// <summary>Creates a new Account.</summary>
        /// <param name="options"><see cref="Account"/></param>
        /// <returns><see cref="Account"/></returns>
        public static Account CreateAccount(Account options)
        => SmsClient.Instance.CreateAccount(options);
        /// <summary>Creates a new Account.</summary>
        /// <param name="options"><see cref="Account"/></param>
        /// <returns>Promise wrapping <see cref="Account"/></returns>
        public static async Task<Account> CreateAccountAsync(Account options)
        => await SmsClient.Instance.CreateAccountAsync(options);

        /// <summary>Creates a new Account.</summary>
        /// <param name="name">Friendly name</param>
        /// <param name="accountType"><see cref="AccountType"/></param>
        /// <param name="providerId">A unique identifier for the account</param>
        /// <param name="accountSecret">Credentials for verification of ownership</param>
        /// <returns><see cref="Account"/></returns>
        public static Account CreateAccount(
          string name
        , AccountType accountType
        , string providerId
        , string accountSecret
        ) =>
        SmsClient.Instance.CreateAccount(
          name
        , accountType
        , providerId
        , accountSecret
        );
        /// <summary>Creates a new Account.</summary>
        /// <param name="name">Friendly name</param>
        /// <param name="accountType"><see cref="AccountType"/></param>
        /// <param name="providerId">A unique identifier for the account</param>
        /// <param name="accountSecret">Credentials for verification of ownership</param>
        /// <returns>Promise wrapping <see cref="Account"/></returns>
        public static async Task<Account> CreateAccountAsync(
          string name
        , AccountType accountType
        , string providerId
        , string accountSecret
        ) =>
        await SmsClient.Instance.CreateAccountAsync(
          name
        , accountType
        , providerId
        , accountSecret
        );
        #endregion CreateAccount
        #region ListAccounts
        /// <summary>List Accounts</summary>
        /// <returns>Paged collection of <see cref="Account"/>.</returns>
        public static IEnumerable<Account> ListAccounts()
        => SmsClient.Instance.ListAccounts();
        /// <summary>List Accounts</summary>
        /// <returns>Promise wrapping paged collection of <see cref="Account"/>.</returns>
        public static async Task<IEnumerable<Account>> ListAccountsAsync()
        => await SmsClient.Instance.ListAccountsAsync();
        #endregion ListAccounts
        #region GetAccount
        /// <summary>Get Account Details</summary>
        /// <param name="accountId">ID for an account</param>
        /// <returns><see cref="Account"/></returns>
        public static Account GetAccount(long accountId)
        => SmsClient.Instance.GetAccount(accountId);
        /// <summary>Get Account Details</summary>
        /// <param name="accountId">ID for an account</param>
        /// <returns>Promise wrapping <see cref="Account"/></returns>
        public static async Task<Account> GetAccountAsync(long accountId)
        => await SmsClient.Instance.GetAccountAsync(accountId);
        #endregion GetAccount
        #region UpdateAccount
        /// <summary>Update Account</summary>
        /// <param name="options"><see cref="Account"/></param>
        /// <returns><see cref="Boolean"/>.</returns>
        public static bool UpdateAccount(
          Account options
        ) =>
        SmsClient.Instance.UpdateAccount(options);
        /// <summary>Update Account</summary>
        /// <param name="options"><see cref="Account"/></param>
        /// <returns>Promise wrapping <see cref="Boolean"/>.</returns>
        public static async Task<bool> UpdateAccountAsync(
          Account options
        ) =>
        await SmsClient.Instance.UpdateAccountAsync(options);

        /// <summary>Update Account</summary>
        /// <param name="accountId">ID for an account</param>
        /// <param name="name">Friendly name</param>
        /// <param name="accountType"><see cref="AccountType"/></param>
        /// <param name="providerId">A unique identifier for the account</param>
        /// <param name="accountSecret">Credentials for verification of ownership</param>
        /// <returns><see cref="Boolean"/>.</returns>
        public static bool UpdateAccount(
          long accountId
        , string name
        , AccountType accountType
        , string providerId
        , string accountSecret
        ) =>
        SmsClient.Instance.UpdateAccount(
          accountId
        , name
        , accountType
        , providerId
        , accountSecret
        );
        /// <summary>Update Account</summary>
        /// <param name="accountId">ID for an account</param>
        /// <param name="name">Friendly name</param>
        /// <param name="accountType"><see cref="AccountType"/></param>
        /// <param name="providerId">A unique identifier for the account</param>
        /// <param name="accountSecret">Credentials for verification of ownership</param>
        /// <returns>Promise wrapping <see cref="Boolean"/>.</returns>
        public static async Task<bool> UpdateAccountAsync(
          long accountId
        , string name
        , AccountType accountType
        , string providerId
        , string accountSecret
        ) =>
        await SmsClient.Instance.UpdateAccountAsync(
          accountId
        , name
        , accountType
        , providerId
        , accountSecret
        );
        #endregion UpdateAccount
        #region DeleteAccount
        /// <summary>Delete Account</summary>
        /// <param name="accountId">ID for an account</param>
        /// <returns><see cref="Boolean"/>.</returns>
        public static bool DeleteAccount(long accountId)
        => SmsClient.Instance.DeleteAccount(accountId);
        /// <summary>Delete Account</summary>
        /// <param name="accountId">ID for an account</param>
        /// <returns>Promise wrapping <see cref="Boolean"/>.</returns>
        public static async Task<bool> DeleteAccountAsync(long accountId)
        => await SmsClient.Instance.DeleteAccountAsync(accountId);
        #endregion DeleteAccount
    }
}
