/*
 * Declares VBScript lookups, GetMiroRio and the scripts for one user, with a factory keyed by data
 * source name.
 */
namespace Meldanix.Core.Data
{
    public interface IVbScriptDataAccess
    {
        VBScriptList GetMiroRio();
        VBScriptList GetAllVBScriptsForUser(long userID);
    }

    public interface IVbScriptDataAccessFactory
    {
        IVbScriptDataAccess Create(string datasourceName);
    }
}
