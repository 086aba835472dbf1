/*
 * Drives ChangeRecorderWrapper.PersistChanges with a proxy user and a capturing logger factory
 * installed as the passthrough factory, against a data source name that does not exist. An event
 * whose only item has id 0 must produce no log line. An event with one real item must log two
 * lines before the database write throws. The finally resets the factory and closes the loggers,
 * so the capture does not reach other tests in the Logging collection.
 */
using System;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Core.DataAccessAdapter;
using Meldanix.Tests.Logging;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration change recorder (050), as the form and setting saves reach it through
    /// ChangeRecorderWrapper (101): the change log line, then the database rows.
    /// </summary>
    [Collection("Logging")]
    public class ChangeRecorderTests
    {
        /// <summary>
        /// The signed-in user the saves hand in; only its name and number are read.
        /// </summary>
        private class UserProxy : RealProxy
        {
            /// <summary>
            /// RealProxy over IUser routes every interface call as a message into Invoke, so no
            /// concrete user class is needed.
            /// </summary>
            public UserProxy() : base(typeof(IUser)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Property reads arrive as get_ methods: DisplayName gives "Jo Admin", ID gives 42
                // boxed as a long to match the property type, and every other member gives null.
                object result = call.MethodName == "get_DisplayName" ? "Jo Admin" : call.MethodName == "get_ID" ? (object)42L : null;
                // The ReturnMessage carries the result, with no out arguments, back to the caller
                // of the transparent proxy.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private class Factory : ILoggerFactory
        {
            public CapturingLogger<ChangeRecorderTests> Logger = new CapturingLogger<ChangeRecorderTests>();
            /// <summary>
            /// Every category gets the same capturing logger, so all lines land in one list
            /// whatever category asks.
            /// </summary>
            public ILogger CreateLogger(string categoryName) => Logger;
            public void AddProvider(ILoggerProvider provider) { }
            public void Dispose() { }
        }

        [Fact]
        public void TheChangeIsLoggedBeforeTheDatabaseWriteAndAnEventOfZeroIdItemsWritesNothing()
        {
            var factory = new Factory();
            var user = (IUser)new UserProxy().GetTransparentProxy();
            Meldanix.Logging.Logger.SetPassthroughLoggerFactory(factory);
            try
            {
                var empty = new ChangeEvent(user, null, DateTime.Now, ChangeEventSource.UserInterface);
                // An item with id 0 is the case that writes nothing: no log line, and no exception
                // even though the data source does not exist.
                empty.QueueChangeForTracking(new ChangeEventItem(ChangeType.Add, "dropped", "ufsettings", 0, MigrationItemType.None));
                new ChangeRecorderWrapper().PersistChanges("S17J18_NO_SUCH_DATASOURCE", empty);
                Assert.Empty(factory.Logger.Messages);

                var changes = new ChangeEvent(user, null, DateTime.Now, ChangeEventSource.UserInterface);
                changes.QueueChangeForTracking(new ChangeEventItem(ChangeType.Insert, "ShowTitle", "ufsettings", 7, MigrationItemType.None));
                // No database answers here, so the row insert fails after the log lines are made.
                Assert.ThrowsAny<Exception>(() => new ChangeRecorderWrapper().PersistChanges("S17J18_NO_SUCH_DATASOURCE", changes));
            }
            finally
            {
                Meldanix.Logging.Logger.SetPassthroughLoggerFactory(null);
                Meldanix.Logging.Logger.CloseLoggers();
            }

            // The lines are read only after the finally block has closed the loggers.
            var lines = factory.Logger.Messages.Select(m => m.Message).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Equal("Change made by User Jo Admin (42) from UserInterface", lines[0]);
            // The second line gives the action, then the item as type.name (id), with
            // MigrationItemType.None shown as "None" and its parts joined by \n.
            Assert.Equal("Action taken on an item.\nAction: Insert\nItem: None.ShowTitle (7)", lines[1]);
            Assert.All(factory.Logger.Messages, m => Assert.Equal("Change Tracking", m.Profile));
        }
    }
}
