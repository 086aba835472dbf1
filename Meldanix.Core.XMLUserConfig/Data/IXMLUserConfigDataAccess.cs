using Meldanix.Common.Core.Email;

namespace Meldanix.Core.XMLUserConfig.Data
{
    /// <summary>
    /// Reading takes the context as XMLUserConfigContext, but saving takes a plain long. The
    /// compiler therefore doesn't check the saved context against that type, so both calls must
    /// name the same context.
    /// </summary>
    public interface IXMLUserConfigDataAccess
    {
        /// <summary>
        /// Gets the encrypted form of the XML User Settings file
        /// </summary>
        /// <param name="userID">UserID for which to collect settings</param>
        /// <param name="context">Settings context for the client</param>
        /// <param name="clientChecksum">Checksum of the client calling the server code</param>
        /// <returns>Settings collection of a user</returns>
        SettingsFilePackage GetSettingsFile(long userID, XMLUserConfigContext context, string clientChecksum);
        /// <summary>
        /// Saves a settings file into the custom field
        /// </summary>
        /// <param name="userID">UserID of the target user</param>
        /// <param name="context">Context to store settings</param>
        /// <param name="fileStream">Filestream of the settings resources to store</param>
        /// <returns>True if stored correctly</returns>
        bool SaveSettingsFile(long userID, long context, System.IO.Stream fileStream);
    }
}
