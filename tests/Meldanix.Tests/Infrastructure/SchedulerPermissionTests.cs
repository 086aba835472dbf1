/*
 * Checks that the session clean-up task's meta offers itself to a session whose user is an
 * ordinary account in the created database.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Core;
using Meldanix.Core.Scheduler.Tasks.SystemSchedulerTasks.RemoveExpiredSessionInformation;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// What the scheduler offers a user who is neither manager nor administrator, against the
    /// created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class SchedulerPermissionTests
    {
        public SchedulerPermissionTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void TheSessionCleanupTaskIsOfferedLikeTheOtherSystemCleanupTasks()
        {
            // Session has no public constructor, so it is built by reflection with the data
            // source, 1L, a new GUID as id and null.
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            // User is set through its property. The account has only a number and a name, which is
            // the neither-manager-nor-administrator case.
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName, new useraccount { usernum = 8724, username = "PLANNER" }));

            Assert.True(new RemoveExpiredSessionInformationTaskMeta().IsAvailableToUser(session));
        }
    }
}
