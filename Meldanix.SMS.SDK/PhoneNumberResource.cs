using System;
using System.Dynamic;
using System.Security.Authentication;
using System.Collections.Generic;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;

namespace Meldanix.SMS.SDK
{
    /// <summary>Methods for working with PhoneNumbers.</summary>
    public static class PhoneNumberResource
    {
        #region ListPhoneNumbers
        /// <summary>List Phone Numbers</summary>
        /// <param name="accountId">ID for an account.</param>
        /// <returns>
        /// Results contain provider, account and phone number information.
        ///</returns>
        public static Dictionary<string, List<string>> ListPhoneNumbers(
          long accountId
        ) =>
        SmsClient.Instance.ListPhoneNumbers(accountId);
        /// <summary>List Phone Numbers</summary>
        /// <param name="accountId">ID for an account.</param>
        /// <returns>
        /// Promise wrapping <see cref="Dictionary<string,List<string>>"/>. Results contain provider, account and phone number information.
        ///</returns>
        public static async Task<Dictionary<string, List<string>>> ListPhoneNumbersAsync(
          long accountId
        ) =>
        await SmsClient.Instance.ListPhoneNumbersAsync(accountId);
        #endregion ListPhoneNumbers
    }
}
