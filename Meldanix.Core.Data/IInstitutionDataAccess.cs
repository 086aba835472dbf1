/*
 * Reads a user's institutions or their count, and updates them from an InstitutionList.
 */
namespace Meldanix.Core.Data {
    public interface IInstitutionDataAccess {
        InstitutionList GetInstitutionsForUser(long userID);

        long GetInstitutionsForUserCount(long userID);

        void UpdateInstitutionsForUser(InstitutionList institutions, long userID);
    }
}
