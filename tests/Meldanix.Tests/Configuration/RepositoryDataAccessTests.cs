/*
 * Seeds security key rows for two user groups and checks, through the repository data access built
 * by its non-public constructor, that a group's institution ids come only from its own key values
 * of the institution key type.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration repository's (017) data access, run against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class RepositoryDataAccessTests
    {
        public RepositoryDataAccessTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void AUserGroupsInstitutionsAreItsOwnInstitutionKeyValues()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // Group 901 holds a type 1 key with value "7" and a type 2 key with value "9".
                // Group 902 holds a type 1 key "8".
                context.Insert(new usergroupseckeys { usergroupnum = 901, keytypenum = 1, keysetnum = 54, keyvaluechar = "7" }, false);
                context.Insert(new usergroupseckeys { usergroupnum = 901, keytypenum = 2, keysetnum = 3, keyvaluechar = "9" }, false);
                context.Insert(new usergroupseckeys { usergroupnum = 902, keytypenum = 1, keysetnum = 54, keyvaluechar = "8" }, false);
            }
            var dataAccess = (RepositoryDataAccess)Activator.CreateInstance(typeof(RepositoryDataAccess), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName }, null);

            // Only 7 is expected, so both the other group's row and group 901's other key type are
            // left out. The character value "7" comes back as the number 7.
            Assert.Equal(new[] { 7L }, dataAccess.GetUserGroupInstitutionIDs(901));
        }
    }
}
