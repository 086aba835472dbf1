/*
 * Calls Deficiency.ReassignDeficiencies on the shared created database for signature deficiency
 * 7600, which the test never inserts. It expects that deficiency back as the only failure. The
 * session is built through Session's non-public constructor and given user 1 by reflection before
 * the call.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// Deficiency reassignment against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class DeficiencyTests
    {
        [Fact]
        public void ReassigningADeficiencyThatDoesNotExistReportsItAsAFailure()
        {
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName, new useraccount { usernum = 1, username = "MANAGER" }));

            var failures = Deficiency.ReassignDeficiencies(session, new[] { Tuple.Create(7600L, DeficiencyType.Signature) }, 1);

            // Assert.Single fails unless exactly one failure comes back, and returns that failure
            // so its ID can be checked.
            Assert.Equal(7600L, Assert.Single(failures).ID);
        }
    }
}
