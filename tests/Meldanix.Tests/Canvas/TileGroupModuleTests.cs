/*
 * Builds sessions through Session's non-public constructor, using an in-memory user row, and
 * drives TileGroupModule against the created database. The first test creates a tile group by name
 * and by object for a user holding no privilege, and expects the same exception type from both.
 * The second links a user through a user group to tile group 7301, loads that user's groups under
 * a temporary privilege override, and expects the group's admin model to be editable.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Core;
using Meldanix.Core.Canvas.Tiles;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// The tile group module for a user without the tile group administration privilege, run
    /// against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class TileGroupModuleTests
    {
        public TileGroupModuleTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        private static Session NewSession(long userNumber, string userName)
        {
            // The arguments are the data source, the user number, a fresh GUID string and null.
            // User is then set from a useraccount built in memory, not read from the database.
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, userNumber, Guid.NewGuid().ToString(), null }, null);
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName,
                new useraccount { usernum = userNumber, username = userName }));
            return session;
        }

        [Fact]
        public void AUserWithoutTheTileGroupPrivilegeIsRefusedATileGroupObjectAsANamedOne()
        {
            var module = new TileGroupModule(NewSession(7201, "CLERK"));

            Exception byName = Record.Exception(() => module.CreateTileGroup("Claims desk"));
            Exception byObject = Record.Exception(() => module.CreateTileGroup(new TileGroup { Name = "Claims desk" }));

            Assert.NotNull(byName);
            // Only the exception types are compared, so the two overloads may word the refusal
            // differently.
            Assert.IsType(byName.GetType(), byObject);
        }

        [Fact]
        public void LoadingTheUsersRequiredGroupsLeavesTheCachedGroupEditable()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                Assert.True(context.Insert(new usergroup { usergroupnum = 7301, usergroupname = "CLAIMS" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new userxusergroup { usernum = 7301, usergroupnum = 7301 }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new tilegroup { tilegroupnum = 7301, tilegrouptitle = "Claims" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new tilegroupxusergroup { tilegroupnum = 7301, usergroupnum = 7301, flags = 0 }, overrideMaxNumKey: true));
            }
            Session session = NewSession(7301, "ADJUSTER");
            var module = new TileGroupModule(session);

            // The override ends when the block disposes it, so the later model request runs
            // without that privilege.
            using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.CanEditAndHideInMyTiles))
            {
                module.GetTileGroupsForUser();
            }

            Assert.False(module.GetUninitializedAdminTileGroupModel(7301).IsReadOnly);
        }
    }
}
