/*
 * Creates a Session for user 1 through its non-public constructor and sets its User by reflection.
 * The invitation data access is built on that session. An invitation for project 9301 is created,
 * revoked and then offered for acceptance. The test checks that acceptance is refused and the
 * stored status stays Revoked.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Applications.PlanReview.Data;
using Meldanix.Core;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Applications
{
    /// <summary>
    /// Plan review project invitations against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class PlanProjectInvitationDataAccessTests
    {
        [Fact]
        public void ARevokedInvitationCannotBeAccepted()
        {
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            // The session is built without a user, so User is set by reflection before the data
            // access reads it.
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName, new useraccount { usernum = 1, username = "MANAGER" }));
            var invitations = new PlanProjectInvitationDataAccess(session);
            invitations.Create(1, 9301, "REVIEWER@EXAMPLE.COM", 0, PlanProjectPrivileges.Privilege.ViewPlanDocuments);
            // The new invitation's id is looked up by project and email, because Create's return
            // value is not used.
            long id = invitations.GetProjectInvitation(9301, "REVIEWER@EXAMPLE.COM").ID;
            invitations.Revoke(1, id);

            // Accepting with the same email is refused, and the lookup by id still shows Revoked.
            Assert.False(invitations.Accept(id, "REVIEWER@EXAMPLE.COM", 5));
            Assert.Equal(InvitationStatus.Revoked, invitations.GetProjectInvitation(id).Status);
        }
    }
}
