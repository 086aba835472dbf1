namespace Meldanix.Common.Core
{
    /// <summary>
    /// The options of an export documents step, as a batch document step keeps them in its action settings. Values chosen here
    /// (distinct codes): the stored codes are not known.
    /// </summary>
    public enum ExportSettings : long
    {
        ThickClient = 1,
    }
}
