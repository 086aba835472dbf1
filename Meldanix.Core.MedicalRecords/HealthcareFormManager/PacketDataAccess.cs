/*
 * Loads the packets a user may use, each with the categories it belongs to. One query walks from
 * the user's group memberships to the packets granted to those groups and on to each packet's
 * categories, yielding one row per group, packet and category combination.
 * GetAuthorizedCategoriesAndPackets folds those rows into one Packet per packet number, each
 * carrying a CategoryList built from its rows.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    public class PacketDataAccess : DataAccessBase
    {
        public PacketDataAccess(string dataSourceName) : base(dataSourceName) { }

        /// <summary>
        /// Rows arrive sorted by packet name, and packets are kept in the order they first appear,
        /// so the returned list is in name order.
        /// </summary>
        internal PacketList GetAuthorizedCategoriesAndPackets(long userID)
        {
            Dictionary<long, CategoryList> categoryByPacketID = new Dictionary<long, CategoryList>();
            List<Schema.prfpacket> packetDataObjects = new List<Schema.prfpacket>();

            foreach (var tuple in _getAuthorizedCategoriesAndPackets.ExecuteList(NewDataOperation(), userID))
            {
                Schema.prfpacket packetDataObject = tuple.GetDataObject<Schema.prfpacket>();
                Schema.prfpacketcategory prfpacketcategoryDataObject = tuple.GetDataObject<Schema.prfpacketcategory>();

                CategoryList categories;
                if (!categoryByPacketID.TryGetValue(packetDataObject.prfpacketnum, out categories))
                {
                    categories = new CategoryList();
                    categoryByPacketID.Add(packetDataObject.prfpacketnum, categories);
                    // Only the first row for a packet number supplies the packet data used to
                    // build the Packet.
                    packetDataObjects.Add(packetDataObject);
                }

                // Every row adds a Category, including a repeat when the user reaches the same
                // packet through more than one group.
                categories.Add(new Category(prfpacketcategoryDataObject));
            }
            
            PacketList packets = new PacketList();
            // Each Packet gets the CategoryList collected under its packet number.
            packets.AddRange(packetDataObjects.Convert(packetDataObject => new Packet(packetDataObject, categoryByPacketID[packetDataObject.prfpacketnum])));
            return packets;
        }

        #region Queries
        /// <summary>
        /// The userID argument fills the Value placeholder on USERNUM. Inner joins leave out
        /// packets with no grant to any of the user's groups and packets with no category.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getAuthorizedCategoriesAndPackets =
            Meldanix.Data.StaticQuery.Select
                .Columns(
                    Schema.userxusergroup.Columns.All,
                    Schema.prfpacketxug.Columns.All,
                    Schema.prfpacket.Columns.All,
                    Schema.prfpacketxcategory.Columns.All,
                    Schema.prfpacketcategory.Columns.All
                )
                .From<Schema.userxusergroup>()
                    .InnerJoin<Schema.prfpacketxug>().On
                    .Column(Schema.userxusergroup.Columns.USERGROUPNUM).Equals.Column(Schema.prfpacketxug.Columns.USERGROUPNUM)
                    .InnerJoin<Schema.prfpacket>().On
                    .Column(Schema.prfpacketxug.Columns.PRFPACKETNUM).Equals.Column(Schema.prfpacket.Columns.PRFPACKETNUM)
                    .InnerJoin<Schema.prfpacketxcategory>().On
                    .Column(Schema.prfpacket.Columns.PRFPACKETNUM).Equals.Column(Schema.prfpacketxcategory.Columns.PRFPACKETNUM)
                    .InnerJoin<Schema.prfpacketcategory>().On
                    .Column(Schema.prfpacketxcategory.Columns.PFRPACKETCATNUM).Equals.Column(Schema.prfpacketcategory.Columns.PRFPACKETCATNUM)
                .Where
                    .Column(Schema.userxusergroup.Columns.USERNUM).Equals.Value
                .OrderAscendingBy
                    .Column(Schema.prfpacket.Columns.PRFPACKETNAME)
            .EndQuery;
        #endregion
    }
}
