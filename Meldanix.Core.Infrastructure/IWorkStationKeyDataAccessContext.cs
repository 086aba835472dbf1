using System.Linq;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Interface for get, write and update the key from table "workstationkey"
    /// </summary>
    public interface IWorkStationKeyDataAccessContext
    {
        /// <summary>
        /// Get the public key from the 'workstationkey' table.
        /// </summary>
        /// <param name="workstationID">Primary Key for workstation</param>
        /// <param name="institutionID">Primary Key for institution</param>
        /// <param name="context">Context</param>
        /// <returns>The public key object</returns>
        workstationkey GetPublicKey(long workstationID, long institutionID, long context);

        /// <summary>
        /// Updates the public key in table "workstationkey" as 'revoked'.
        /// </summary>
        /// <param name="workstationID">Primary Key for workstation</param>
        /// <param name="institutionID">Primary Key for institution</param>
        /// <param name="context">Context</param>
        /// <returns>Updated rows count</returns>
        long RevokePublicKey(long workstationID, long institutionID, long context);

        /// <summary>
        /// Update the public key in the 'workstationkey' table.
        /// </summary>
        /// <param name="workstationID">Primary Key for workstation</param>
        /// <param name="institutionID">Primary Key for institution</param>
        /// <param name="context">Context</param>
        /// <param name="publicKey">Public key</param>
        long UpdatePublicKey(long workstationID, long institutionID, long context, string publicKey);

        /// <summary>
        /// Insert the public key in the 'workstationkey' table.
        /// </summary>
        /// <param name="wrkstkey">Data object with data</param>
        /// <returns>True, if the data was inserted</returns>
        bool InsertPublicKey(workstationkey wrkstkey);
    }
}
