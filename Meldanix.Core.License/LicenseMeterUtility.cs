/*
 * Sends one licensing request to a remote SOAP usage service and resolves configuration values
 * that may point to DPAPI-protected registry data. ExecuteRequest attaches the credentials as an
 * authentication token, chooses the endpoint from the static UseLegacyKey flag, and returns the
 * first validated response. UbbSignatureHelper reads the same flag to choose its certificate.
 * ExtractRegistryValue returns ordinary strings unchanged and reads the registry only for values
 * that carry the HKLM prefix.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using Meldanix.Common;
using System.Configuration;
using Meldanix.Types;
using Guard = Meldanix.Types.Guard;
namespace Meldanix.Core.License
{
    internal class LicenseMeterUtility
    {
        private const string GCS_ENDPOINT = "https://usage-reporting.example/appnet/service.asmx";
        private const string GCS_ENDPOINT_LEGACY = "https://legacy-usage-reporting.example/appnet/service.asmx";

        /// <summary>
        /// Read once, when the type is first used. A missing setting gives false, and any text
        /// other than true or false throws during type initialization.
        /// </summary>
        public static bool UseLegacyKey = Convert.ToBoolean(ConfigurationManager.AppSettings["useLegacyKeyForUsageBasedBilling"]);

        internal static Response ExecuteRequest(Request request, string username, string password)
        {
            Guard.StringIsNotNullOrEmpty(username, "GcsUserName");
            Guard.StringIsNotNullOrEmpty(password, "GcsPassword");
            AuthenticationToken token = new AuthenticationToken();
            token.AddParameter("username", username);
            token.AddParameter("password", password);
            request.AuthenticationToken = token;
            RequestList requests = new RequestList();
            requests.Add(request);
            string endpoint = GCS_ENDPOINT;

            if (UseLegacyKey)
            {
                endpoint = GCS_ENDPOINT_LEGACY;
            }
            using (SoapServiceClient serviceClient = SoapServiceClient.GetServiceClient(endpoint, new StatelessClientState(), ""))
            {
                // The list holds a single request, so index 0 of the response list is its
                // response.
                Response response = ((ResponseList)serviceClient.Execute(requests))[0] as Response;
                try
                {
                    response.Validate();
                }
                catch (Meldanix.Public.ServiceException ex)
                {
                    // The error message is logged, and the original exception is then rethrown
                    // unchanged.
                    Meldanix.Logging.ErrorViewerWriter.Write(0, ex.Error.Message, Microsoft.Extensions.Logging.LogLevel.Error);
                    throw;
                }
                return response;
            }
        }


        public static string ExtractRegistryValue(string value)
        {
            string result = value;
            string registryPrefix = "registry:HKLM\\";

            // Example: "registry:HKLM\Software\App,Secret" gives the key path "Software\App" and
            // the value name "Secret". Input without the prefix, or input that does not split into
            // exactly two parts, is returned as is.
            if (value.StartsWith(registryPrefix, StringComparison.Ordinal))
            {
                string[] registryValues = value.Split(',');

                if (registryValues.Length == 2)
                {
                    string keyPath = registryValues[0].Substring(registryPrefix.Length);

                    try
                    {
                        var hklmKey = Microsoft.Win32.Registry.LocalMachine;
                        using (var key = hklmKey.OpenSubKey(keyPath))
                        {
                            if (key != null)
                            {
                                byte[] encryptedValue = (byte[])key.GetValue(registryValues[1]);
                                // The value must be a byte array protected with machine scope. It
                                // is unprotected and then decoded as UTF-16.
                                result = Encoding.Unicode.GetString(ProtectedData.Unprotect(encryptedValue, null, DataProtectionScope.LocalMachine));
                            }
                            else
                            {
                                throw new System.ApplicationException("Registry key " + keyPath + " was not found.");
                            }
                        }
                    }
                    catch
                    {
                        // Every failure above ends here, including the key-not-found exception, so
                        // callers only ever see this message.
                        throw new System.ApplicationException("Registry key " + keyPath + " was not found or access was denied.");
                    }
                }
            }
            return result;
        }
    }

}
