/*
 * Checks that the workflow and app server administrator checks look at the user passed in, not at
 * the session's own user. SessionOf builds a Session through its non-public constructor and sets
 * its User by reflection. The test gives the session a MANAGER user, asks about a different CLERK
 * user, and expects false from both checks.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Core;
using Meldanix.Workflow.Core;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The workflow and application server administrator checks answer for the user they are
    /// given, not for the session's user.
    /// </summary>
    public class WorkflowAdministratorUserTests
    {
        private static Session SessionOf(User user)
        {
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { "OnBaseTests", 1L, Guid.NewGuid().ToString(), null }, null);
            typeof(Session).GetProperty("User").SetValue(session, user);
            return session;
        }

        [Fact]
        public void AnotherUserIsNotAnAdministratorBecauseTheSessionsUserIs()
        {
            Session session = SessionOf(new User("OnBaseTests", new useraccount { usernum = 1, username = "MANAGER" }));
            var other = new User("OnBaseTests", new useraccount { usernum = 5, username = "CLERK" });

            Assert.False(WorkflowUtils.IsWorkflowAdministratorUser(session, other));
            Assert.False(WorkflowUtils.IsAppServerAdministratorUser(session, other));
        }
    }
}
