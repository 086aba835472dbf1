/*
 * Checks, against the shared created database, that the WorkView full-text catalog handler's
 * private user-group step removes only the dropped links of the one catalog it is given. Three
 * link rows are seeded. The internal data access and handler types are found by name and the
 * private method is invoked on an uninitialized handler. Every link row above catalog 9200 is then
 * read back and compared.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using FenteLor;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration repository's (017) WorkView full-text catalog handler, run against the
    /// created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class FullTextCatalogHandlerTests
    {
        /// <summary>
        /// Gives the test a concrete command data object to fill. The command type is cast from 0,
        /// and the test sets only the two properties it passes in.
        /// </summary>
        private class CommandData : RepositoryCommandData
        {
            public CommandData() : base((RepositoryCommandType)0)
            {
            }
        }

        public FullTextCatalogHandlerTests(CreatedDatabase database)
        {
            // Each test in the collection shares the database fixture, so this stops the test
            // before it uses a database that was not created.
            Assert.True(database.Created);
        }

        [Fact]
        public void DroppingAUserGroupFromACatalogKeepsThatGroupsLinksToOtherCatalogs()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // Catalog 9201 starts linked to groups 9211 and 9212, and catalog 9202 to group
                // 9211. All numbers sit above 9200 so the final query sees only these rows.
                context.Insert(new userghscatalog { hscatalognum = 9201, usergroupnum = 9211 }, false);
                context.Insert(new userghscatalog { hscatalognum = 9201, usergroupnum = 9212 }, false);
                context.Insert(new userghscatalog { hscatalognum = 9202, usergroupnum = 9211 }, false);
            }
            Assembly core = typeof(SaveContext).Assembly;
            object dataAccess = Activator.CreateInstance(core.GetType("Meldanix.Core.Configuration.Repository.Data.WVRepositoryDataAccess"), CreatedDatabase.DataSourceName);
            Type handlerType = core.GetType("Meldanix.Core.Configuration.Repository.Items.WorkView.WVFullTextCatalogHandler");
            var commandData = new CommandData();
            // The new list for catalog 9201 holds only 9212, so 9211 is dropped from it. The test
            // expects (9201, 9211) gone while (9202, 9211) stays.
            commandData.SetProperty("UserGroups", new[] { 9212L });
            commandData.SetProperty("UserGroupsChanged", true);

            // GetUninitializedObject skips the handler's constructor, so the private method runs
            // without anything that constructor would set. It gets the data access, a catalog row
            // holding only its number, and the command data.
            handlerType.GetMethod("handleUserGroups", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(FormatterServices.GetUninitializedObject(handlerType), new object[] { dataAccess, new hscatalog { hscatalognum = 9201 }, commandData });

            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // Tuples sort by catalog, then by group, so the list compares in a fixed order:
                // (9201, 9212), then (9202, 9211).
                var links = context.Execute(Select.From<userghscatalog>().Where.Column(userghscatalog.Columns.HSCATALOGNUM).GreaterThan.Value.EndQuery, 9200L)
                    .Select(row => row.GetDataObject<userghscatalog>()).Select(link => (link.hscatalognum, link.usergroupnum)).OrderBy(link => link).ToList();
                Assert.Equal(new[] { (9201L, 9212L), (9202L, 9211L) }, links);
            }
        }
    }
}
