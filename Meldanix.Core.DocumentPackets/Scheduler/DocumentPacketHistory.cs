/*
 * Holds one history entry for a document packet job, built either from a docpackethistory data row
 * or from individual values, and writes it out as a new entry. All properties have private
 * setters, so after construction the object cannot change and Persist hands it whole to
 * DocumentPacketDataAccess.InsertNewHistoryEntry.
 */
using Meldanix.Core.DocumentPackets.Data;
using FenteLor;
using System;
using System.Diagnostics;

namespace Meldanix.Core.DocumentPackets.Scheduler;

[DebuggerDisplay("DocumentPacketHistory {PacketItemNum}")]
public class DocumentPacketHistory
{
    /// <summary>
    /// Copies each column of the data row one to one, with no validation or conversion.
    /// </summary>
    public DocumentPacketHistory(docpackethistory history)
    {
        DocPacketJobNum = history.docpacketjobnum;
        PacketItemNum = history.packetitemnum;
        PacketItemName = history.packetitemname;
        UserNum = history.usernum;
        DateCompleted = history.datecompleted;
        Status = history.status;
        Flags = history.flags;
        StatusText = history.statustext;
    }

    /// <summary>
    /// Takes the same eight values as the data-row constructor, for building an entry in code
    /// before persisting it.
    /// </summary>
    public DocumentPacketHistory(long jobNum, long packetItemNum, string packetItemName, long userNum, DateTime dateCompleted, long status, long flags, string statusText)
    {
        DocPacketJobNum = jobNum;
        PacketItemNum = packetItemNum;
        PacketItemName = packetItemName;
        UserNum = userNum;
        DateCompleted = dateCompleted;
        Status = status;
        Flags = flags;
        StatusText = statusText;
    }

    public long DocPacketJobNum { get; private set; }

    public long PacketItemNum { get; private set; }

    public string PacketItemName { get; private set; }

    public long UserNum { get; private set; }

    public DateTime DateCompleted { get; private set; }

    public long Status { get; private set; }

    public long Flags { get; private set; }

    public string StatusText { get; private set; }

    #region Database Persistence

    /// <summary>
    /// Persist the current state of this object as a new doc packet history entry.
    /// </summary>
    public void Persist(Session session)
    {
        // A data access object is built on each call from the given session, so the insert runs
        // against that session.
        var dataAccess = new DocumentPacketDataAccess(session);
        dataAccess.InsertNewHistoryEntry(this);
    }

    #endregion
}
