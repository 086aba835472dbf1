namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Data type of a token of an approval role's SQL statement, as stored in
    /// externalconfigsqlparam.paramdatatype. No caller or data names the kinds; they take the
    /// names and numbers of the column kinds of <see cref="Meldanix.Data.DataType"/> that a
    /// bound value can have.
    /// </summary>
    public enum SQLParamType
    {
        Undefined = 0,
        Integer = 1,
        String = 2,
        StringFixedLength = 3,
        DateTimeOffset = 4,
        DateTime = 5,
        Currency = 6,
        FloatingPoint = 7,
        Numeric = 8,
        Decimal = 9,
        XML = 10,
        Date = 11,
    }
}
