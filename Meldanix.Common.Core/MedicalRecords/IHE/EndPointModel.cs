namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>The settings of an IHE community endpoint, as handed to the configuration screens.</summary>
    public class EndPointModel
    {
        public long ID { get; set; }

        public long CommunityID { get; set; }

        public IHEEndPointType EndPointType { get; set; }

        public string BaseURL { get; set; }

        public long ServerPort { get; set; }

        public string AppPath { get; set; }

        public long Flags { get; set; }

        public string CertificateThumbprint { get; set; }

        public string DisplayName { get; set; }
    }
}
