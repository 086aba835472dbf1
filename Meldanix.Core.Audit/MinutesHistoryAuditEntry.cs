/*
 * Maps a meeting-minutes history record onto the amminutehistory row: the public properties read
 * and write its id, meeting, event type, detail and IP address columns, and the overridden UserId
 * and LogTime setters write usernum and ameventtime.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Audit;

public class MinutesHistoryAuditEntry : DBAuditBase<amminutehistory>
{
    public long Id
    {
        get { return this.DataObject.amminutehistnum; }
        set { this.DataObject.amminutehistnum = value; }
    }

    public long MeetingId
    {
        get { return this.DataObject.ammeetingnum; }
        set { this.DataObject.ammeetingnum = value; }
    }

    public string EventType
    {
        get { return this.DataObject.ameventtype; }
        set { this.DataObject.ameventtype = value; }
    }

    public string EventDetail
    {
        get { return this.DataObject.ameventdetail; }
        set { this.DataObject.ameventdetail = value; }
    }

    public string IpAddress
    {
        get { return this.DataObject.amipaddress; }
        set { this.DataObject.amipaddress = value; }
    }

    protected override long UserId
    {
        set { this.DataObject.usernum = value; }
    }

    protected override DateTime LogTime
    {
        set { this.DataObject.ameventtime = value; }
    }

    /// <summary>
    /// No action, severity, trace or workstation columns are written here: Action and SubAction
    /// always read 0, and every value assigned to these five properties is dropped.
    /// </summary>
    protected override long Action
    {
        get { return 0; }
        set { }
    }

    protected override long SeverityFlag
    {
        set { }
    }

    protected override long SubAction
    {
        get { return 0; }
        set { }
    }

    protected override long TraceLvl
    {
        set { }
    }

    protected override long WorkstationId
    {
        set { }
    }
}
