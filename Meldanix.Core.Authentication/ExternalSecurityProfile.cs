using Meldanix.Logging;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Profile writer for external security providers.
    /// </summary>
    public class ExternalSecurityProfile : ILoggingSink
    {
        /// <summary>
        /// All instances write under the "ldap" profile category at Information level.
        /// </summary>
        private Meldanix.Logging.ProfileWriter _writer = new Meldanix.Logging.ProfileWriter("ldap", Microsoft.Extensions.Logging.LogLevel.Information);

        /// <summary>
        /// Class name for the profile.
        /// </summary>
        private string _class = string.Empty;

        /// <summary>
        /// Code file name for the profile.
        /// </summary>
        private string _sourcefile = string.Empty;

        /// <summary>
        /// External security profile.
        /// </summary>
        /// <param name="cls">Class called for the profile.</param>
        /// <param name="sourcefile">Code file name for the profile.</param>
        public ExternalSecurityProfile(string cls = "", string sourcefile = "")
        {
            // set the class name
            this._class = cls;
            this._sourcefile = sourcefile;
        }

        /// <summary>
        /// Log the message for the profile writer.
        /// </summary>
        /// <param name="methodName">Method called.</param>
        /// <param name="message">Profile text message.</param>
        public void Log(string methodName, string message)
        {
            // Skips building the message entirely when Information is below the logger's
            // threshold.
            if (Meldanix.Logging.Logger.MinimumLevel <= Microsoft.Extensions.Logging.LogLevel.Information)
            {
                // init
                MessageObject msgObj = new MessageObject(Microsoft.Extensions.Logging.LogLevel.Information, "ldap", message);
                msgObj["Module"] = "Meldanix.Core";
                msgObj["Class"] = this._class;
                msgObj["Method"] = methodName;
                msgObj["SourceFile"] = this._sourcefile;
                // write
                _writer.Write(msgObj);
            }
        }
    }
}
