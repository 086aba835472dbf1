using System;
using System.Text;

using Meldanix.Core.Collaboration;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Types;

using Meldanix;

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Class that has the capability to search across workspaces in the collaboration data service.
    /// </summary>
    /// \~
    public class WorkspaceSearch
    {
        /// <summary>
        /// Class constructor. 
        /// </summary>
        /// <param name="session">The Session object associated with the current user.</param>
        public WorkspaceSearch(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Search the workspaces based on the specified options.
        /// </summary>
        /// <param name="options">Options that filter the search.</param>
        /// <returns></returns>
        public WorkspaceList Search(WorkspaceSearchOptions options)
        {
            WorkspaceSearchAttributeList attributes = options.WorkspaceSearchAttributes;
            
            bool isManagerAdmin = _session.User.IsManagerOrAdministrator;

            StringBuilder sql = new StringBuilder(128);
            // ws is the only table whose columns are returned. The other tables only filter the
            // result.
            sql.Append("select ws.* from dranerel.cbworkspace ws");

            // Users who are not managers or administrators only see workspaces where they have a
            // membership row.
            if (!isManagerAdmin)
            {
                sql.AppendFormat(", dranerel.cbwksusers users");
            }

            if (attributes.Count > 0)
            {
                // The attribute table is named from TemplateId, with a negative value taken as 0
                // as in the clamp below.
                sql.AppendFormat(", dranerel.cbworkspace{0} wst", options.TemplateId < 0 ? 0 : options.TemplateId);
            }

            if (options.TemplateId < 0)
            {
                // A negative template ID is searched as template 0, and this changes the caller's
                // options object.
                options.TemplateId = 0;
            }

            sql.AppendFormat(" where ws.wkstemplatenum = {0}", options.TemplateId);

            if (!isManagerAdmin)
            {
                sql.AppendFormat(" and users.usernum = {0} and users.workspacenum = ws.workspacenum", _session.User.ID);
            }

            // Active filters on ws.active = 0 and Inactive on ws.active = 1. Setting both matches
            // nothing.
            if (options.Active)
            {
                sql.Append(" and ws.active = 0");
            }

            if (options.Inactive)
            {
                sql.Append(" and ws.active = 1");
            }

            if (attributes.Count > 0)
            {
                // The criteria are wrapped in parentheses so that an "or" connector stays inside
                // the attribute filter.
                sql.Append(" and ws.workspacenum = wst.workspacenum and (");
                for (int i = 0; i < attributes.Count; i++)
                {
                    WorkspaceSearchAttribute attr = attributes[i];
                    long attrId = attr.AttributeValue.ID;

                    string @operator = "=";
                    string connector = "and";

                    switch (attr.Operator)
                    {
                        case Operator.Equal:
                            @operator = "=";
                            break;
                        case Operator.GreaterThan:
                            @operator = ">";
                            break;
                        case Operator.GreaterThanEqual:
                            @operator = ">=";
                            break;
                        case Operator.LessThan:
                            @operator = "<";
                            break;
                        case Operator.LessThanEqual:
                            @operator = "<=";
                            break;
                        case Operator.Like:
                            @operator = "like";
                            break;
                    }

                    // An attribute's connector joins it to the next criterion, so the last
                    // attribute's connector is never used.
                    switch (attr.Connector)
                    {
                        case Connector.And:
                            connector = "and";
                            break;
                        case Connector.Or:
                            connector = "or";
                            break;
                    }

                    sql.AppendFormat(" wst.attr{0} {1} ", attrId, @operator);

                    if (Operator.Like == attr.Operator)
                    {
                        DatabaseProperties dbProperties = OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName);
                        sql.Append(DBUtils.GetLikeClause(dbProperties, attr.AttributeValue.Value, DBUtils.LikeClauseOptions.BeginsWith));
                    }
                    else
                    {
                        string result = DBUtils.GetSQLValue(OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName), (object)attr.AttributeValue.Value);

                        // The parsed date is formatted again for the database instead of using the
                        // quoted string. Text that does not parse is used as quoted.
                        if (attr.AttributeValue.Attribute.DataType == AttributeDataType.DateTime)
                        {
                            string unquoted = result.Trim(new char[] { '\'' });
                            DateTime parsedDate;
                            if (DateTime.TryParse(unquoted, out parsedDate))
                            {
                                sql.Append(FormatDateString(unquoted));
                            }
                            else
                            {
                                sql.Append(result);
                            }
                        }
                        else
                        {
                            sql.Append(result);
                        }

                    }

                    if (i < attributes.Count - 1)
                    {
                        sql.AppendFormat(" {0}", connector);
                    }
                }

                sql.Append(" )");
            }

            sql.Append(" order by ws.workspacename");

            Data.WorkspaceTemplate tmpl = CollaborationGlobals.GetWorkspaceTemplates(_session.DataSourceName).Find(options.TemplateId);

            Logger.LogSearch(_session, tmpl, options.Active, attributes.Count > 0);

            Data.DataAccess da = new Data.DataAccess(_session);

            return da.SearchWorkspaces(sql.ToString());
        }

        /// <summary>
        ///  This function fixes the issue with searching a date on the workspace searcher page
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string FormatDateString(string value)
        {
            // only convert when the string actually is a date, e.g. not for a text like "My  today".
            DateTime dateTime;        
            if (DateTime.TryParse(value, out dateTime))
            {
                // The "G" format in the invariant culture gives output like "4/28/2007 1:28:00
                // PM". The Oracle pattern is chosen according to whether that output contains AM
                // or PM.
                value = dateTime.ToString("G", System.Globalization.CultureInfo.InvariantCulture);

                if (OnBaseDatabase.GetDatabaseProvider(_session.DataSourceName) == DatabaseProvider.Oracle)
                {
                    if (StringUtils.Contains(value, @"AM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        value = String.Format("to_date('{0}','mm/dd/yyyy:hh:mi:ssam')", value);
                    }
                    else if (StringUtils.Contains(value, @"PM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        value = String.Format("to_date('{0}','mm/dd/yyyy:hh:mi:sspm')", value);
                    }
                    else
                    {
                        value = String.Format("to_date('{0}','mm/dd/yyyy:hh24:mi:ss')", value);
                    }
                }
                else
                {
                    // Providers other than Oracle receive the formatted date as a quoted literal.
                    value = String.Format("'{0}'", value);
                }
            }
            // Values that do not parse as dates are returned unchanged.
            return value;
        }

        /// <summary>
        /// Search operators
        /// </summary>
        public enum Operator
        {
            /// <summary>
            /// Equal
            /// </summary>
            Equal,
            /// <summary>
            /// GreaterThan
            /// </summary>
            GreaterThan,
            /// <summary>
            /// GreaterThanEqual
            /// </summary>
            GreaterThanEqual,
            /// <summary>
            /// LessThan
            /// </summary>
            LessThan,
            /// <summary>
            /// LessThanEqual
            /// </summary>
            LessThanEqual,
            /// <summary>
            /// Querying on a field using the like operator. For example,
            /// to query on Documents with a Document Date greater than 4/29/2007, use the GreaterThanEqual.
            /// To query on Documents with a Document Date in 2007, use the condition to GreaterThanEqual days 1/1/2007,
            /// AND the GreaterThanEqual condition days 1/1/2008 OR the Like condition days 2007. 
            /// The Like condition is for the year containing 2007.
            /// Use the Like operator when querying on a document type with a Document Date field and the day is not known. 
            /// The Document Date field is actually a date-time field and if the day passed to the query notes were 4/28/2007, 
            /// and the document date and time were 4/28/2007 01:28 PM, it would return 0 documents.
            /// Oracle only:  The Like operator is mapped to Oracle as "%query%"
            /// SQL only:  The Like operator is mapped to SQL as "query%"
            /// </summary>
            Like
           };

        /// <summary>
        /// Search connectors
        /// </summary>
        public enum Connector
        {
            /// <summary>
            /// And
            /// </summary>
            And,
            /// <summary>
            /// Or
            /// </summary>
            Or
        }

        private Session _session;
    }
}
