/*
 * Inserts two edit-session rows for item 9301 through DatabaseContext, removes user 11's row
 * through WOPIDataAccess and checks that only user 12's row remains.
 */
using System.Linq;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// The users joined to a document's edit session, run against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class WOPIDataAccessTests
    {
        public WOPIDataAccessTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void RemovingAJoinedUserKeepsTheOtherUsersOfTheDocument()
        {
            // The rows are inserted in their own context, which is closed before WOPIDataAccess is
            // used.
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                context.Insert(new userxeditsession { itemnum = 9301, usernum = 11, accesstoken = "token-a" }, false);
                context.Insert(new userxeditsession { itemnum = 9301, usernum = 12, accesstoken = "token-b" }, false);
            }
            var dataAccess = new WOPIDataAccess(CreatedDatabase.DataSourceName);

            // The session removed is the object read back by GetUserXEditSessions, not a newly
            // built one.
            dataAccess.RemoveUserXEditSession(dataAccess.GetUserXEditSessions(9301).Cast<Meldanix.Core.UserXEditSession>().Single(s => s.UserNum == 11));

            Assert.Equal(new[] { 12L }, dataAccess.GetUserXEditSessions(9301).Cast<Meldanix.Core.UserXEditSession>().Select(s => s.UserNum));
        }
    }
}
