using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The SQL source of a <see cref="WFApprovalRole"/>: the statement, the connection string it
    /// may run on, and the tokens bound as parameters.
    /// </summary>
    public class ApprovalRoleSQL
    {
        public ApprovalRoleSQL(string connectionString, string sqlStatement, bool useConnectionString,
            bool parameterizeQuery, IEnumerable<ApprovalRoleSQLParam> approvalRoleSQLParams)
        {
            ConnectionString = connectionString;
            SQLStatement = sqlStatement;
            UseConnectionString = useConnectionString;
            ParameterizeQuery = parameterizeQuery;
            ApprovalRoleSQLParams = (approvalRoleSQLParams ?? Enumerable.Empty<ApprovalRoleSQLParam>()).ToList();
        }

        public string ConnectionString { get; }

        public string SQLStatement { get; }

        public bool UseConnectionString { get; }

        public bool ParameterizeQuery { get; }

        public IEnumerable<ApprovalRoleSQLParam> ApprovalRoleSQLParams { get; }
    }
}
