namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The kind of business field of an approval process.
    /// </summary>
    public enum BusinessFieldType : long
    {
        Keyword = 0,
        UnityForm = 1,
    }
}
