/*
 * Builds core sessions through the non-public Session constructor and runs the internal NoteQuery
 * and FolderNoteQuery through reflection, reading the Secure flag of each result. Each test first
 * runs a query under a session whose account has license flags 0x10000 and expects an unsecured
 * run. It then puts an ordinary user's session on the same query object and expects the second run
 * to be secured.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Core;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// The document and folder note queries: a service account's run is unsecured, and a later
    /// run of the same query for an ordinary user is secured again.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class NoteQuerySecurityTests
    {
        public NoteQuerySecurityTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        /// <summary>
        /// The user account set after construction gives the session its user number, name and
        /// license flags.
        /// </summary>
        private static Session NewSession(long userNumber, string userName, long licenseFlags)
        {
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, userNumber, Guid.NewGuid().ToString(), null }, null);
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName,
                new useraccount { usernum = userNumber, username = userName, licenseflag = licenseFlags }));
            return session;
        }

        private static bool RunSecured(object query)
        {
            object results = query.GetType().GetMethod("Execute").Invoke(query, null);
            // The result is disposed after Secure is read, before the query runs again.
            using ((IDisposable)results)
            {
                return (bool)results.GetType().GetProperty("Secure").GetValue(results);
            }
        }

        [Fact]
        public void TheUserAfterAServiceAccountGetsASecuredDocumentNoteQuery()
        {
            Session service = NewSession(1, "MANAGER", 0x10000);
            Type queryType = typeof(Session).Assembly.GetType("Meldanix.Core.NoteQuery", true);
            object query = Activator.CreateInstance(queryType, service);
            // The query is given one document, built from the service session.
            queryType.GetMethod("AddDocument").Invoke(query, new object[] { new CoreDocument(service, null, false) });

            Assert.False(RunSecured(query));
            // Swapping Session on the same query object, instead of building a new one, checks
            // that the second run does not carry over the first run's unsecured setting.
            queryType.GetProperty("Session").SetValue(query, NewSession(2, "CLERK", 0));
            Assert.True(RunSecured(query));
        }

        [Fact]
        public void TheUserAfterAServiceAccountGetsASecuredFolderNoteQuery()
        {
            Type queryType = typeof(Session).Assembly.GetType("Meldanix.Core.FolderNoteQuery", true);
            object query = Activator.CreateInstance(queryType, NewSession(1, "MANAGER", 0x10000));
            // FolderID 1 gives the folder query a folder to read notes for.
            queryType.GetProperty("FolderID").SetValue(query, 1L);

            Assert.False(RunSecured(query));
            queryType.GetProperty("Session").SetValue(query, NewSession(2, "CLERK", 0));
            Assert.True(RunSecured(query));
        }
    }
}
