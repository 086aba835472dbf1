namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    /// <summary>An IHE community: an XDS or XDR partner that documents are shared with.</summary>
    public interface ICommunity : ICommunityData
    {
        string ExternalCommunityID { get; }

        string SourceID { get; }

        string RepositoryId { get; }

        bool IsXDRCommunity { get; }

        bool IsXDSCommunity { get; }

        bool IsRegistrationDelayed { get; }

        bool CanOverwriteRendition { get; }
    }
}
