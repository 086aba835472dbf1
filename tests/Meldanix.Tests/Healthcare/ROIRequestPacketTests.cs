/*
 * Reads release of information packets and templates back through their non-public data access
 * classes, created and called by reflection, after inserting rows with fixed high key numbers into
 * the created database. The first test links one of a request's two packets to a document and
 * expects the other packet to come back with an empty item list. The second links one of two
 * templates to a text overlay and expects the other template to have none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// Release of information packets and packet templates as their data access reads them from the
    /// created database: a packet with its request's documents, a template with its text overlays.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ROIRequestPacketTests
    {
        private const string DataSource = CreatedDatabase.DataSourceName;

        private static readonly Assembly Core = typeof(ROIRequestPacket).Assembly;

        public ROIRequestPacketTests(CreatedDatabase database)
        {
            // Each test relies on the shared database made by the collection fixture; failing here
            // stops the test before any insert.
            Assert.True(database.Created);
        }

        /// <summary>
        /// The single argument in the object array picks the constructor that takes it: a Session
        /// for the packet data access, a data source name for the template one.
        /// </summary>
        private static object DataAccess(string name, object argument) =>
            Activator.CreateInstance(Core.GetType("Meldanix.Core.MedicalRecords.ROI.Data." + name, true),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { argument }, null);

        private static object Call(object dataAccess, string method, params object[] arguments) =>
            dataAccess.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(dataAccess, arguments);

        [Fact]
        public void APacketWithoutDocumentsHasNoItems()
        {
            using (var context = new DatabaseContext(DataSource))
            {
                // Request 9100 gets packets 9101 and 9102 in sequence 1 and 2. Only packet 9101 is
                // linked to item 9103 by the cross-reference row, so packet 9102 has no items.
                Assert.True(context.Insert(new roirequestpkt { roirequestpktnum = 9101, roirequestnum = 9100, seqnum = 1 }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new roirequestpkt { roirequestpktnum = 9102, roirequestnum = 9100, seqnum = 2 }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new roirequestitems { roirequestnum = 9100, itemnum = 9103, seqnum = 1, dateadded = DateTime.Today }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new roirequestitemxpacket { roirequestpktnum = 9101, itemnum = 9103, seqnum = 1 }, overrideMaxNumKey: true));
            }
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { DataSource, 1L, Guid.NewGuid().ToString(), null }, null);

            var packets = (IEnumerable<ROIRequestPacket>)Call(DataAccess("ROIRequestPacketDataAccess", session), "GetPacketsForRequestID", 9100L);

            // The assertion expects packet 9101, with one item, before packet 9102, with none.
            Assert.Equal(new[] { 1, 0 }, packets.Select(p => p.Items.Count));
            Assert.Equal(9103L, packets.First().Items.Single().ItemID);
        }

        [Fact]
        public void ATemplateWithoutTextOverlaysHasNone()
        {
            using (var context = new DatabaseContext(DataSource))
            {
                Assert.True(context.Insert(new roipackettemplate { roipackettmpltnum = 9201, templatename = "Plain" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new roipackettemplate { roipackettmpltnum = 9202, templatename = "Stamped" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new roitextoverlay { roitextoverlaynum = 9203, overlayname = "Stamp", overlaytext = "COPY", fontname = "Arial" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new roipkttmplxoverlay { roipackettmpltnum = 9202, roitextoverlaynum = 9203 }, overrideMaxNumKey: true));
            }

            // The result is narrowed to IDs from 9201 up, which leaves out templates not inserted
            // here. It is ordered by ID, so Plain (no overlay) comes before Stamped (one overlay).
            var templates = ((IEnumerable<ROIPacketTemplate>)Call(DataAccess("ROIPacketTemplateDataAccess", DataSource), "GetTemplates"))
                .Where(t => t.ID >= 9201).OrderBy(t => t.ID).ToList();

            Assert.Equal(new[] { 0, 1 }, templates.Select(t => t.Overlays.Count()));
        }
    }
}
