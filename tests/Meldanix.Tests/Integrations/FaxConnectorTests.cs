/*
 * Builds a fresh temporary folder per test with one subfolder per user holding fax image files and
 * a group file, then writes a faxrules.xml and creates a RulesEngine over it. The first two tests
 * call ExecuteRules on a RightFaxServer made from the engine's configuration, then check the
 * claimed faxes, the engine's PendingArchive queue and its Status. The third test starts the
 * engine against a LoopbackServer that answers every request with 500. It then checks that no fax
 * got marked and no image was removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Meldanix.Integrations.Fax;
using Meldanix.Integrations.Fax.Interfaces;
using Meldanix.Integrations.Rightfax;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The fax connector's poll as the service joins it: a RightFaxServer made from the service's
    /// configuration, a RulesEngine with the rules of a faxrules.xml file, and the server's
    /// ExecuteRules, over a stand-in fax server folder with users alice (group sales) and bob.
    /// </summary>
    public class FaxConnectorTests : IDisposable
    {
        /// <summary>
        /// Morning and Evening give the faxes different last-write times, so a FaxRecordDateTime
        /// condition can pick one of the same user's two faxes.
        /// </summary>
        private static readonly DateTime Morning = new DateTime(2026, 3, 2, 9, 30, 0);
        private static readonly DateTime Evening = new DateTime(2026, 3, 2, 18, 0, 0);
        /// <summary>
        /// A new folder name for each test instance keeps tests from sharing fax files; it is also
        /// passed as ServerName.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "faxserver-" + Guid.NewGuid().ToString("N"));

        public FaxConnectorTests()
        {
            Fax("alice", "invoice.tif", Morning);
            Fax("alice", "letter.tif", Evening);
            Fax("bob", "order.tif", Morning);
            // The group file in the user's folder ties that user to "sales"; the second test's
            // Permitted ID='sales' rule depends on it.
            File.WriteAllText(Path.Combine(_folder, "alice", "group"), "sales\n");
        }

        public void Dispose()
        {
            // Recursive delete also removes the rules file and any marker files a poll left
            // behind.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void APollClaimsThePermittedUsersMatchingFaxesForTheRulesDocumentTypeAndAMarkedFaxNoMore()
        {
            // The condition value is Morning formatted by Convert.ToString, so of this user's
            // faxes only invoice.tif (Morning) matches and letter.tif (Evening) does not.
            RulesEngine engine = Engine(null,
                "<Rule Name='Morning' DocumentTypeID='101'><Permitted Name='alice' ID='alice' ParentID='sales' />"
                + "<Condition Property='FaxRecordDateTime' Value='" + Convert.ToString(Morning) + "' /></Rule>");
            using (IFaxServer server = new RightFaxServer(engine.Configuration))
            {
                List<IFax> claimed = server.ExecuteRules(engine);

                IFax fax = Assert.Single(claimed);
                Assert.Contains("<UserID>alice</UserID><FileName>invoice.tif</FileName>", fax.XML);
                // The claimed fax is queued for archiving under the rule's DocumentTypeID, parsed
                // to the long 101.
                Assert.True(engine.PendingArchive.TryDequeue(out KeyValuePair<object, List<IFax>> batch));
                Assert.Equal(101L, batch.Key);
                Assert.Same(fax, Assert.Single(batch.Value));
                // Status counts 2 processed faxes, both of the permitted user's files, though only
                // one matched the condition.
                Assert.Equal(2, engine.Status.FaxesProcessed);

                // Once the fax is marked, the next poll claims nothing and queues nothing for
                // archiving.
                fax.Mark();
                Assert.Empty(server.ExecuteRules(engine));
                Assert.Empty(engine.PendingArchive);
            }
        }

        [Fact]
        public void ARulesFileNamingNoUsersClaimsNothingAndAGroupEntryPermitsItsMembers()
        {
            // A rule with no Permitted entries claims no faxes, even though every user has files.
            RulesEngine engine = Engine(null, "<Rule Name='Nobody' DocumentTypeID='101' />");
            using (IFaxServer server = new RightFaxServer(engine.Configuration))
            {
                Assert.Empty(server.ExecuteRules(engine));
                Assert.Empty(engine.PendingArchive);

                // Calling LoadRules again on the same engine with the rewritten file replaces the
                // rules used by the next poll.
                File.WriteAllText(Path.Combine(_folder, "faxrules.xml"), "<FaxRules><Rule Name='Sales' DocumentTypeID='7'><Permitted ID='sales' /></Rule></FaxRules>");
                engine.LoadRules(Path.Combine(_folder, "faxrules.xml"));
                // The sales group's member gets both faxes, in this order, and the other user's
                // order.tif is not claimed.
                Assert.Equal(new[] { "invoice.tif", "letter.tif" }, server.ExecuteRules(engine).Select(FileName));
            }
        }

        [Fact]
        public void AFaxWhoseArchiveFailsStaysUnmarkedAndItsImageInPlace()
        {
            // Every request gets status 500 with an empty body, so each archive attempt fails.
            using (var appServer = new LoopbackServer(r => Tuple.Create(500, "")))
            {
                RulesEngine engine = Engine(appServer.Url + "Service.asmx", "<Rule Name='All' DocumentTypeID='101'><Permitted ID='' /></Rule>");
                var polled = new ManualResetEventSlim();
                // The sender of ActivityChanged is the activity text; a message ending in
                // "archived." marks the end of an archive pass.
                engine.ActivityChanged += (sender, e) => { if (((string)sender).EndsWith("archived.")) polled.Set(); };

                engine.Start();
                // The wait is capped at 60 seconds so a poll that never runs fails the test
                // instead of hanging it.
                Assert.True(polled.Wait(TimeSpan.FromSeconds(60)));
                engine.Stop();

                Assert.NotEmpty(appServer.Received);
                Assert.Equal(0, engine.Status.SinceLastPollFaxesArchived);
                // No .flag1 file and all three .tif files remaining show that the failed archive
                // left each fax unmarked and in place.
                Assert.Empty(Directory.GetFiles(_folder, "*.flag1", SearchOption.AllDirectories));
                Assert.Equal(3, Directory.GetFiles(_folder, "*.tif", SearchOption.AllDirectories).Length);
            }
        }

        /// <summary>
        /// A null url leaves OnBaseURL unset, for tests that never archive; the rules are wrapped
        /// in a FaxRules root.
        /// </summary>
        private RulesEngine Engine(string url, string rules)
        {
            string path = Path.Combine(_folder, "faxrules.xml");
            File.WriteAllText(path, "<FaxRules>" + rules + "</FaxRules>");
            var configuration = new FaxConnectorServiceConfiguration
            {
                ServerName = _folder, RightFaxUserName = "admin", RightFaxPassword = "secret",
                OnBaseURL = url, OnBaseUserName = "MANAGER", OnBasePassword = "password", OnBaseDataSource = "OnBase"
            };
            // The engine holds its own RightFaxServer; the tests make a second one from
            // engine.Configuration to call ExecuteRules directly.
            var engine = new RulesEngine(new RightFaxServer(configuration), new OnBaseServer(configuration), configuration);
            engine.LoadRules(path);
            return engine;
        }

        private void Fax(string user, string name, DateTime date)
        {
            Directory.CreateDirectory(Path.Combine(_folder, user));
            string file = Path.Combine(_folder, user, name);
            File.WriteAllBytes(file, new byte[] { 0x49, 0x49, 0x2A, 0x00 });
            // The last-write time is what the Morning rule's FaxRecordDateTime condition is
            // compared against.
            File.SetLastWriteTime(file, date);
        }

        private static string FileName(IFax fax)
        {
            // Reads the FileName element out of the fax's XML, so the test can compare the claimed
            // faxes by file name.
            return System.Xml.Linq.XElement.Parse(fax.XML).Element("FileName").Value;
        }
    }
}
