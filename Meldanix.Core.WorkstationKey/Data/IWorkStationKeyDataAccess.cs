/*
 * Reads, inserts, updates and revokes a public key keyed by workstation, institution and context;
 * the three changes each return a bool.
 */
namespace Meldanix.Core.WorkstationKey.Data
{
    public interface IWorkStationKeyDataAccess
    {
        string GetPublicKey(long workstationID, long institutionID, long context);

        bool RevokePublicKey(long workstationID, long institutionID, long context);

        bool UpdatePublicKey(long workstationID, long institutionID, long context, string publicKey);

        bool InsertPublicKey(long workstationID, long institutionID, long context, string publicKey);
    }
}
