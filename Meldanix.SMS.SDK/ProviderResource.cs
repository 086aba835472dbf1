using System;
using System.Dynamic;
using System.Security.Authentication;
using System.Collections.Generic;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;

namespace Meldanix.SMS.SDK
{
    /// <summary>Methods for working with Providers.</summary>
    public static class ProviderResource
    {
        #region ListProviders
        /// <summary>List Providers</summary>
        /// <returns>Results contain provider and account information</returns>
        public static Dictionary<string, List<Dictionary<string, string>>> ListProviders()
        => SmsClient.Instance.ListProviders();
        /// <summary>List Providers</summary>
        /// <returns>Promise wrapping <see cref="Dictionary<string,List<Dictionary<string,string>>>"/>. Results contain provider and account information</returns>
        public static async Task<Dictionary<string, List<Dictionary<string, string>>>> ListProvidersAsync()
        => await SmsClient.Instance.ListProvidersAsync();
        #endregion ListProviders
    }
}
