/*
 * Serves the application server's site in this process and runs the desktop client against it and
 * the created database. A connect with a wrong password must be refused with
 * SESSION_AUTHENTICATION_FAILED, having called only the authentication service. A disconnect of a
 * session built by hand must remove it from the server's session map and delete its token row.
 */
using System;
using System.Reflection;
using Meldanix.Core;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Services.Client;
using Meldanix.Tests.Data;
using Meldanix.Tests.Unity;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The desktop programs' services client (ConnectProcess, DisconnectionProcess) against the
    /// application server's site, served in this process, and the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class DesktopConnectTests
    {
        [Fact]
        public void AConnectGoesFirstToTheAuthenticationServiceAndAWrongPasswordIsRefused()
        {
            // Requested is cleared after registration, so it records only this test's calls.
            InProcessSite.Register();
            InProcessSite.Requested.Clear();
            Exception refusal = null;
            using (var connect = new ConnectProcess())
            {
                connect.ServiceLocationRequired += (sender, e) => e.ServiceLoginInformation = new ServiceLoginInformation
                {
                    ServiceLocation = new ServiceLocation(CreatedDatabase.DataSourceName, CreatedDatabase.DataSourceName, InProcessSite.Url),
                    UserName = "MANAGER",
                    Password = "wrong"
                };
                // The refusal arrives through this event, not as a thrown exception, so it is
                // captured for the checks below.
                connect.ServiceExceptionOccured += (sender, e) => refusal = e.Exception;
                // EndConnect waits until the connect that BeginConnect started has finished.
                connect.EndConnect(connect.BeginConnect(null, null));

                Assert.False(connect.ConnectSuccess);
            }

            // Refused by the desktop connect's logon handling, not for want of a provider or class.
            IServiceError error = Assert.IsType<ServiceException>(refusal).Error;
            Assert.Equal("SESSION_AUTHENTICATION_FAILED", error.ErrorCode);
            Assert.NotEmpty(InProcessSite.Requested);
            // Every recorded request went to the authentication service; none reached another
            // service.
            Assert.All(InProcessSite.Requested, name => Assert.Equal("AuthService.asmx", name));
        }

        [Fact]
        public void ADisconnectEndsTheSessionInTheStore()
        {
            InProcessSite.Register();
            // A session of the store, as Session.Connect leaves it once the login has passed.
            string id = Guid.NewGuid().ToString();
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // A token row expiring an hour from now, so the session is still valid when it is
                // disconnected.
                context.Insert(new authtoken { sessionid = 1, authtokenid = id, usernum = 1, expiredate = DateTime.UtcNow.AddHours(1), authprops = "{}" }, false);
            }
            // Session number 1 and the token ID match the row just inserted.
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, id, null }, null);
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName, new useraccount { usernum = 1, username = "MANAGER" }));
            var appServices = new AppServices();
            // Registers the session in AppServices, so TryGetSession finds it until the disconnect
            // removes it.
            typeof(AppServices).GetMethod("MapSession", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(appServices, new object[] { session });
            Meldanix.Desktop.DesktopSOAUtility.MarkSessionAsCreatedByDesktop(session.ID);

            new DisconnectionProcess(ServiceConnectionFactory.CreateConnection(InProcessSite.Url, session.ID, false, false)).Disconnect();

            // The session must be gone from the in-memory map.
            Assert.False(appServices.TryGetSession(id, out _));
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // No authtoken row with that ID may remain after the disconnect.
                Assert.Equal(0L, context.ExecuteCount(Select.From<authtoken>().Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value.EndQuery, id));
            }
        }
    }
}
