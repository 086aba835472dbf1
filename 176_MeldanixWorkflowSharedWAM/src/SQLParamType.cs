namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Data type of a token of an approval role's SQL statement, as stored in
    /// externalconfigsqlparam.paramdatatype.
    /// </summary>
    public enum SQLParamType
    {
    }
}
