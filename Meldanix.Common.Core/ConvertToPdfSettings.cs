namespace Meldanix.Common.Core
{
    /// <summary>
    /// The options of a convert to PDF step, as a batch document step keeps them in its action settings. Values chosen here
    /// (distinct codes): the stored codes are not known.
    /// </summary>
    public enum ConvertToPdfSettings : long
    {
        ReturnToTC = 1,
    }
}
