/*
 * Represents a queued document packet job, loaded from a docpacketqueue row or built from the
 * values needed to queue a new one. Its ILockable members let LockManager claim a job with TryLock
 * and free it with ReleaseLock, keyed by JobNum under LockType.DocumentPacket. SetJobStatus and
 * DeleteJobAndRelatedItems write through DocumentPacketDataAccess, and the static methods read
 * jobs through it. Every method builds its own data access or lock manager from the session passed
 * in, so the object keeps no connection state between calls.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.DocumentPacket;
using Meldanix.Core.DocumentPackets.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets.Scheduler;

[DebuggerDisplay("DocumentPacketJob {JobNum}")]
public class DocumentPacketJob : ILockable
{
    public DateTime DocumentDate { get; private set; } = BelviZaEmptyTime.Value;
    public DocumentPacketJob(docpacketqueue job)
    {
        JobNum = job.docpacketjobnum;
        UserNum = job.usernum;
        TemplateNum = job.docpackettmplnum;
        PrimaryItemNum = job.primaryitemnum;
        ArchiveItemTypeNum = job.archiveitemtypenum;
        DocumentDate = job.documentdate;

        // The stored number is cast directly to JobStatus, and a value outside the enum is kept as
        // is.
        Status = (JobStatus)job.status;
        PacketItemNum = job.packetitemnum;
        Flags = job.flags;
    }

    /// <summary>
    /// JobNum, Status, PacketItemNum and Flags are left at their zero defaults here.
    /// </summary>
    public DocumentPacketJob(long primaryItemNum,
        long templateNum,
        long usernum,
        long archiveItemTypeNum,
        DateTime documentDate)
    {
        PrimaryItemNum = primaryItemNum;
        TemplateNum = templateNum;
        UserNum = usernum;
        ArchiveItemTypeNum = archiveItemTypeNum;
        DocumentDate = documentDate;
    }

    public long JobNum { get; private set; }

    public long UserNum { get; private set; }

    public long TemplateNum { get; private set; }

    public long PrimaryItemNum { get; private set; }

    public long ArchiveItemTypeNum { get; private set; }

    public JobStatus Status { get; private set; }

    public long PacketItemNum { get; private set; }

    public long Flags { get; private set; }

    #region ILockable

    /// <summary>
    /// Try to lock the object for processing
    /// </summary>
    public bool TryLock(Session session)
    {
        var manager = new LockManager(session);
        LockableItem lockItem;
        // LockAcquired and CurrentLock are overwritten on every attempt, so after a failed TryLock
        // they show that failure rather than an earlier lock.
        LockAcquired = manager.TryLock(new LockableItem(session, this), out lockItem);
        CurrentLock = lockItem;
        return LockAcquired;
    }

    /// <summary>
    /// relase the lock that has been aquired on the item
    /// </summary>
    public void ReleaseLock(Session session)
    {
        var manager = new LockManager(session);
        // Unlocks through a new LockableItem built from this job rather than CurrentLock, and
        // leaves LockAcquired and CurrentLock unchanged.
        manager.Unlock(new LockableItem(session, this));
    }

    public long LockKeyID
    {
        // JobNum is set only by the data-row constructor, so every job built with the value
        // constructor has key 0.
        get { return JobNum; }
    }

    public LockType LockType
    {
        get { return LockType.DocumentPacket; }
    }

    public DateTime LockTime
    {
        // Returns the clock at each read, not the time the lock was taken.
        get { return DateTime.Now; }
    }

    public LockableItem CurrentLock { get; set; }

    public bool LockAcquired { get; set; }
    #endregion

    /// <summary>
    /// The guards reject a negative status or result. The fields change before the database update,
    /// so if UpdateJobStatus throws, the object already holds the new values. For example,
    /// SetJobStatus(session, status, 42) stores 42 as PacketItemNum.
    /// </summary>
    public void SetJobStatus(Session session, JobStatus status, long result = 0)
    {
        Guard.VerifyArgumentNotNull(session, "session");
        Guard.VerifyArgumentGreaterThanEqualZero((long)status, "status");
        Guard.VerifyArgumentGreaterThanEqualZero(result, "result");

        Status = status;
        PacketItemNum = result;

        var dataAccess = new DocumentPacketDataAccess(session);
        dataAccess.UpdateJobStatus(JobNum, (long)Status, PacketItemNum);
    }

    public void DeleteJobAndRelatedItems(Session session)
    {
        var dataAccess = new DocumentPacketDataAccess(session);
        dataAccess.DeleteDocPacketJobAndRelatedItems(JobNum);
    }

    #region Static Methods

    public static DocumentPacketJob GetNextWaitingJob(Session session)
    {
        Guard.VerifyArgumentNotNull(session);
        var dataAccess = new DocumentPacketDataAccess(session);
        return dataAccess.GetNextWaitingJob();
    }


    public static IEnumerable<DocumentPacketJob> GetDocumentPacketJobsForCurrentUser(Session session)
    {
        Guard.VerifyArgumentNotNull(session);
        var dataAccess = new DocumentPacketDataAccess(session);

        return dataAccess.GetDocumentPacketJobsForCurrentUser();
    }

    public static IEnumerable<DocumentPacketJob> GetAllDocumentPacketJobs(Session session)
    {
        Guard.VerifyArgumentNotNull(session);
        var dataAccess = new DocumentPacketDataAccess(session);

        return dataAccess.GetAllDocumentPacketJobs();
    }

    /// <summary>
    /// Provide a document packet job ID, return the associated Document Packet Job
    /// Assumes the document packet job being retrieved exists
    /// </summary>
    /// <returns>Document Packet Job</returns>
    public static DocumentPacketJob FromId(Session session, long jobNum)
    {
        Guard.VerifyArgumentNotNull(session);

        var dataAccess = new DocumentPacketDataAccess(session);
        var docPacketJob = dataAccess.GetDocumentPacketJob(jobNum);

        return docPacketJob;
    }

    #endregion
}
