namespace Meldanix.Common.Core.MedicalRecords.IHE.Model
{
    /// <summary>The audit (ATNA) data of an IHE transaction: what was done, for whom, and between which systems.</summary>
    public class ATNAEventModel
    {
        public IHEEventAction EventAction { get; set; }

        public long CommunityID { get; set; }

        public string PatientId { get; set; }

        public string SubmissionSetUniqueId { get; set; }

        public string RepositoryUniqueId { get; set; }

        public string HomeCommunityId { get; set; }

        public string AuditSourceId { get; set; }

        public string RequestorAddress { get; set; }

        public string LocalServiceAddress { get; set; }

        public string ExternalActorAddress { get; set; }
    }
}
