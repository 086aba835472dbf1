namespace Meldanix.Common.Core.Mobile.Signatures
{
    /// <summary>
    /// Where on a page a signature of a signature definition goes, as the mobile client reads it.
    /// </summary>
    public class SignatureLocation
    {
        public long SignatureLocationId { get; set; }

        public long SignatureDefinitionId { get; set; }

        public long PositionTop { get; set; }

        public long PositionLeft { get; set; }

        public long PositionBottom { get; set; }

        public long PositionRight { get; set; }

        public long PageNumber { get; set; }

        public long RegionUnits { get; set; }
    }
}
