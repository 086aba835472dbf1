namespace Meldanix.Core.IRD
{
    /// <summary>
    /// The party of a check an endorsement stands for; passed as the endorsement type to
    /// ImageReplacementDocument.dll, in the order endorsements are added.
    /// </summary>
    public enum CheckParty
    {
        CreatingBank,
        TruncatingBank,
        FirstBankOfDeposit,
        SecondBankOfDeposit,
        SubsequentParty,
    }
}
