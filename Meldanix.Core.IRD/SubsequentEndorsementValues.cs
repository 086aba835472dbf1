namespace Meldanix.Core.IRD
{
    /// <summary>
    /// Endorsement indicator values of a subsequent endorsement.
    /// </summary>
    public enum SubsequentEndorsementValues
    {
        /// <summary>The "No Designated Agreement" endorsement, used when the endorsing ABA equals the creating bank's.</summary>
        NoDesignatedAgreement = 3,
    }
}
