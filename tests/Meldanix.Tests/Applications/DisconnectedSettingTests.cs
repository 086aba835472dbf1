/*
 * Switches the thread to German culture, where dates are written day first, and creates a date
 * setting. The stored Value must parse back to the same DateTime with the invariant culture. The
 * finally block restores the thread's culture so later tests are not affected.
 */
using System;
using System.Globalization;
using System.Threading;
using Meldanix.Disconnected.Core;
using Xunit;

namespace Meldanix.Tests.Applications
{
    /// <summary>
    /// The offline client's stored settings, made for a user whose culture writes dates
    /// day first.
    /// </summary>
    public class DisconnectedSettingTests
    {
        [Fact]
        public void ANewDateSettingReadsBackWithTheInvariantCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var stored = new DateTime(2024, 12, 31, 10, 30, 0);
                var setting = new Setting("LastSyncTimestamp", stored);

                Assert.Equal(stored, Convert.ToDateTime(setting.Value, CultureInfo.InvariantCulture));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
