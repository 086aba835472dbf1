/*
 * Runs a command handler's PreExecute checks through reflection, under a session built for an
 * ordinary user against the created database. A category rename is refused until a row granting
 * that user rights on the category is inserted. Removing users from a data provider on which the
 * user has no rights is refused with InsufficientPrivilegeError.
 */
using System;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Core;
using Meldanix.Core.ReportServices.Configuration;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Reporting
{
    /// <summary>
    /// The rights the reporting dashboards' configuration commands ask of a user on the category
    /// or data provider they change, against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ConfigurationCommandRightsTests
    {
        /// <summary>
        /// Session's constructor and the handler's PreExecute are both non-public instance members.
        /// </summary>
        private const BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic;

        public ConfigurationCommandRightsTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        /// <summary>Runs a command's checks for a user who is neither manager nor administrator.</summary>
        private static void PreExecute(Element command)
        {
            // Arguments: the data source, session number 1, a fresh random session ID and null.
            var session = (Session)Activator.CreateInstance(typeof(Session), Internal, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            // User 8711 is the user who gets the category grant in the rename test.
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName, new useraccount { usernum = 8711, username = "ANALYST" }));
            var commands = new ElementList();
            commands.Add(command);
            // Single throws unless the package builds exactly one handler from the one command.
            CommandHandler handler = new CommandHandlerPackage(new Element("e", "Commands", commands)).Commands.Single();
            // The args type is looked up by its full name; the true argument makes a missing type
            // throw at once.
            Type argsType = typeof(CommandHandler).Assembly.GetType("Meldanix.Core.ReportServices.Configuration.ExecuteCommandArgs", true);
            object args = Activator.CreateInstance(argsType, session, new Meldanix.Core.ReportServices.Data.ConfigDataAccess(session));
            try
            {
                typeof(CommandHandler).GetMethod("PreExecute", Internal).Invoke(handler, new[] { args });
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps whatever PreExecute throws; unwrapping it lets Assert.Throws see
                // the real exception type.
                throw e.InnerException;
            }
        }

        [Fact]
        public void OnlyAUserWithRightsOnACategoryMayRenameIt()
        {
            // Builds a new command element on each call, so the two PreExecute runs do not share
            // one instance.
            Func<Element> rename = () => new Element("e", "__Type__", "UpdateCategory", "ID", 8712L,
                "data", new Element("e", "categorynum", 8712L, "categoryname", "Finance", "usernum", 8713L));

            Assert.Throws<MeldanixException>(() => PreExecute(rename()));

            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // Grants user 8711 on category 8712, the ID the rename command targets;
                // overrideMaxNumKey lets the row keep that explicit key.
                Assert.True(context.Insert(new dashboardcategoryxuser { categorynum = 8712, usernum = 8711, usertype = 0, flags = 2 }, overrideMaxNumKey: true));
            }
            // With the grant in place, the same command must pass its checks without throwing.
            PreExecute(rename());
        }

        [Fact]
        public void AUserWithoutRightsOnADataProviderMayNotRemoveItsUsers()
        {
            var users = new ElementList();
            users.Add(new Element("e", "rptprovidernum", 8714L, "usernum", 8715L, "usertype", 0L));

            Assert.Throws<InsufficientPrivilegeError>(() => PreExecute(new Element("e", "__Type__", "RemoveUserFromDataProvider", "ID", 8714L, "data", users)));
        }
    }
}
