// Stand-in for RFCOMAPILib.Fax and its attachments (RightFax COM API).
using System;

namespace RFCOMAPILib
{
    public interface Fax
    {
        object Handle { get; }
        Attachments Attachments { get; }
        BoolType IsGenericFlag1On { get; }
        string XML { get; }
        DateTime FaxRecordDateTime { get; }
        int FaxStatus { get; }
        void Mark(FaxMarkType markType, BoolType saveNow);
    }

    /// <summary>A fax's attachments, numbered from 1.</summary>
    public interface Attachments
    {
        int Count { get; }
        Attachment this[int index] { get; }
    }

    public interface Attachment
    {
        AttachmentType AttachmentType { get; }
        string FileName { get; }
    }
}
