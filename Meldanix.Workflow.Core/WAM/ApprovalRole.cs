/*
 * Resolves the members of one approval role into a list of user records, picking one of four
 * member sources from the role's stored source type: a static list, keywords on the work item, an
 * SQL query or a Unity script. GetUsersInfo is the entry point; it dispatches to one private
 * resolver, then applies the role's empty-role rule and filters out deleted users. The SQL path
 * loads its external query configuration once under a lock and expands tokens in the query text.
 * It then runs the query either over its own OLE DB connection or through the facade's database
 * utilities. TestSQL reuses the SQL path with caller-supplied token values instead of a work item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.Unity;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Unity;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Wraps one approvalrole data record together with the facade that supplies data access,
    /// caching, keyword, formatting, property bag and database services.
    /// </summary>
    internal class ApprovalRole : CoreDataObjectContainerDataSourceBased<approvalrole>, IApprovalRole
    {
        /// <summary>
        /// Every member lookup goes through this facade, so the resolvers share its cached user
        /// info provider and its data source.
        /// </summary>
        readonly IApprovalProviderFacade _approvalProviderFacade;
        /// <summary>
        /// Guards only the one-time lazy load of ExternalConfigSQL in GetUsersFromSQL.
        /// </summary>
        readonly object _lock = new object();

        /// <summary>
        /// All three arguments are required; the data source name is stored and later passed to
        /// every user and keyword lookup made for this role.
        /// </summary>
        internal ApprovalRole(string datasourcename, approvalrole role, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentNotNull(role, nameof(role));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));

            DataSourceName = datasourcename;
            dataObject = role;
            _approvalProviderFacade = approvalProviderFacade;
        }

        /// <summary>
        /// The switch picks exactly one resolver by RoleSource, and any other value throws. With
        /// includeDeletedItems false, deleted users are counted neither for the empty check nor in
        /// the result.
        /// </summary>
        public ICoreObjectList<IUserInfo> GetUsersInfo(ISession session, IWorkItem workItem, bool includeDeletedItems = false)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            ICoreObjectList<IUserInfo> users;
            switch (RoleSource)
            {
                case ApprovalRoleSourceType.StaticList:
                {
                    users = GetUsersFromStaticList();
                    break;
                }
                case ApprovalRoleSourceType.Keyword:
                {
                    users = GetUsersFromKeywordType(workItem);
                    break;
                }
                case ApprovalRoleSourceType.SQL:
                {
                    users = GetUsersFromSQL(session, workItem, null);
                    break;
                }
                case ApprovalRoleSourceType.UnityScript:
                {
                    users = GetUsersFromUnityScript(session, workItem);
                    break;
                }
                default:
                    throw new Exception("Unknown role source: " + RoleSource);
            }

            // With includeDeletedItems true, any user counts as a member. For example, if every
            // member is deleted, includeDeletedItems is false and ErrorIfNoUsers is true, the role
            // throws instead of returning an empty list.
            if (ErrorIfNoUsers && !users.Any(u => includeDeletedItems || !u.IsDeleted))
            {
                throw new EmptyApprovalRoleMemberException(this);
            }

            // When deleted items are included, the resolver's list is returned as it stands;
            // otherwise a new filtered list is built.
            return includeDeletedItems ? users : new CoreObjectList<IUserInfo>(users.Where(u => !u.IsDeleted));
        }

        /// <summary>
        /// Runs the role's query with explicit token values and no work item, so token expansion
        /// gets a null work item. Roles whose source is not SQL return an empty list without
        /// touching the database, and ErrorIfNoUsers is not applied here.
        /// </summary>
        public ICoreObjectList<IUserInfo> TestSQL(ISession session, Dictionary<ApprovalRoleSQLParam, string> tokenToValues)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(tokenToValues, nameof(tokenToValues));

            ICoreObjectList<IUserInfo> users = new CoreObjectList<IUserInfo>();
            if (RoleSource == ApprovalRoleSourceType.SQL)
            {
                users = GetUsersFromSQL(session, null, tokenToValues);
            }

            return users;
        }

        /// <summary>
        /// Member IDs come from the stored role membership. IDs that have no user info are dropped
        /// silently here, whereas the other resolvers throw in that case. If the membership lookup
        /// fails, the result is an empty list.
        /// </summary>
        ICoreObjectList<IUserInfo> GetUsersFromStaticList()
        {
            List<long> userIds;

            var users = new CoreObjectList<IUserInfo>();
            if (_approvalProviderFacade.ApprovalsDataAccess.TryGetUsersInApprovalRole(DataSourceName, ID, out userIds))
            {
                users.AddRange(userIds.Select(c => _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(DataSourceName, c)).Where(c => c != null));
            }

            return users;
        }

        /// <summary>
        /// Only work items that carry keywords can supply members; any other work item yields an
        /// empty list.
        /// </summary>
        ICoreObjectList<IUserInfo> GetUsersFromKeywordType(IWorkItem workItem)
        {
            Guard.DoNotVerify(workItem);

            var keywordedTarget = workItem as IWorkItemWithKeywords;
            if (keywordedTarget == null)
            {
                return new CoreObjectList<IUserInfo>();
            }

            var users = new Dictionary<long, IUserInfo>();
            // The role's source ID names the keyword type whose values list the members.
            foreach (var keyword in keywordedTarget.GetKeywordsOfType(_approvalProviderFacade.KeywordTypeProvider.GetKeywordType(DataSourceName, dataObject.approvalrolesourceid)))
            {
                var value = keyword.GetLocalizedString();
                // Each keyword value is first looked up as a user name and then, if it parses as a
                // long, as a user ID. A value of "1042" that matches no name is therefore tried as
                // user 1042.
                var userInfo = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(DataSourceName, value);
                if (userInfo == null)
                {
                    long userNumber;
                    if (long.TryParse(value, out userNumber))
                        userInfo = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(DataSourceName, userNumber);
                }
                if (userInfo != null)
                {
                    // Duplicate keywords for the same user collapse to one entry keyed by user ID.
                    if (!users.ContainsKey(userInfo.ID))
                    {
                        users.Add(userInfo.ID, userInfo);
                    }
                }
                else
                {
                    // One value that matches no user aborts the whole resolution, even if other
                    // keywords already resolved.
                    throw new ApprovalRoleNoMembersException(this);
                }
            }

            return new CoreObjectList<IUserInfo>(users.Values);
        }

        /// <summary>
        /// Loads the role's query configuration, expands its tokens and then runs it by one of two
        /// routes. When testValues is not null, its tokens take the place of the configuration's
        /// parameters and of the expanded values.
        /// </summary>
        ICoreObjectList<IUserInfo> GetUsersFromSQL(ISession session, IWorkItem workItem, Dictionary<ApprovalRoleSQLParam, string> testValues)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(workItem);
            Guard.DoNotVerify(testValues);

            ICoreObjectList<IUserInfo> users = new CoreObjectList<IUserInfo>();
            var trace = WorkflowTrace.GetWorkflowTrace(session);

            // Lazy load
            if (ExternalConfigSQL == null)
            {
                lock (_lock)
                {
                    // The second check inside the lock stops two threads that both saw null from
                    // loading the configuration twice. If the load returns null, the property
                    // stays null and the next call tries again.
                    if (ExternalConfigSQL == null)
                    {
                        var dal = new WFDataAccess(DataSourceName);
                        ExternalConfigSQL = dal.GetExternalConfigurationSQL(dataObject.approvalrolesourceid);
                    }
                }
            }

            // A role with no SQL configuration logs a trace message and returns an empty list
            // rather than throwing.
            if (ExternalConfigSQL == null)
            {
                trace.Write("Unable to get SQL configuration for approval role " + Name);
                return users;
            }

            var textFormatter = _approvalProviderFacade.TextFormatterProvider.Create(session, workItem);
            // Stays empty unless the query is parameterized, so a non-parameterized query gets no
            // parameters in either execution route.
            IEnumerable<(string token, object value)> tokenToValues = new List<(string token, object value)>();

            string sql;
            if (ExternalConfigSQL.ParameterizeQuery)
            {
                // ExpandSQL also returns each token found with its value, in the order used to
                // build parameters below; ExpandText substitutes values straight into the text.
                sql = textFormatter.ExpandSQL(ExternalConfigSQL.SQL, out tokenToValues);
            }
            else
            {
                sql = textFormatter.ExpandText(ExternalConfigSQL.SQL);
            }

            // Refuse to execute SQL with the 'schema' keyword
            if (sql.Contains("schema", StringComparison.InvariantCultureIgnoreCase))
            {
                trace.Write("Refusing SQL due to presence of 'schema' keyword: {0}", sql);
                throw new ApprovalRoleNoMembersException(this);
            }

            // Limit Sql to one statement
            if (sql.Contains(';'))
            {
                trace.Write("Limiting SQL to one statement: {0}", sql);
                sql = sql.Substring(0, sql.IndexOf(';'));
            }

            trace.Write("Executing SQL: {0}", sql);

            // UseConnectionString runs the query over its own OLE DB connection; otherwise it runs
            // through the facade against this role's data source.
            if (ExternalConfigSQL.UseConnectionString)
            {
                users = ExecuteSQLStatement(this, sql, ExternalConfigSQL, tokenToValues, testValues);
            }
            else
            {
                var parameters = new List<ParameterInfo>();

                // One parameter is built per token, in token order, so parameter positions follow
                // the order of the tokens in the expanded query.
                foreach (var tokenToValue in tokenToValues)
                {
                    ApprovalRoleSQLParam param = null;
                    object value = null;

                    if (testValues != null)
                    {
                        // In test mode, a token that has no test entry is left with a null param
                        // and value and falls through to the untyped string branch below.
                        if (testValues.Any(i => i.Key.Token.Equals(tokenToValue.token)))
                        {
                            var test = testValues.FirstOrDefault(i => i.Key.Token.Equals(tokenToValue.token));
                            param = test.Key;
                            value = test.Value;
                        }
                    }
                    else
                    {
                        param = ExternalConfigSQL.Parameters.FirstOrDefault(i => i.Token.Equals(tokenToValue.token));
                        value = tokenToValue.value;
                    }

                    if (param != null)
                    {
                        var convert = SQLParamTypeConverter.ToDataType(param.DataType);
                        // String parameters are sized by the value's text length unless the column
                        // length is positive. For example, "abc" with ColumnLength 0 gets length
                        // 3, but with ColumnLength 50 gets 50.
                        if (convert.Equals(DataType.String))
                        {
                            var length = value?.ToString().Length ?? 0;
                            if (param.ColumnLength > 0)
                            {
                                length = param.ColumnLength;
                            }
                            parameters.Add(new ParameterInfo(convert, length, value));
                        }
                        else
                        {
                            parameters.Add(new ParameterInfo(convert, 0, value));
                        }
                    }
                    else
                    {
                        // Tokens with no matching parameter definition are sent as strings sized
                        // to their value, and a null value gets length 0.
                        parameters.Add(new ParameterInfo(DataType.String, value?.ToString().Length ?? 0, value));
                    }

                }

                var cop = new CompiledOperation(sql, parameters);

                users = ExecuteSQLStatement(this, cop);
            }

            return users;
        }

        /// <summary>
        /// Opens a connection from the configuration's connection string and binds one OLE DB
        /// parameter per token, typed only when a definition was found. It then maps the first
        /// column of every row to a user.
        /// </summary>
        ICoreObjectList<IUserInfo> ExecuteSQLStatement(ApprovalRole role, string sqlStatement, IExternalConfigSQL externalConfigSql, IEnumerable<(string token, object value)> tokenToValues, Dictionary<ApprovalRoleSQLParam, string> testValues)
        {
            Guard.VerifyArgumentNotNull(role, nameof(role));
            Guard.StringIsNotNullOrWhitespace(sqlStatement, nameof(sqlStatement));
            Guard.VerifyArgumentNotNull(externalConfigSql, nameof(externalConfigSql));
            Guard.VerifyArgumentNotNull(tokenToValues, nameof(tokenToValues));
            Guard.DoNotVerify(testValues);

            var users = new Dictionary<long, IUserInfo>();
            OleDbConnection oleDbConnection = null;
            OleDbCommand command = null;
            try
            {
                oleDbConnection = new OleDbConnection(externalConfigSql.ConnectionString);
                oleDbConnection.Open();
                command = new OleDbCommand(sqlStatement, oleDbConnection);

                foreach (var tokenToValue in tokenToValues)
                {
                    ApprovalRoleSQLParam param = null;
                    object value = null;

                    if (testValues != null)
                    {
                        if (testValues.Any(i => i.Key.Token.Equals(tokenToValue.token)))
                        {
                            var test = testValues.FirstOrDefault(i => i.Key.Token.Equals(tokenToValue.token));
                            param = test.Key;
                            value = test.Value;
                        }
                    }
                    else
                    {
                        // Parameter definitions come from the ExternalConfigSQL property.
                        param = ExternalConfigSQL.Parameters.FirstOrDefault(i => i.Token.Equals(tokenToValue.token));
                        value = tokenToValue.value;
                    }

                    var oledbParam = new OleDbParameter();
                    oledbParam.Value = value;
                    // Without a definition the parameter keeps its default OleDbType.
                    if (param != null)
                    {
                        oledbParam.OleDbType = SQLParamTypeConverter.ToOleDbType(param.DataType);
                    }
                    
                    command.Parameters.Add(oledbParam);
                }

                var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Only the first column is read; rows whose value is blank or whitespace are
                    // skipped rather than treated as errors.
                    var name = Convert.ToString(reader.GetValue(0));
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        // A value is looked up as a user name first, then as a numeric user ID,
                        // and duplicates collapse by ID.
                        var userInfo = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(role.DataSourceName, name);
                        if (userInfo == null)
                        {
                            long userNumber;
                            if (long.TryParse(name, out userNumber))
                                userInfo = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(role.DataSourceName, userNumber);
                        }
                        if (userInfo != null)
                        {
                            if (!users.ContainsKey(userInfo.ID))
                            {
                                users.Add(userInfo.ID, userInfo);
                            }
                        }
                        else
                        {
                            throw new ApprovalRoleNoMembersException(role);
                        }
                    }
                }
            }
            catch (ApprovalRoleNoMembersException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new FailedToExecuteSQLException(ex);
            }
            finally
            {
                // The command and connection are released in finally because an exception can
                // leave either one half-built.
                if (command != null)
                {
                    command.Dispose();
                }
                if (oleDbConnection != null)
                {
                    oleDbConnection.Close();
                    oleDbConnection.Dispose();
                }
            }
            return new CoreObjectList<IUserInfo>(users.Values);
        }

        /// <summary>
        /// Same row-to-user mapping as the OLE DB overload, but the prepared operation runs through
        /// the facade's database utilities against this role's data source.
        /// </summary>
        ICoreObjectList<IUserInfo> ExecuteSQLStatement(ApprovalRole role, CompiledOperation cop)
        {
            Guard.VerifyArgumentNotNull(role, nameof(role));
            Guard.VerifyArgumentNotNull(cop, nameof(cop));

            var users = new Dictionary<long, IUserInfo>();
            IDataReader reader = null;
            try
            {
                reader = _approvalProviderFacade.DatabaseUtils.ExecuteReader(role.DataSourceName, cop);

                while (reader.Read())
                {
                    var name = Convert.ToString(reader.GetValue(0));
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        var userInfo = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(role.DataSourceName, name);
                        if (userInfo == null)
                        {
                            long userNumber;
                            if (long.TryParse(name, out userNumber))
                                userInfo = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(role.DataSourceName, userNumber);
                        }
                        if (userInfo != null)
                        {
                            if (!users.ContainsKey(userInfo.ID))
                            {
                                users.Add(userInfo.ID, userInfo);
                            }
                        }
                        else
                        {
                            // One row that names no known user fails the whole role.
                            throw new ApprovalRoleNoMembersException(role);
                        }
                    }
                }
            }
            catch (ApprovalRoleNoMembersException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new FailedToExecuteSQLException(ex);
            }
            finally
            {
                // The reader is disposed whether reading finishes or throws.
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
            return new CoreObjectList<IUserInfo>(users.Values);
        }

        /// <summary>
        /// Runs the role's Unity script with the work item and session and scoped property bags,
        /// then resolves the member IDs the script returns.
        /// </summary>
        ICoreObjectList<IUserInfo> GetUsersFromUnityScript(ISession sessionIn, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // The script descriptor and script execution need the concrete Session, so any other
            // ISession implementation fails this cast.
            var session = (Session)sessionIn;
            var users = new Dictionary<long, IUserInfo>();

            // Both bags use no caching policy; the scoped bag is created fresh for this run.
            var sessionPropertyBag = _approvalProviderFacade.PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.None);
            var scopedPropertyBag = _approvalProviderFacade.PropertyBagProvider.CreateScopedPropertyBag(session, PropertyBagCachePolicy.None);

            IEnumerable<long> results;
            try
            {
                using (
                    var script =
                        new WorkflowApprovalRoleMemberScriptDescriptor(session))
                {
                    using (
                        var sessionPropBagWrapper =
                            new UnityScriptPropertyBag(sessionPropertyBag))
                    {
                        using (
                            var scopedPropBagWrapper =
                                new UnityScriptPropertyBag(scopedPropertyBag))
                        {
                            // The descriptor must be filled in before execution, because the
                            // script reads its inputs from it and leaves MemberIDs on it.
                            script.WorkItem = workItem;
                            script.SessionPropertyBag = sessionPropBagWrapper;
                            script.ScopedPropertyBag = scopedPropBagWrapper;

                            UnityScriptServices.LegacyExecuteScript(session, dataObject.approvalrolesourceid,
                                script);
                            results = script.MemberIDs;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Wrapped exceptions are unwound to the innermost one, so
                // ApprovalRoleScriptExecuteException carries the script's root failure.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                throw new ApprovalRoleScriptExecuteException(this, ex);
            }

            // Each returned ID must resolve to a user; an unknown ID throws, and repeated IDs are
            // kept once.
            foreach (var result in results)
            {
                var user = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(DataSourceName, result);
                if (user != null)
                {
                    if (!users.ContainsKey(user.ID))
                    {
                        users.Add(user.ID, user);
                    }
                }
                else
                {
                    throw new ApprovalRoleNoMembersException(this);
                }
            }

            return new CoreObjectList<IUserInfo>(users.Values);
        }

        public long ID => dataObject.approvalrolenum;

        public string Name => dataObject.approvalrolename;

        /// <summary>
        /// The stored source value is cast through int into the enum; a value with no matching
        /// member reaches the default branch in GetUsersInfo and throws.
        /// </summary>
        public ApprovalRoleSourceType RoleSource => (ApprovalRoleSourceType)(int)dataObject.approvalrolesource;

        /// <summary>
        /// Set lazily by GetUsersFromSQL but publicly settable, so a value assigned beforehand
        /// skips the database load.
        /// </summary>
        public IExternalConfigSQL ExternalConfigSQL { get; set; }

        public bool ErrorIfNoUsers
        {
            get
            {
                // True when ErrorIfEmpty is set, or when the role is SQL-based and
                // UseErrorRoleIfEmpty is not set. For example, an SQL role with no flags errors
                // when empty, but one with UseErrorRoleIfEmpty does not.
                var retVal = FlagUtility.IsFlagSet<ApprovalRoleFlags>(dataObject.flags, ApprovalRoleFlags.ErrorIfEmpty) ||
                             (!FlagUtility.IsFlagSet<ApprovalRoleFlags>(dataObject.flags, ApprovalRoleFlags.UseErrorRoleIfEmpty) &&
                              RoleSource == ApprovalRoleSourceType.SQL);
                return retVal;
            }
        }

        /// <summary>
        /// Produces text such as 12 'Managers' for traces and messages.
        /// </summary>
        public override string ToString()
        {
            return $"{ID} '{Name}'";
        }
    }
}
