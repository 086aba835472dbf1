using System.Linq;
using Meldanix.Core.WorkstationKey.Data;

namespace Meldanix.Core.WorkstationKey
{
    /// <summary>
    /// Provides functionality to save and restore public keys
    /// </summary>
    public class Module : Meldanix.Core.Module
    {
        public Session Session { get { return _session; } }
        private readonly Session _session;

        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/> class.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> used to access services.</param>
        public Module(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Get the public key that is stored for the current context, institution and workstation ID. An empty string will be returned if the public key could not be found.
        /// </summary>
        /// <param name="workstationID">The workstation (station) ID number of the workstation</param>
        /// <param name="institutionID">The institution number in which this workstation ID is located</param>
        /// <param name="context">The context the workstation is from</param>
        /// <returns>Returns the public key in string form or an empty string if no public key could be found.</returns>
        internal string GetPublicKey(long workstationID, long institutionID, long context)
        {
            return NewDataAccess().GetPublicKey(workstationID, institutionID, context);
        }

        /// <summary>
        /// Revoke the public key associated with the specified workstation ID in the given context and institution.
        /// </summary>
        /// <param name="workstationID">The workstation (station) ID number of the workstation</param>
        /// <param name="institutionID">The institution number in which this workstation ID is located</param>
        /// <param name="context">The context the workstation is from</param>
        /// <returns>True if key was successfully rescinded, false otherwise.</returns>
        internal bool RevokePublicKey(long workstationID, long institutionID, long context)
        {
            return NewDataAccess().RevokePublicKey(workstationID, institutionID, context);
        }

        /// <summary>
        /// Updates the given public key database entry with a new one belonging to the given institution, workstation and context.
        /// </summary>
        /// <param name="workstationID">The workstation (station) ID number of the workstation</param>
        /// <param name="institutionID">The institution number in which this workstation ID is located</param>
        /// <param name="context">The context the workstation is from</param>
        /// <param name="publicKey">The public key to replace the old one with.</param>
        /// <returns>True if the operation succeeds, otherwise false.</returns>
        internal bool UpdatePublicKey(long workstationID, long institutionID, long context, string publicKey)
        {
            return NewDataAccess().UpdatePublicKey(workstationID, institutionID, context, publicKey);
        }

        /// <summary>
        /// Inserts the given public key database entry with a new one belonging to the given institution, workstation and context.
        /// </summary>
        /// <param name="workstationID">The workstation (station) ID number of the workstation</param>
        /// <param name="institutionID">The institution number in which this workstation ID is located</param>
        /// <param name="context">The context the workstation is from</param>
        /// <param name="publicKey">The public key to insert for the new parameters.</param>
        /// <returns>True if the operation succeeds, otherwise false.</returns>
        internal bool InsertPublicKey(long workstationID, long institutionID, long context, string publicKey)
        {
            return NewDataAccess().InsertPublicKey(workstationID, institutionID, context, publicKey);
        }

        private IWorkStationKeyDataAccess NewDataAccess()
        {
            return WorkStationKeyDataAccessRegistry.Instance.GetService().Create(this.Session);
        }

    }
}
