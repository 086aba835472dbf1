/*
 * Drives the non-public application pool lock through reflection. The lock is built from a logger,
 * an event-log writer that collects messages into a list, a settings lookup that always returns
 * null, and an initialization callback. It is then started for a pool, site and virtual path, and
 * its ownership flag is read. Two locks on one pool show that only the first initializes, while
 * the second writes a refusal naming the pool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Meldanix.Logging;
using Meldanix.Tests.Logging;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The application server's start (Global.InitializeApplication) hands its initialization to
    /// the application pool lock, which runs it once this process owns the pool.
    /// </summary>
    public class AppServerStartTests
    {
        /// <summary>
        /// The type is looked up by name in the services assembly; the true argument makes a
        /// missing type throw when the class is first used.
        /// </summary>
        private static readonly Type AppPoolLockType =
            typeof(Meldanix.Services.ServiceParameterDirection).Assembly.GetType("Meldanix.Services.AppPoolLock", true);

        private static IDisposable CreateLock(ILogger logger, List<string> eventLog, Action initialize)
        {
            Action<string, EventLogEntryType> writeToEventLog = (message, type) => eventLog.Add(message);
            // Every setting lookup returns null.
            Func<string, string> appSetting = key => null;
            return (IDisposable)Activator.CreateInstance(AppPoolLockType, logger, writeToEventLog, appSetting, initialize);
        }

        private static void Start(IDisposable appPoolLock, string appPool, string site, string virtualPath)
        {
            AppPoolLockType.GetMethod("StartAppPoolThread").Invoke(appPoolLock, new object[] { appPool, site, virtualPath });
        }

        private static bool IsOurs(IDisposable appPoolLock)
        {
            return (bool)AppPoolLockType.GetProperty("AppPoolIsOurs").GetValue(appPoolLock);
        }

        [Fact]
        public void TheFirstServerOfAnApplicationPoolInitializesAndASecondOneInThatPoolDoesNot()
        {
            var logger = new CapturingLogger<AppServerStartTests>();
            var eventLog = new List<string>();
            // A new GUID in "N" form (32 hex digits, no hyphens) gives each run a pool name that
            // no earlier run holds.
            string appPool = "TestPool" + Guid.NewGuid().ToString("N");
            int firstInitialized = 0, secondInitialized = 0;

            using (IDisposable first = CreateLock(logger, eventLog, () => firstInitialized++))
            {
                Start(first, appPool, "Default Web Site", "/AppServer");

                // Initialization has already run once by the time Start returns.
                Assert.Equal(1, firstInitialized);
                Assert.True(IsOurs(first));
                Assert.Empty(eventLog);

                // The second lock starts while the first is still undisposed, so the pool is
                // already held.
                using (IDisposable second = CreateLock(logger, eventLog, () => secondInitialized++))
                {
                    Start(second, appPool, "Default Web Site", "/AppServer2");

                    Assert.Equal(0, secondInitialized);
                    Assert.False(IsOurs(second));
                    // The refusal goes to the event log, and its message must name the pool.
                    Assert.Contains(eventLog, message => message.Contains("will not start") && message.Contains(appPool));
                }
            }
        }
    }
}
