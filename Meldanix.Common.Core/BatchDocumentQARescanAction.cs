namespace Meldanix.Common.Core
{
    /// <summary>
    /// The options of a QA rescan step. Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentQARescanAction : long
    {
        RescanOnly = 1,
    }
}
