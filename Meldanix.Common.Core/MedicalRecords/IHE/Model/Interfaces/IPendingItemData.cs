using System;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    /// <summary>The stored data of a document revision waiting to be sent to an IHE community.</summary>
    public interface IPendingItemData
    {
        long ID { get; }

        long DocumentID { get; }

        long FileTypeID { get; }

        long RevisionID { get; }

        EventType EventType { get; }

        IHEStatusType Status { get; }

        long CommunityID { get; }

        long EndPointID { get; }

        DateTime LastModifiedDate { get; }
    }
}
