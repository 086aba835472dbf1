using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.ROI
{
  using Common.Core.MedicalRecords.ROI.Interfaces;
  using Common.MedicalRecords.ROI;
  using Meldanix;
  using Meldanix.Common;
  using Meldanix.Common.Core.MedicalRecords.ROI;
  using Meldanix.Common.Core;
  using Meldanix.Common.Core.Keywords;
  using Meldanix.Core.MedicalRecords.ROI.Data;
  using Meldanix.Data.Legacy;
  using Meldanix.Logging;
  using FenteLor;
  using static Meldanix.Core.PageData;
  using System.IO;
  using Meldanix.PDF;
  using Guard = Meldanix.Common.Guard;

  /// <summary>
  /// This class represents ROI Request packet object.
  /// </summary>
  public class ROIRequestPacket : CoreDataObjectContainerSessionBased<roirequestpkt>, IDataIndexedById, IROIPacket
  {
    /// <summary>
    /// Gets or sets packet id
    /// </summary>
    public long ID
    {
      get
      {
        return base.dataObject.roirequestpktnum;
      }
      set
      {
        base.dataObject.roirequestpktnum = value;
      }
    }

    /// <summary>
    /// Gets or sets Item (Document) id
    /// </summary>
    public long ItemID
    {
      get
      {
        return  base.dataObject.itemnum;
      }
      set
      {
        base.dataObject.itemnum = value;
      }
    }

    /// <summary>
    /// Gets or sets request id
    /// </summary>
    public long RequestID
    {
      get
      {
        return base.dataObject.roirequestnum;
      }
      set
      {
        base.dataObject.roirequestnum = value;
      }
    }

    /// <summary>
    /// Gets or sets sequence id
    /// </summary>
    public long Sequence
    {
      get
      {
        return base.dataObject.seqnum;
      }
      set
      {
        base.dataObject.seqnum = value;
      }
    }

    /// <summary>
    /// Gets or sets percent completed
    /// </summary>
    public long PercentComplete
    {
      get
      {
        return base.dataObject.percentcomplete;
      }
      set
      {
        base.dataObject.percentcomplete = value;
      }
    }

    /// <summary>
    /// Gets or sets packet status
    /// </summary>
    public ROIRequestPacketStatus Status
    {
      get
      {
        return (ROIRequestPacketStatus)base.dataObject.status;
      }
      set
      {
        base.dataObject.status = (long)value;
      }
    }

    /// <summary>
    /// Gets or sets flags
    /// </summary>
    public long Flags
    {
      get
      {
        return base.dataObject.flags;
      }
      set
      {
        base.dataObject.flags = value;
      }
    }

    /// <summary>
    /// Gets or sets items
    /// </summary>
    public ROIRequestPacketItemList Items { get; set; }

    /// <summary>
    /// Gets the total page count of all the documents in this packet
    /// </summary>
    public long TotalPages
    {
      get
      {
        // An empty item list sums to zero pages.
        return Items.Select(i => i.PageCount).Sum();
      }
    }

    /// <summary>
    /// Gets the master patient index id (applies to all the items in this packet)
    /// </summary>
    internal long MPIID
    {
      get
      {
        // Every packet holds items of a single patient and chart, so the first item stands for
        // all; -1 means no items or no loaded request item.
        if (Items.Count == 0)
        {
          return -1;
        }

        return Items[0]?.RequestItem?.MasterPatientIndexID ?? -1;
      }
    }

    /// <summary>
    /// Gets the chart id (applies to all the items in this packet)
    /// </summary>
    internal long ChartID
    {
      get
      {
        if (Items.Count == 0)
        {
          return -1;
        }

        // Same rule as MPIID: the first item decides, and -1 means unknown.
        return Items[0]?.RequestItem?.ChartID ?? -1;
      }
    }

    /// <summary>
    /// Gets the title to show in the ROI client UI
    /// </summary>
    public string Title
    {
      get
      {
        if (Items.Count == 0)
        {
          return string.Empty;
        }

        // Account number of the first item; empty when there are no items or no request item is
        // loaded.
        return Items[0]?.RequestItem?.AccountNumber ?? string.Empty;
      }
    }

    /// <summary>
    /// Gets the group text to show in the ROI client UI
    /// </summary>
    public string GroupText
    {
      get
      {
        if (Items.Count == 0)
        {
          return string.Empty;
        }

        // Settings are read per data source on each call, so the label follows the current patient
        // ID method.
        var settings = ROISystemSettings.GetROISystemSettings(Session.DataSourceName);
        switch (settings.PatientIDMethod)
        {
          case PatientIDMethod.MasterPatientIndex:
            // Unlike Title, this dereferences RequestItem without a null check, so items built
            // without a request item throw here.
            return Items[0].RequestItem.MasterPatientTitle;
          case PatientIDMethod.MedicalRecordNumber:
            return Items[0].RequestItem.MedicalRecordTitle;
          case PatientIDMethod.None:
          default:
            return string.Empty;
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ROIRequestPacket" /> class.
    /// </summary>
    public ROIRequestPacket()
      : this(null, new roirequestpkt(), new ROIRequestPacketItem[] { })
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ROIRequestPacket" /> class.
    /// </summary>
    /// <param name="session">The session</param>
    public ROIRequestPacket(Session session)
      : this(session, new roirequestpkt(), new ROIRequestPacketItem[] { })
    {
    }

    /// <summary>
    /// Initializes a new instance of the ROIRequestPacket class.
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="initializedDataObject">The db object</param>
    /// <param name="items">The packet items</param>
    public ROIRequestPacket(Session session, roirequestpkt initializedDataObject, IEnumerable<ROIRequestPacketItem> items)
      : base(initializedDataObject)
    {
      // Items is always replaced with a fresh list, so the caller's sequence is copied rather than
      // shared.
      this.Session = session;
      this.Items = new ROIRequestPacketItemList();
      this.Items.AddRange(items);
    }

    /// <summary>
    /// Gets all packets for a request
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="request">The request</param>
    /// <returns>packet list</returns>
    public static ROIRequestPacketList GetPacketsForRequest(Session session, ROIRequest request)
    {
      var da = new ROIRequestPacketDataAccess(session);
      var list = da.GetPacketsForRequest(request);

      // This should really only be called at the background batching stage,
      // but it can be called elsewhere (such as soon after request initiation).
      // So this creates any needed packets, if no document/item-based ones were found.
      CreateLegacyPacketIfNeeded(session, request.ID, list);

      return list;
    }

    /// <summary>
    /// Gets all packets for a request
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="requestID">The request id</param>
    /// <returns>packet list</returns>
    public static ROIRequestPacketList GetPacketsForRequest(Session session, long requestID)
    {
      var da = new ROIRequestPacketDataAccess(session);
      var list = da.GetPacketsForRequestID(requestID);

      // This should really only be called at the background batching stage,
      // but it can be called elsewhere (such as soon after request initiation).
      // So this creates any needed packets, if no document/item-based ones were found.
      CreateLegacyPacketIfNeeded(session, requestID, list);

      return list;
    }

    /// <summary>
    /// If The packet list is empty and request has some files as associated, create a default packet for the request
    /// </summary>
    /// <param name="session"> session object</param>
    /// <param name="requestID">Id of the request</param>
    /// <param name="list"> List of all the packets for a request</param>
    private static void CreateLegacyPacketIfNeeded(Session session, long requestID, ROIRequestPacketList list)
    {
      // A legacy packet is only made when no packets exist yet but the request has items;
      // otherwise the list is returned unchanged.
      bool needLegacyPacket = (list.Count == 0) && (RequestItem.GetRequestItemCount(session, requestID) > 0);
      if (needLegacyPacket)
      {
        var pkt = CreateDefaultPacketForRequest(session, requestID);
        if (pkt != null)
        {
          list.Add(pkt);
          // Saving at once gives the new packet a database ID, so later calls find it and do not
          // create another.
          list.Save(session, requestID);
        }
      }
    }

    /// <summary>
    /// Clears any error packets for a given request ID
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="requestID">The request id</param>
    public static void ClearErrors(Session session, long requestID)
    {
      var da = new ROIRequestPacketDataAccess(session);
      da.ClearErrors(requestID);
    }

    /// <summary>
    /// Gets the packet progress for a given request
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="requestID">The request id</param>
    /// <param name="requestStatus">The request status (out)</param>
    /// <param name="batchStatus">The packet batch status (out)</param>
    /// <returns>list of packets</returns>
    /// <exception cref="MedicalRecordsException">Thrown when the request id is invalid</exception>
    internal static ROIRequestPacketList GetPacketProgressForRequest(Session session, long requestID, out ROIRequestStatus requestStatus, out ROIPacketStatus batchStatus)
    {
      Guard.VerifyArgumentGreaterThanZero(requestID, nameof(requestID));

      var da = new ROIRequestPacketDataAccess(session);
      // The request and batch status outputs are set by the data access call even when the method
      // then throws.
      var list = da.GetPacketProgressForRequest(requestID, out requestStatus, out batchStatus);

      // An empty result is treated as an unknown request rather than a request with no packets.
      if (list.Count == 0)
      {
        throw new MedicalRecordsException("Invalid Request ID " + requestID);
      }

      return list;
    }

    /// <summary>
    /// Creates a default packet for a request (used for backwards compatability)
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="requestID">The request id</param>
    /// <returns>The default packet, or null if none is needed</returns>
    private static ROIRequestPacket CreateDefaultPacketForRequest(Session session, long requestID)
    {
      var items = new ROIRequestPacketItemList();
      var reqDa = new RequestDataAccess(session);
      var request = reqDa.GetRequest(requestID);

      foreach (var reqItem in RequestItem.GetRequestItemsForRequest(session, requestID))
      {
        items.Add(new ROIRequestPacketItem(reqItem));
      }

      // don't create a packet if there are no documents, unless the request has already been submitted. in which case, we have to mark the batch complete.
      if ((items.Count == 0) && (request.PacketID == 0))
      {
        return null;
      }

      var pkt = new ROIRequestPacket
                    {
                      RequestID = requestID,
                      Items = items,
                      Session = session
                    };

      if (request.PacketID > 0)
      {
        pkt.ItemID = request.PacketID;
        // Example: a request with PacketID 512 yields a packet with ItemID 512, status Uploaded
        // and 100 percent.
        pkt.Status = ROIRequestPacketStatus.Uploaded; // always complete because the packet was already uploaded
        pkt.PercentComplete = 100;
      }

      return pkt;
    }

    /// <summary>
    /// Returns a string representation of this packet
    /// </summary>
    /// <returns>The packet description</returns>
    public override string ToString()
    {
      return string.Format("[{0}] ROIRequestPacket - Request ID: {1}, Sequence: {2}, Item Count: {3}", ID, RequestID, Sequence, Items?.Count);
    }

    /// <summary>
    /// Stores the PDF and updates the packet batch.
    /// </summary>
    /// <param name="origBatchId">The original packet batch id</param>
    /// <param name="pdfPath">The local PDF path</param>
    /// <returns>True if the batch was completed with this packet, otherwise false.</returns>
    internal bool MarkPacketComplete(long origBatchId, string pdfPath, long docTypeId, KeywordList keywords)
    {
      Guard.VerifyArgumentNotNull(pdfPath, nameof(pdfPath));

      bool batchComplete = false;

      var packetDAL = new ROIRequestPacketDataAccess(Session);

      // The file is opened read-only and both streams are disposed before the batch check, so the
      // PDF is stored even if the packet is later purged.
      using (var fs = new FileStream(pdfPath, FileMode.Open, FileAccess.Read))
      using (var pd = new PageData(fs, ExtensionString.pdf))
      {
        pd.GeneralProperties.BackingFile = pdfPath;

        var sp = new StorageProvider(Session);

        var props = new DocumentStorageProperties();
        props.SystemProperties.FileType = FileType.FromID(Session.DataSourceName, FileTypes.PDF); // PDF file type
        props.SystemProperties.Extension = ExtensionString.pdf;
        props.DocumentProperties.DocumentType = Meldanix.Core.DocumentType.FromID(Session, docTypeId);
        // Keywords are only set when present; an empty list leaves the storage defaults in place.
        if (keywords.Count > 0)
        {
          props.KeywordProperties.Keywords = keywords;
          props.KeywordProperties.ExpandKeywordSets = false;
        }

        var doc = sp.StoreNewDocument(pd, props);
        ItemID = doc.ID;

        TraceLogWriter.Write($"PDF packet / document '{doc.ID}' for request '{RequestID}' successfully uploaded into OnBase. ");
      }

      // The document is stored first and only kept if the original batch is still in progress;
      // otherwise it is purged right away so no orphaned PDF remains.
      if (ROIPacketBatch.BatchIsInProgress(Session, origBatchId))
      {
        Status = ROIRequestPacketStatus.Uploaded;
        // Status and the new ItemID are written together, after which the completion is audited
        // with both IDs.
        packetDAL.Update(this);

        ROIRequestAudit audit = new ROIRequestAudit(Session, RequestID)
        {
          ActionType = ROILogActions.PacketCompleted,
          ExtraInfo1 = ID,
          ExtraInfo2 = ItemID
        };
        audit.Save();

        batchComplete = true;
      }
      else
      {
        // Purge the document if request is not in ROIRequestStatus.PendingTransferPacket
        // and this packet's batch (or any other batch for this request) is not in Meldanix.Common.MedicalRecords.ROI.ROIPacketStatus.InProgress
        Document doc = Document.FromID(Session, ItemID);

        var sp = new StorageProvider(Session);
        // Both purge privileges are overridden for the duration of the purge, so the current
        // user's own rights do not block the cleanup.
        using (Session.Security.OverrideClientPrivilegeChecks(Meldanix.ClientPrivilege.DocumentPurgeAccess))
        using (Session.Security.OverrideClientPrivilegeChecks(Meldanix.ClientPrivilege.WorkflowPurgeDocumentCommand))
        {
          sp.PurgeDocument(doc, PurgeFlags.CompleteFromAllQueues |
                                PurgeFlags.FromAllAutoDocumentTypes |
                                PurgeFlags.FromSecurityTrustees |
                                PurgeFlags.FromStorageDevice);
        }

        TraceLogWriter.Write($"Request '{RequestID}' status is not in 'Pending packet' and packet batch '{ID}' status is not in 'In Progress'. Purged the PDF packet / document '{doc.ID}'");
      }

      return batchComplete;
    }

    /// <summary>
    /// Pushes any packets that have been uploaded back into an initiated state
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="requestID">The request id</param>
    /// <returns>true if any packets were updated</returns>
    internal static bool RevertToInitiated(Session session, long requestID)
    {
      var da = new ROIRequestPacketDataAccess(session);
      return da.RevertPacketsToInitiated(requestID);
    }

    /// <summary>
    /// Updates packet status
    /// </summary>
    /// <param name="status">The status to update to</param>
    /// <returns>True if the status update succeeded, otherwise false.</returns>
    internal bool UpdateStatus(Session session, ROIRequestPacketStatus status)
    {
      return UpdateProgress(session, status, PercentComplete);
    }

    /// <summary>
    /// Updates the packet percent complete
    /// </summary>
    /// <param name="pct">The percent complete</param>
    /// <returns>True if the count update succeeded, otherwise false.</returns>
    internal bool UpdateProgress(Session session, int pct)
    {
      // Keeps the current status and changes only the percentage.
      return UpdateProgress(session, Status, (long)pct);
    }

    /// <summary>
    /// Updates the packet status and percent complete
    /// </summary>
    /// <param name="status">The status to update to</param>
    /// <param name="percent">The pct complete</param>
    /// <returns>True if the status update succeeded, otherwise false.</returns>
    internal bool UpdateProgress(Session session, ROIRequestPacketStatus status, long percent)
    {
      this.Status = status;
      this.PercentComplete = percent;
      // Success means the update touched at least one row.
      return new ROIRequestPacketDataAccess(session).Update(this) > 0;
    }

    /// <summary>
    /// Resequences the items in the packet (for writing to new packets)
    /// </summary>
    internal void Resequence()
    {
      // there was not always an index on seqnum, so this makes sure they're ordered properly
      long newSeq = 0;
      // Example: request item sequences 5, 2, 9 become packet item sequences 1, 0, 2, always
      // starting at zero with no gaps.
      foreach (var i in Items.OrderBy(i => i.RequestItem.Sequence))
      {
        i.Sequence = newSeq++;
      }
    }

    /// <summary>
    /// Indicates whether a packet is a non-patient non-chart packet.
    /// </summary>
    /// <returns>True if packet is a non-patient non-chart packet; otherwise, false.</returns>
    public bool IsNonPatientNonChartPacket()
    {
      // Zero for both IDs marks the non-patient non-chart group; an empty packet gives -1 for both
      // and is not counted as one.
      return MPIID == 0 && ChartID == 0;
    }

    /// <summary>
    /// Indicates whether a packet is a chart level packet.
    /// </summary>
    /// <returns>True if packet is a chart level packet; otherwise, false.</returns>
    public bool IsChartLevelPacket()
    {
      // A packet counts as chart level whenever the chart ID is positive, whatever its MPI ID.
      return ChartID > 0;
    }
  }

  /// <summary>
  /// This class represents ROI Request packet list object.
  /// </summary>
  public class ROIRequestPacketList : DataObjectList<ROIRequestPacket>
  {
    /// <summary>
    /// Initializes a new instance of the ROIRequestPacketList class.
    /// </summary>
    public ROIRequestPacketList()
    {
    }

    /// <summary>
    /// Initializes a new instance of the ROIRequestPacketList class.
    /// </summary>
    /// <param name="items">The packets</param>
    public ROIRequestPacketList(IEnumerable<ROIRequestPacket> items)
      : base(items)
    {
    }

    public void OverrideDocumentSecurityForPacketDocuments()
    {
      // Only packets with a stored document (ItemID above zero) get view access granted through
      // the security map.
      this.Action((packet) =>
      {
        if (packet.ItemID > 0)
        {
          var pkt = packet.Session.Security.OverrideDocumentPrivilegeChecks(packet.ItemID, DocumentPrivilege.View);
          packet.Session.Security.AddKeyToSecurityMapList(pkt);
        }
      });
    }

    /// <summary>
    /// Saves this packet list, adding, updating and removing associations as appropriate
    /// </summary>
    /// <param name="session">OnBase session object</param>
    /// <param name="requestID">ROIRequest ID of the packet</param>
    public void Save(Session session, long requestID)
    {
      //first step is to look for discrepancies between the list in the DB and this list, and remove any packets that no longer exist in respect to this list
      var da = new ROIRequestPacketDataAccess(session);
      var dbList = da.GetPacketsForRequestID(requestID);
      // Packets in the database but missing from this list are deleted first, before any updates
      // or inserts.
      var deleteList = dbList.Where(ep => !ContainsID(ep.ID)).ToList();
      da.DeletePackets(deleteList.Select(p => p.ID));

      //now we're going to loop through packets that are both in the DB and in this list and update/apply any changes
      foreach (var exPacket in dbList.Where(ep => ContainsID(ep.ID)).ToList())
      {
        var newPacket = Find(exPacket.ID);
        if (newPacket != null)
        {
          // Status is not copied here, so saving the list never changes an existing packet's
          // status.
          exPacket.Sequence = newPacket.Sequence;
          exPacket.Flags = newPacket.Flags;
          exPacket.PercentComplete = newPacket.PercentComplete;
          exPacket.ItemID = newPacket.ItemID;
          da.Save(exPacket);

          foreach (ROIRequestPacketItem newPacketItem in newPacket.Items)
          {
            // if there's items in the newPacket but not in the exPacket, need to add
            // and if theres items in both but the sequence differs, need to update the sequence
            ROIRequestPacketItem packetItem = exPacket.Items.FirstOrDefault(p => p.ItemID == newPacketItem.ItemID);

            if (packetItem != null)
            {
              if (newPacketItem.Sequence != packetItem.Sequence)
              {
                // Sequence is the only field updated for an item already in both lists.
                da.UpdateSequenceForPacketItem(packetItem.PacketID, packetItem.ItemID, newPacketItem.Sequence);
              } 
            }
            else
            {
              ROIRequestPacketItem p = new ROIRequestPacketItem
              {
                ItemID = newPacketItem.ItemID,
                PacketID = exPacket.ID,
                Sequence = newPacketItem.Sequence
              };

              da.Insert(p);
            }
          }

          // if theres found items in dbList but not in newPacket add them to the deletedItemIDs and delete them from the DB
          List<long> deletedItemIDs = new List<long>();
          foreach (ROIRequestPacketItem dbPacketItem in exPacket.Items)
          {
            var sameItem = newPacket.Items.FirstOrDefault(p => p.ItemID == dbPacketItem.ItemID);
            if (sameItem == null)
            {
              deletedItemIDs.Add(dbPacketItem.ItemID);
            }
          }

          // Items in the database but missing from the new packet are removed in one call per
          // packet.
          da.DeletePacketItemsForDocIDs(exPacket.ID, deletedItemIDs);
        }
      }

      //now we're going to loop through packets that are in this list but not in the DB and add them
      foreach (var newPacket in this.Where(ep => ep.ID == 0).ToList())
      {
        newPacket.RequestID = requestID;
        da.Insert(newPacket);

        foreach (ROIRequestPacketItem pi in newPacket.Items)
        {
          // The packet insert must come first so its ID exists when the items are stored.
          pi.PacketID = newPacket.ID;
          da.Insert(pi);
        }
      }

      // Maps the database IDs back to the packets so later ContainsID and Find calls see them.
      remap(); //make sure the DB ids are now in the packets
    }

    /// <summary>
    /// Adds new request items to the packet structure
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="newItems">The items to add</param>
    /// <param name="multiplePackets">Indicates whether to split into multiple packets for the request</param>
    internal void AddDocumentsToPackets(Session session, IEnumerable<RequestItem> newItems, bool multiplePackets)
    {
      var newPacketItems = newItems.Convert(i => new ROIRequestPacketItem(i));

      if (multiplePackets)
      {
        foreach (ROIRequestPacketItem newPacketItem in newPacketItems)
        {
          // findPacket already adds a new packet to the list when none matches, so the null branch
          // below is not reached.
          var pkt = findPacket(session, newPacketItem.RequestItem.MasterPatientIndexID, newPacketItem.RequestItem.ChartID);
          if (pkt == null)
          {
            pkt = new ROIRequestPacket(session);
            Add(pkt);
          }
          pkt.Items.Add(newPacketItem);
        }

        // Packets are sorted and numbered before each packet renumbers its own items.
        resequencePackets();
      }
      else
      {
        if (Count == 0)
        {
          // In single-packet mode all items go into the first packet, creating it when the list is
          // empty.
          Add(new ROIRequestPacket(session, new roirequestpkt(), newPacketItems));
        }
        else
        {
          this[0].Items.AddRange(newPacketItems);
        }
      }
      foreach (ROIRequestPacket packet in this)
      {
        packet.Resequence();
      }
    }

    /// <summary>
    /// Gets a packet appropriate for the given MPI and Chart, either an existing packet that matches the IDs or a new empty packet
    /// </summary>
    /// <param name="mpiId">MPI id</param>
    /// <param name="chartId">Chart id</param>
    /// <returns>ROIRequestPacket</returns>
    private ROIRequestPacket findPacket(Session session, long mpiId, long chartId)
    {
      // A packet matches only when both the MPI ID and chart ID equal the item's; an empty packet
      // reports -1 for both and never matches valid IDs.
      var pkt = this.FirstOrDefault(p => p.MPIID == mpiId && p.ChartID == chartId);
      if (pkt == null)
      {
        pkt = new ROIRequestPacket(session);
        Add(pkt);
      }
      return pkt;
    }

    /// <summary>
    /// Resequences the packets
    /// </summary>
    private void resequencePackets()
    {
      long packetSequence = 0;

      // Packet order comes from PacketComparer; sequences are then assigned from zero, e.g. three
      // packets get 0, 1, 2.
      Sort(new PacketComparer());
      foreach (var pkt in this)
      {
        pkt.Sequence = packetSequence++;
      }
    }
  }
}
