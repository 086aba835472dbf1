namespace Meldanix.Common.Core
{
    /// <summary>
    /// The options of an import system documents step (what becomes of the documents at the end), as a batch document step keeps them in its action settings. Values chosen here
    /// (distinct codes): the stored codes are not known.
    /// </summary>
    public enum FinalActionResult : long
    {
        ReturnToTC = 1,
    }
}
