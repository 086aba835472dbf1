using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>A document revision waiting to be sent to an IHE community, as a plain model.</summary>
    public class IHEPendingItemModel
    {
        public long ID { get; set; }

        public long DocumentID { get; set; }

        public long FileTypeID { get; set; }

        public long RevisionID { get; set; }

        public long EndPointID { get; set; }

        public long CommunityID { get; set; }

        public IHEStatusType Status { get; set; }

        public long Flags { get; set; }

        public DateTime LastModifiedDate { get; set; }
    }
}
