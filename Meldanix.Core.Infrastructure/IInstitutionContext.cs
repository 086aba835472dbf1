/*
 * Declares reads of institutions for a user ID, as a sequence and as a count. It also declares a
 * call that hands out a DatabaseTransaction, and delete and insert calls for userxinstitution
 * links.
 */
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IInstitutionContext
    {
        IEnumerable<institutions> GetInstitutionsForUser(long userID);
        long GetInstitutionsForUserCount(long userID);

        DatabaseTransaction ObtainDatabaseTransaction();
        void DeleteUserxInstitution(long userID);
        void InsertUserxInstitution(userxinstitution userxInstitution);
    }
}
