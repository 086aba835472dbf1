/*
 * Declares two checks: whether document id was modified, and whether folios are locked out.
 */
namespace Meldanix.Common.Core.Data.Briefcase
{
    public interface IBriefcaseProviderDataAccess
    {
        bool HasDocumentBeenModified(long id);
        bool IsFoliosLockedOut();
    }
}
