namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// One token of an approval role's SQL statement, with the type and column length its value is
    /// bound with.
    /// </summary>
    public class ApprovalRoleSQLParam
    {
        public ApprovalRoleSQLParam(string token, SQLParamType dataType, int columnLength)
        {
            Token = token;
            DataType = dataType;
            ColumnLength = columnLength;
        }

        public string Token { get; }

        public SQLParamType DataType { get; }

        /// <summary>0 when the column length is not set.</summary>
        public int ColumnLength { get; }
    }
}
