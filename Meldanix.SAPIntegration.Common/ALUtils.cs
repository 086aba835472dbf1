using System;
using System.Text;
using System.Configuration;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Specialized;
using System.Collections.Generic;

using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.SAPIntegration.Common
{
    /// <summary>
    /// Helpers shared by the connector for access modes, credentials, licensing and string
    /// handling.
    /// </summary>
    public class ALUtils
    {
        #region Constants

        /// <summary>
        /// Flag values are distinct powers of two so modes combine with bitwise or, for example
        /// Create|Read is 3.
        /// </summary>
        [Flags]
        public enum AccessMode
        {
            Create = 0x1,
            Read = 0x2,
            Update = 0x4,
            Delete = 0x8
        }

        #endregion Constants

        /// <summary>
        /// Parses letters c, r, u, d into flags; unknown characters and duplicates are ignored, so
        /// "rrx" gives Read only. An empty string gives no flags and a null string throws.
        /// </summary>
        public static AccessMode AcquireAccessMode(string strAccessMode)
        {
            AccessMode am = new AccessMode();
            foreach (char accesselement in strAccessMode)
            {
                am = ConvertSingleCharacter(am, accesselement);
            }
            return am;
        }

        private static AccessMode ConvertSingleCharacter(AccessMode am, char accesselement)
        {
            // Matching is case sensitive, so upper-case letters add nothing.
            switch (accesselement)
            {
                case 'c':
                    am = am | AccessMode.Create;
                    break;
                case 'r':
                    am = am | AccessMode.Read;
                    break;
                case 'u':
                    am = am | AccessMode.Update;
                    break;
                case 'd':
                    am = am | AccessMode.Delete;
                    break;
            }
            return am;
        }

        /// <summary>
        /// Always emits letters in the fixed order c, r, u, d whatever order was parsed, so "dc"
        /// round-trips to "cd".
        /// </summary>
        public static string AcquireAccessMode(AccessMode mode)
        {
            StringBuilder sbAccessMode = new StringBuilder();
            if ((mode & AccessMode.Create) != 0)
                sbAccessMode.Append("c");
            if ((mode & AccessMode.Read) != 0)
                sbAccessMode.Append("r");
            if ((mode & AccessMode.Update) != 0)
                sbAccessMode.Append("u");
            if ((mode & AccessMode.Delete) != 0)
                sbAccessMode.Append("d");
            return sbAccessMode.ToString();
        }

        private static NameValueCollection _connProps;
        /// <summary>
        /// Values are read from configuration once and cached for the process; later configuration
        /// changes are not seen. The check and set are not locked.
        /// </summary>
        public static NameValueCollection GetSessionCredentials()
        {
            if (_connProps == null)
            {
                _connProps = new NameValueCollection()
				{   
					{ "username", DataAccess.ConfigInfo["USERNAME"] },
					{ "password", DataAccess.ConfigInfo["PASSWORD"] },
					{ "datasource", DataAccess.ConfigInfo["DATASOURCE"] }
				};
            }
            return _connProps;
        }

        public static bool IsLicensedForArchiveLink(Meldanix.SAPIntegration.Common.Data.SAPDestination destination)
        {
            bool licensed = false;            
            // Only HTTP destinations can be licensed here; every other type returns false without
            // asking the licence manager.
            if(destination.Type == Data.SAPDestination.DestinationType.HTTP)
            {
                LicenseManager tempLicMgr = LicenseManager.GetLicenseManager(ConfigurationManager.AppSettings["dmsDataSource"]);
                LicenseBase tempLic = null;
                licensed = tempLicMgr.TryAcquireServerLicense(ServerProductCode.ArchiveLinkIntegration, out tempLic);
            }
            return licensed;
        }

        /// <summary>
        /// Removes every character in the filter set and keeps all others in order; a null input
        /// throws on Length.
        /// </summary>
        public static string sanitizeString(string inString)
        {
            // When filtering out characters in a string. The string objects are immutable.
            // Use StringBuilder (mutable) instead for efficient filtering with Append or Remove instead of creating new string each time

            const string filterCharacters = "?&^$#@!()+-,:;<>’'-_*";
            HashSet<char> invalidCharacters = new HashSet<char>(filterCharacters);
            StringBuilder sanitizedString = new StringBuilder(inString.Length);
            foreach (char letter in inString)
            {
                if (!invalidCharacters.Contains(letter))
                {
                    sanitizedString.Append(letter);
                }
            }
            return sanitizedString.ToString();

        }

        /// <summary>
        /// Uses one of the constructors to create an instance of a SecureString of the passed in data.
        /// </summary>
        /// <param name="insecureString"> String data that is clearly readable</param>
        /// <returns>String data that is stored by the runtime system as a SecureString</returns>
        public static SecureString ConvertToSecureString(string insecureString)
        {
            if (insecureString == null)
                throw new ArgumentNullException("insecureString");
            SecureString tempSecureString = new SecureString();
            foreach (char c in insecureString)
                tempSecureString.AppendChar(c);
            // Read-only makes the returned secure string unmodifiable, so callers cannot append to
            // it.
            tempSecureString.MakeReadOnly();
            return tempSecureString;
        }

        /// <summary>
        /// Converts the underlying SecureString data into a string value for general access. Should be used as least as possible.
        /// </summary>
        /// <param name="secureString">String data that is stored as a SecureString</param>
        /// <returns>Converted data that is clearly readable</returns>
        public static string ConvertToString(SecureString secureString)
        {
            // NetworkCredential is used only to turn the secure string back into plain text via
            // its Password property.
            NetworkCredential tempNCred = new NetworkCredential(string.Empty, secureString);
            return tempNCred.Password;
        }

        /// <summary>
        /// Converts the underlying SecureString data into an upper case string value for general access. Should be used as least as possible.
        /// </summary>
        /// <param name="secureString">String data that is stored as a SecureString</param>
        /// <returns>Converted data that is clearly readable and made uppercase.</returns>
        public static string ConvertToUpperCaseString(SecureString secureString)
        {
            NetworkCredential tempNCred = new NetworkCredential(string.Empty, secureString);
            // ToUpper uses the current culture, so the result can differ between machine locales.
            return tempNCred.Password.ToUpper();
        }
    }
}
