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
        // The approval configuration report's name for the user rule rows the data access writes.
        User = UserRule,
    }
}
