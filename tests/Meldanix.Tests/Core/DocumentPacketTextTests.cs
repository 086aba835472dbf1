/*
 * Builds a core Session and the internal TextFormatter through their non-public constructors, then
 * checks that ExpandText does not expand a token a second time when the text it inserts holds that
 * same token.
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
    /// The document packets' text expansion of header, footer and keyword tokens, for a session of
    /// the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class DocumentPacketTextTests
    {
        public DocumentPacketTextTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void ATemplateNameThatHoldsItsOwnTokenIsWrittenAsItIs()
        {
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            // User is set through reflection so that the formatter sees a signed-in account,
            // MANAGER with user number 1.
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName, new useraccount { usernum = 1, username = "MANAGER" }));
            Type formatterType = typeof(Session).Assembly.GetType("Meldanix.Core.DocumentPackets.TextFormatter", true);
            // The second constructor argument is the text that %E is replaced with, and that text
            // itself contains %E. The expected result shows the inner %E left as written.
            object formatter = Activator.CreateInstance(formatterType, session, "Packet %E", null);

            // %E is the template name.
            Assert.Equal("Title: Packet %E", formatterType.GetMethod("ExpandText").Invoke(formatter, new object[] { "Title: %E" }));
        }
    }
}
