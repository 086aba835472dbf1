namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Kind of row in a configuration report: a level row or a user rule row.
    /// </summary>
    public enum ConfigurationReportDataRowType
    {
        Level,
        UserRule,
        RuleRow,
    }
}
