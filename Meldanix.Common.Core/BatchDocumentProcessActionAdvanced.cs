namespace Meldanix.Common.Core
{
    /// <summary>
    /// The advanced options of a page processing step. Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentProcessActionAdvanced : long
    {
        AllowNoMeetsConditionsOnBacks = 1,
        SkipSeperation = 2,
    }
}
