using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Per-user configuration stored in xmluserconfig, keyed by user and context. Update takes only
    /// a checksum, so it changes that value and not the whole settings record.
    /// </summary>
    public interface IXMLUserConfigDataContext
    {
        /// <summary>
        /// Retrieve the users configuration
        /// </summary>
        xmluserconfig GetSettingsFile(long userID, long context);

        /// <summary>
        /// Update the users configuration
        /// </summary>
        long UpdateSettingsFile(long userID, long context, string checkSum);

        /// <summary>
        /// Save the user configuration to the database
        /// </summary>
        bool InsertSettingsFile(xmluserconfig settings);
    }
}
