namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// The type a queue property value is stored with (lcstateprops.propertytype). No caller or
    /// data gives the numbers; they take the SQL Server system type ids of bigint and ntext.
    /// </summary>
    public enum SqlDataTypes : long
    {
        NText = 99,
        BigInt = 127,
    }
}
