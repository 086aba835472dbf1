namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// The options of a verify step, as a batch document step keeps them in its action settings.
    /// Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum VerifySetting : long
    {
        CheckKeywords = 1,
        ModifyKeywords = 2,
    }
}
