using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using FenteLor;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.WAM.QueryElements;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Services;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    ///     Exposes the ability to work with WAM Approval Process Definitions, approval queues and their associated instrumenta.
    /// </summary>
    public class ApprovalsModule : Module
    {
        #region Variables

        /// <summary>
        /// Set by Initialize; GetModule is the only path that builds a module, and it always calls
        /// Initialize before returning it.
        /// </summary>
        private Session _session;
        private readonly IWorkflowApprovalService _workflowApprovalService;

        #endregion

        #region Constructor

        private ApprovalsModule()
        {
            _workflowApprovalService = ServiceProvider.GetRequiredService<IWorkflowApprovalService>();
        }

        #endregion

        #region Static Methods
        
        /// <summary>
        /// Returns the module cached on the session, creating and caching one on first use, so each
        /// session keeps a single instance.
        /// </summary>
        public static ApprovalsModule GetModule(Session session)
        {
            Guard.DoNotVerify(session);

            ApprovalsModule returnValue = session.Cache.GetItem(CacheKey.ApprovalsModule) as ApprovalsModule;
            if (returnValue == null)
            {
                returnValue = new ApprovalsModule();
                returnValue.Initialize(session);
            }

            return returnValue;
        }

        #endregion

        #region Public methods
        
        /// <summary>Creates a <see cref="DocumentQuery" /> for getting the workitemids of approvals in the entire process.</summary>
        /// <param name="processIds">The process ids to create the query for.</param>
        /// <param name="approvalsDisplayColumns">Approval columns to be displayed.</param>
        /// <returns>The created <see cref="DocumentQuery" />.</returns>
        public DocumentQuery CreateDocumentQueryForApprovalProcesses(IEnumerable<long> processIds,
            IEnumerable<DisplayItemAttribute> approvalsDisplayColumns)
        {
            Guard.DoNotVerify(processIds);
            Guard.DoNotVerify(approvalsDisplayColumns);

            DocumentQuery query = new DocumentQuery(_session);
            foreach (DisplayItemAttribute column in approvalsDisplayColumns)
            {
                query.AddDisplayAttribute(column);
            }

            var processElement = new WFDocumentApprovalQueryElement(processIds);
            query.AddQueryElement(processElement);
            // The approver join is added only when one of the approver columns is requested, so
            // other queries avoid that extra element.
            if (approvalsDisplayColumns.Contains(DisplayItemAttribute.Approvers) ||
                approvalsDisplayColumns.Contains(DisplayItemAttribute.ApprovedByDisplayName) ||
                approvalsDisplayColumns.Contains(DisplayItemAttribute.ApproverDisplayName) ||
                approvalsDisplayColumns.Contains(DisplayItemAttribute.ApproverLoginName))
            {
                // The approver element is built from the process element so that both refer to the
                // same approvals.
                query.AddQueryElement(new WFDocumentApproverQueryElement(processElement));
            }

            return query;
        }

        /// <summary>
        /// Verifies that the SQL is retrieving valid Usernums when invoked. The method must be provided either valid
        /// SQL that can be invoked in the application's data source, or connection and SQL information for a 
        /// secondary connection string
        /// </summary>
        /// <param name="sql">SQL to be verified</param>
        /// <param name="tokensToValues">List of values corresponding to the tokens that are used in the SQL stored procedure</param>
        /// <returns>String return message based on results of invoking the stored procedure (success or error message)</returns>
        public TestApprovalRoleSQLResults TestApprovalRoleSQL(string sql,
            Dictionary<ApprovalRoleSQLParam, string> tokensToValues)
        {
            Guard.DoNotVerify(sql);
            Guard.DoNotVerify(tokensToValues);

            // An empty connection string makes the SQL run against the session's own data source.
            return TestApprovalRoleSQL(string.Empty, sql, tokensToValues);
        }

        /// <summary>
        /// Verifies that the SQL is retrieving valid Usernums when invoked. The method must be provided either valid
        /// SQL that can be invoked in the application's data source, or connection and SQL information for a 
        /// secondary connection string
        /// </summary>
        /// <param name="connectionString">Connection string to the database that the SQL should be run against.</param>
        /// <param name="sql">SQL to be verified</param>
        /// <param name="tokensToValues">List of values corresponding to the tokens that are used in the SQL stored procedure</param>
        /// <returns>String return message based on results of invoking the stored procedure (success or error message)</returns>
        public TestApprovalRoleSQLResults TestApprovalRoleSQL(string connectionString, string sql,
            Dictionary<ApprovalRoleSQLParam, string> tokensToValues)
        {
            Guard.DoNotVerify(connectionString);
            Guard.DoNotVerify(sql);
            Guard.DoNotVerify(tokensToValues);

            // The query is parameterized only when at least one token value is supplied.
            IApprovalRole testApprovalRole = CreateTestSQLApprovalRole(_session.DataSourceName, connectionString, sql,
                tokensToValues.HasItems());
            TestApprovalRoleSQLResults results = new TestApprovalRoleSQLResults();
            
            try
            {
                var userIds = new List<long>();
                var userInfoList = testApprovalRole.TestSQL(_session, tokensToValues);
                foreach (IUserInfo userInfo in userInfoList)
                {
                    userIds.Add(userInfo.ID);
                }
                results.Result = TestApprovalRoleSQLResults.ResultEnum.Success;
                results.UserIds = userIds.ToArray();
            }
            catch (ApprovalRoleNoMembersException)
            {
                results.Result = TestApprovalRoleSQLResults.ResultEnum.NoMembers;
            }
            catch (FailedToExecuteSQLException e)
            {
                results.Result = TestApprovalRoleSQLResults.ResultEnum.InvalidSQL;
                // Reports the inner exception's message, which is expected to hold the database
                // error text.
                results.InvalidSQLErrorMessage = e.InnerException.Message;
            }
            catch (Exception e)
            {
                results.Result = TestApprovalRoleSQLResults.ResultEnum.InvalidSQL;
                results.InvalidSQLErrorMessage = e.Message;
            }

            return results;
        }
        #endregion

        #region Private methods

        private IApprovalRole CreateTestSQLApprovalRole(string dataSourceName, string connectionString, string sql,
            bool parameterizeQuery)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(connectionString);
            Guard.DoNotVerify(sql);

            IApprovalRole approvalRole = _workflowApprovalService.CreateTestApprovalRole(dataSourceName);
            var configDbObject = new externalconfigsql();
            // A connection string is used only when it is not blank; otherwise the
            // UseConnectionString flag stays off.
            if (!string.IsNullOrWhiteSpace(connectionString))
            {
                configDbObject.connectstring = connectionString;
                configDbObject.flags |= (long) ExternalConfigSqlFlags.UseConnectionString;
            }

            if (parameterizeQuery)
            {
                configDbObject.flags |= (long) ExternalConfigSqlFlags.ParameterizeQuery;
            }

            configDbObject.sqlstmt = sql;

            approvalRole.ExternalConfigSQL = new ExternalConfigSQL(dataSourceName, configDbObject);


            return approvalRole;
        }

        #endregion

        #region Internal/Protected Methods

        /// <summary>
        /// Registers this instance in the session cache so later GetModule calls on the same
        /// session reuse it.
        /// </summary>
        public override void Initialize(Session session)
        {
            Guard.DoNotVerify(session);
            
            base.Initialize(session);
            _session = session;

            session.Cache.AddItem(CacheKey.ApprovalsModule, this);
        }

        #endregion
    }
}
