using Meldanix.Core;
using Meldanix.Core.Authentication;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Authentication
{
    /// <summary>
    /// A directory login is matched to a user by security ID, then by name; a name that another
    /// security ID already holds gives a free suffixed name for a new user, not that account.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class UserSecurityIDMatchTests
    {
        public UserSecurityIDMatchTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void ANameBoundToAnotherSecurityIDSignsInNoOneAndTakesTheNextFreeName()
        {
            CreatedDatabase.AddUserAccount("SIDBOUND", "password");
            User bound = User.FromName(CreatedDatabase.DataSourceName, "SIDBOUND", UserType.OnBase);
            bound.SecurityID = "S-1-5-21-1-1001";
            new Meldanix.Core.Data.UserDataAccess(CreatedDatabase.DataSourceName).Save(bound);
            var result = new CoreAuthnResult(new AuthenticationProperties { Datasource = CreatedDatabase.DataSourceName })
            {
                ADSecurityId = "S-1-5-21-1-1002",
                OnBaseUserName = "SIDBOUND",
            };

            Assert.Null(new UserSecurityIDMatch().GetUser(result));
            Assert.Equal("SIDBOUND2", result.OnBaseUserName);
        }
    }
}
