using System.Net.Mail;

namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// Session information.
    /// </summary>
    public class SessionInfo
    {
        /// <summary>
        /// DataSource name.
        /// </summary>
        public string Datasource;
        /// <summary>
        /// Username.
        /// </summary>
        public string Username;
        /// <summary>
        /// Password.
        /// </summary>
        public string Password;
        /// <summary>
        /// InstitutionID.
        /// </summary>
        public string InstitutionID;
    }
}
