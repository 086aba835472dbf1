/*
 * Reads and changes the packets of an ROI request and the link rows that place request items into
 * each packet. Read methods run one of the static queries below, group the flat joined rows by
 * packet number, and build packet objects in packet-sequence order, each holding its items in
 * link-sequence order. Write methods either bind request, packet or item numbers into a prebuilt
 * update or delete, or build a where clause on the spot. Each query call gets its own data
 * operation from NewDataOperation, and every parameters array must list its values in the order
 * the query's Value placeholders appear.
 */
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    /// <summary>
    /// The session comes from the base class; the read methods pass this.Session on to every packet
    /// and request item object they build.
    /// </summary>
    internal class ROIRequestPacketDataAccess : DataAccessBaseSessionAware
    {
        internal ROIRequestPacketDataAccess(Session session) : base(session)
        {
        }

        /// <summary>
        /// Loads every packet of the request with its items from one query, building each
        /// RequestItem from the joined roirequestitems columns rather than from an already loaded
        /// request.
        /// </summary>
        public ROIRequestPacketList GetPacketsForRequestID(long requestID)
        {
            var packetList = new ROIRequestPacketList();
            var parameters = new object[]
            {
                requestID,
            };

            // GroupBy keeps groups in the order their keys first appear and keeps rows in their
            // original order, so the query's sorting by packet sequence and then link sequence
            // carries through to the result. Because of the left joins, a packet with no items
            // still returns one row and so still forms a group.
            var packetGroups = _getPacketsWithItemsByRequestID.ExecuteList(this.NewDataOperation(), parameters)
                .GroupBy(g => g.GetDataObject<roirequestpkt>().roirequestpktnum);

            foreach (var packet in packetGroups)
            {
                var packetItemList = new ROIRequestPacketItemList();
                foreach (var packetItem in packet)
                {
                    var packetItemDataObject = packetItem.GetDataObject<roirequestitemxpacket>();
                    // The empty row of a packet without items carries no link to this packet.
                    if (packetItemDataObject.roirequestpktnum != packet.Key)
                    {
                        continue;
                    }

                    var requestItemDataObject = packetItem.GetDataObject<roirequestitems>();

                    var requestItem = new RequestItem(this.Session, requestItemDataObject);
                    var roiRequestPacketItem = new ROIRequestPacketItem(packetItemDataObject, requestItem);
                    packetItemList.Add(roiRequestPacketItem);
                }

                // Every group has at least one row, and the packet columns are the same on each
                // row of a group, so the first row supplies the packet.
                var packetDataObject = packet.First().GetDataObject<roirequestpkt>();
                var roiRequestPacket = new ROIRequestPacket(this.Session, packetDataObject, packetItemList);
                packetList.Add(roiRequestPacket);
            }

            return packetList;
        }

        /// <summary>
        /// Works like GetPacketsForRequestID, but takes the item objects from request.Documents
        /// instead of loading them, so the query needs no join to roirequestitems.
        /// </summary>
        public ROIRequestPacketList GetPacketsForRequest(ROIRequest request)
        {
            var packetList = new ROIRequestPacketList();
            var parameters = new object[]
            {
                request.ID,
            };

            var packetGroups = _getPacketsByRequestID.ExecuteList(this.NewDataOperation(), parameters);

            // Keyed by item ID for the lookup below; ToDictionary throws if two documents share an
            // ItemID.
            var documentIds = request.Documents.ToDictionary(i => i.ItemID);
            var packetsByGroup = packetGroups.GroupBy(g => g.GetDataObject<roirequestpkt>().roirequestpktnum);

            foreach (var packet in packetsByGroup)
            {
                var packetItemList = new ROIRequestPacketItemList();
                foreach (var packetItem in packet)
                {
                    var packetItemDataObject = packetItem.GetDataObject<roirequestitemxpacket>();
                    // Link rows whose item number is not among the request's documents are
                    // skipped. The packet is still added below, with an empty item list if none of
                    // its rows matched.
                    if (documentIds.ContainsKey(packetItemDataObject.itemnum))
                    {
                        var requestItem = documentIds[packetItemDataObject.itemnum];
                        var roiRequestPacketItem = new ROIRequestPacketItem(packetItemDataObject, requestItem);
                        packetItemList.Add(roiRequestPacketItem);
                    }
                }

                var packetDataObject = packet.First().GetDataObject<roirequestpkt>();
                var roiRequestPacket = new ROIRequestPacket(this.Session, packetDataObject, packetItemList);
                packetList.Add(roiRequestPacket);
            }

            return packetList;
        }

        /// <summary>
        /// Sets every packet of the request that is in Error status back to Pending; packets in any
        /// other status are left as they are.
        /// </summary>
        public void ClearErrors(long requestID)
        {
            var parameters = new object[]
            {
                requestID,
            };

            _clearErrorsByRequestID.Execute(this.NewDataOperation(), parameters);
        }

        /// <summary>
        /// Returns the request's packets with empty item lists, plus the request's bill status and
        /// the batch status, both taken from the first row returned. If there are no rows, the list
        /// is empty and the out values keep the defaults Initiated and Pending.
        /// </summary>
        public ROIRequestPacketList GetPacketProgressForRequest(long requestID,
            out ROIRequestStatus requestStatus, out ROIPacketStatus packetStatus)
        {
            var packetList = new ROIRequestPacketList();
            requestStatus = ROIRequestStatus.Initiated;
            packetStatus = ROIPacketStatus.Pending;
            // True until the first row has supplied both statuses; later rows only add packets.
            bool requestAndPacketStatusSet = true;

            var parameters = new object[]
            {
                requestID,
            };

            foreach (var packet in _getPacketProgressByRequestID.ExecuteList(this.NewDataOperation(), parameters))
            {
                packetList.Add(new ROIRequestPacket(this.Session, packet.GetDataObject<roirequestpkt>(),
                    Enumerable.Empty<ROIRequestPacketItem>()));

                if (requestAndPacketStatusSet)
                {
                    // Both values come through left joins and are cast straight from the stored
                    // numbers to the enums.
                    requestStatus = (ROIRequestStatus)packet.GetDataObject<roirequest>().requestbillstatus;
                    packetStatus = (ROIPacketStatus)packet.GetDataObject<roipacketbatch>().status;
                    requestAndPacketStatusSet = false;
                }
            }

            return packetList;
        }

        /// <summary>
        /// Removes all link rows of one packet, leaving the packet row and the request items
        /// themselves in place.
        /// </summary>
        public void DeletePacketItems(long packetID)
        {
            var whereClause = new WhereClause();
            whereClause.Add(roirequestitemxpacket.Columns.ROIREQUESTPKTNUM, packetID);
            this.NewDataOperation().Delete<roirequestitemxpacket>(whereClause);
        }

        /// <summary>
        /// For each list produced by Slice().AsInClauseList(), deletes the packet rows first and
        /// then their link rows, each delete in its own data operation.
        /// </summary>
        public void DeletePackets(IEnumerable<long> packetIDs)
        {
            foreach (var packetIDList in packetIDs.Slice().AsInClauseList())
            {
                var parameters = new object[]
                {
                    packetIDList,
                };

                _deletePacketsByIDs.Execute(this.NewDataOperation(), parameters);
                _deletePacketsItemsByPacketIDs.Execute(this.NewDataOperation(), parameters);
            }
        }

        public void UpdateSequenceForPacketItem(
            long packetID, long itemID, long newSequence)
        {
            // The order matches the query: the SET value first, then the packet number and item
            // number of the WHERE.
            var parameters = new object[]
            {
                newSequence,
                packetID,
                itemID,
            };

            _updatePacketItemSequence.Execute(this.NewDataOperation(), parameters);
        }

        /// <summary>
        /// Removes the given items from one packet; the packet number binds to the equality test
        /// and each ID list binds to the IN test.
        /// </summary>
        public void DeletePacketItemsForDocIDs(long packetID,
            IEnumerable<long> itemIDs)
        {
            foreach (var itemIDList in itemIDs.Slice().AsInClauseList())
            {
                var parameters = new object[]
                {
                    packetID,
                    itemIDList,
                };

                _deletePacketItemsForDocIDs.Execute(this.NewDataOperation(), parameters);
            }
        }

        public bool RevertPacketsToInitiated(long requestID)
        {
            var parameters = new object[]
            {
                requestID,
            };

            // True when at least one packet row of the request was updated, and false when the
            // request has no packets.
            return _revertPacketsToInitiated.Execute(this.NewDataOperation(), parameters) > 0;
        }

        /// <summary>
        /// Left joins keep packets that have no items. The second join also matches on the request
        /// number, so an item is joined only through its own request.
        /// </summary>
        private static IQuery _getPacketsWithItemsByRequestID = Select
            .Columns(roirequestpkt.Columns.All, roirequestitemxpacket.Columns.All, roirequestitems.Columns.All)
            .From<roirequestpkt>()
            .LeftOuterJoin<roirequestitemxpacket>()
            .On.Column(roirequestpkt.Columns.ROIREQUESTPKTNUM).Equals.Column(roirequestitemxpacket.Columns.ROIREQUESTPKTNUM)
            .LeftOuterJoin<roirequestitems>()
            .On.Column(roirequestitems.Columns.ITEMNUM).Equals.Column(roirequestitemxpacket.Columns.ITEMNUM)
                .And.Column(roirequestitems.Columns.ROIREQUESTNUM).Equals.Column(roirequestpkt.Columns.ROIREQUESTNUM)
            .Where.Column(roirequestpkt.Columns.ROIREQUESTNUM).Equals.Value
            .OrderAscendingBy.Column(roirequestpkt.Columns.SEQNUM)
            .OrderAscendingBy.Column(roirequestitemxpacket.Columns.SEQNUM)
            .EndQuery;

        private static IQuery _getPacketsByRequestID = Select
            .Columns(roirequestpkt.Columns.All, roirequestitemxpacket.Columns.All)
            .From<roirequestpkt>()
            .LeftOuterJoin<roirequestitemxpacket>()
            .On.Column(roirequestpkt.Columns.ROIREQUESTPKTNUM).Equals.Column(roirequestitemxpacket.Columns.ROIREQUESTPKTNUM)
            .Where.Column(roirequestpkt.Columns.ROIREQUESTNUM).Equals.Value
            .OrderAscendingBy.Column(roirequestpkt.Columns.SEQNUM)
            .OrderAscendingBy.Column(roirequestitemxpacket.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Only the request number is a bound value; both statuses are constants written into the
        /// query.
        /// </summary>
        private static IModifierQuery<roirequestpkt> _clearErrorsByRequestID = Meldanix.Data.Update<roirequestpkt>
            .Set.Column(roirequestpkt.Columns.STATUS).Equals.ConstantValue((long)ROIPacketStatus.Pending)
            .Where.Column(roirequestpkt.Columns.STATUS).Equals.ConstantValue((long)ROIPacketStatus.Error)
                .And.Column(roirequestpkt.Columns.ROIREQUESTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Joins each packet to its request and to the packet batch, both matched on the request
        /// number.
        /// </summary>
        private static IQuery _getPacketProgressByRequestID = Select
            .Columns(roirequest.Columns.REQUESTBILLSTATUS, roirequestpkt.Columns.All, roipacketbatch.Columns.STATUS)
            .From<roirequestpkt>()
            .LeftOuterJoin<roirequest>()
            .On.Column(roirequest.Columns.ROIREQUESTNUM).Equals.Column(roirequestpkt.Columns.ROIREQUESTNUM)
            .LeftOuterJoin<roipacketbatch>()
            .On.Column(roipacketbatch.Columns.ROIREQUESTNUM).Equals.Column(roirequestpkt.Columns.ROIREQUESTNUM)
            .Where.Column(roirequestpkt.Columns.ROIREQUESTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Three placeholders are bound in order: the new sequence, then the packet number, then
        /// the item number.
        /// </summary>
        private static IModifierQuery<roirequestitemxpacket> _updatePacketItemSequence = Meldanix.Data.Update<roirequestitemxpacket>
            .Set.Column(roirequestitemxpacket.Columns.SEQNUM).Equals.Value
            .Where.Column(roirequestitemxpacket.Columns.ROIREQUESTPKTNUM).Equals.Value
                .And.Column(roirequestitemxpacket.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<roirequestitemxpacket> _deletePacketItemsForDocIDs =
            Meldanix.Data.Delete<roirequestitemxpacket>.Where
                .Column(roirequestitemxpacket.Columns.ROIREQUESTPKTNUM).Equals.Value
                .And.Column(roirequestitemxpacket.Columns.ITEMNUM).In.Values
            .EndQuery;

        private static IModifierQuery<roirequestpkt> _deletePacketsByIDs = Meldanix.Data.Delete<roirequestpkt>.Where
            .Column(roirequestpkt.Columns.ROIREQUESTPKTNUM).In.Values
            .EndQuery;

        private static IModifierQuery<roirequestitemxpacket> _deletePacketsItemsByPacketIDs =
            Meldanix.Data.Delete<roirequestitemxpacket>.Where
            .Column(roirequestitemxpacket.Columns.ROIREQUESTPKTNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Sets the item number, percent complete and status to zero on every packet of the
        /// request.
        /// </summary>
        private static IModifierQuery<roirequestpkt> _revertPacketsToInitiated =
            Meldanix.Data.Update<roirequestpkt>
                .Set.Column(roirequestpkt.Columns.ITEMNUM).Equals.ConstantValue(0)
                    .Column(roirequestpkt.Columns.PERCENTCOMPLETE).Equals.ConstantValue(0)
                    .Column(roirequestpkt.Columns.STATUS).Equals.ConstantValue(0)
                .Where.Column(roirequestpkt.Columns.ROIREQUESTNUM).Equals.Value
            .EndQuery;
    }
}
