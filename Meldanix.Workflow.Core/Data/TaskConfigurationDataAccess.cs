/*
 * Reads and writes the stored configuration of workflow tasks, which are actions and rules. That
 * configuration covers property rows, XML configuration kept as ordered text segments,
 * keyword-type links, ad hoc portfolio relations and panel fields, plus lookup maps for queue
 * states and keyword types. Most reads come in pairs: one filters by a scope and sub-scope, and
 * the other loads every row and groups it by ScopeAndSubScope. The generic methods choose the
 * action or the rule query by comparing the type argument with typeof. Each write or delete opens
 * its own database context and enlists it in the caller's TransactionScope, so the caller decides
 * whether the steps commit together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Registered as a singleton. The class has no instance fields, and all of its queries are
    /// static readonly objects built once, so one instance serves every caller.
    /// </summary>
    [Meldanix.Workflow.Shared.DependencyInjectedSingleton(typeof(TaskConfigurationDataAccess))]
    internal class TaskConfigurationDataAccess : DataAccessBase
    {
        public TaskConfigurationDataAccess() : base()
        {
        }

        #region Task: Properties

        /// <summary>
        /// Joins each action property to its action. The first parameter is matched against SCOPE.
        /// The second is matched against SUBSCOPE, but rows whose SUBSCOPE is 0 or null also
        /// qualify. The parameter order is scope, then sub-scope, which is the order of the values
        /// passed when the query runs.
        /// </summary>
        private static readonly IQuery _getActionPropertiesByScopeQuery = Select
            .From<actionprops>()
            .InnerJoin<action>().On.Column(actionprops.Columns.ACTIONNUM).Equals.Column(action.Columns.ACTIONNUM)
            .Where.Column(action.Columns.SCOPE).Equals.Value
            .And.BeginScope
                .Column(action.Columns.SUBSCOPE).Equals.Value
                .Or.Column(action.Columns.SUBSCOPE).Equals.ConstantValue(0)
                .Or.Column(action.Columns.SUBSCOPE).Is.Null
            .EndScope
            .EndQuery;

        /// <summary>
        /// Rule counterpart of the action query above, with the same parameter order and the same
        /// rule that a 0 or null SUBSCOPE also qualifies.
        /// </summary>
        private static readonly IQuery _getRulePropertiesByScopeQuery = Select
            .From<ruleprops>()
            .InnerJoin<ruletable>().On.Column(ruleprops.Columns.RULENUM).Equals.Column(ruletable.Columns.RULENUM)
            .Where.Column(ruletable.Columns.SCOPE).Equals.Value
            .And.BeginScope
                .Column(ruletable.Columns.SUBSCOPE).Equals.Value
                .Or.Column(ruletable.Columns.SUBSCOPE).Equals.ConstantValue(0)
                .Or.Column(ruletable.Columns.SUBSCOPE).Is.Null
            .EndScope
            .EndQuery;

        /// <summary>
        /// Returns property rows for one scope, plus those with a 0 or null sub-scope. Pass
        /// actionprops to read action properties. Any other type argument runs the rule query, so
        /// it should be ruleprops for the extraction below to find its part.
        /// </summary>
        public IEnumerable<Tpropsdataobject> GetTaskPropertiesInScope<Tpropsdataobject>(string dataSourceName, ScopeAndSubScope scope) where Tpropsdataobject : DataObject
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.DoNotVerify(scope);

            var query = typeof(Tpropsdataobject) == typeof(actionprops) ? _getActionPropertiesByScopeQuery : _getRulePropertiesByScopeQuery;

            List<Tpropsdataobject> result = new List<Tpropsdataobject>();

            // Each call opens a fresh context on the named data source. The array supplies the
            // scope and sub-scope parameters in query order.
            var queryResult = NewDatabaseContext(dataSourceName).Execute(query, new object[] { scope.Scope, scope.SubScope });
            foreach (AggregateDataObject aggregateDo in queryResult)
            {
                // Each result row is an aggregate of the joined tables, and only the property part
                // is kept. When nothing matches, an empty list is returned.
                result.Add(aggregateDo.GetDataObject<Tpropsdataobject>());
            }

            return result;
        }

        /// <summary>
        /// Has no WHERE clause, so the whole property table is read. It selects the action's SCOPE
        /// and SUBSCOPE alongside the property columns so that each row can be grouped by scope.
        /// </summary>
        private static readonly IQuery _getActionPropertiesIncludeScopeQuery = Select
            .Columns(actionprops.Columns.All, action.Columns.SCOPE, action.Columns.SUBSCOPE)
            .From<actionprops>()
            .InnerJoin<action>().On.Column(actionprops.Columns.ACTIONNUM).Equals.Column(action.Columns.ACTIONNUM)
            .EndQuery;

        private static readonly IQuery _getRulePropertiesIncludeScopeQuery = Select
            .Columns(ruleprops.Columns.All, ruletable.Columns.SCOPE, ruletable.Columns.SUBSCOPE)
            .From<ruleprops>()
            .InnerJoin<ruletable>().On.Column(ruleprops.Columns.RULENUM).Equals.Column(ruletable.Columns.RULENUM)
            .EndQuery;

        /// <summary>
        /// Loads every property row and buckets it by the owning task's scope and sub-scope. For
        /// example, action properties of actions in (3,1) and (3,0) land under two separate keys.
        /// </summary>
        public Dictionary<ScopeAndSubScope, List<Tpropsdataobject>> GetTaskProperties<Tpropsdataobject>(string dataSourceName) where Tpropsdataobject : DataObject
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var query = typeof(Tpropsdataobject) == typeof(actionprops) ? _getActionPropertiesIncludeScopeQuery : _getRulePropertiesIncludeScopeQuery;

            var queryResult = NewDatabaseContext(dataSourceName).Execute(query);

            var taskProperties = new Dictionary<ScopeAndSubScope, List<Tpropsdataobject>>();
            foreach (AggregateDataObject row in queryResult)
            {
                long scope, subScope;

                // The scope columns sit in the joined action or rule part of the aggregate, so the
                // part to read depends on which query ran.
                if (typeof(Tpropsdataobject) == typeof(actionprops))
                {
                    var actionDo = row.GetDataObject<action>();
                    scope = actionDo.scope;
                    subScope = actionDo.subscope;
                }
                else
                {
                    var ruleDo = row.GetDataObject<ruletable>();
                    scope = ruleDo.scope;
                    subScope = ruleDo.subscope;
                }

                var currentScopeAndSubScope = new ScopeAndSubScope(scope, subScope);

                // Creates the list for a scope the first time that scope is seen, then appends to
                // it for later rows.
                if (!taskProperties.TryGetValue(currentScopeAndSubScope, out List<Tpropsdataobject> taskPropertiesForScope))
                {
                    taskPropertiesForScope = new List<Tpropsdataobject>();
                    taskProperties.Add(currentScopeAndSubScope, taskPropertiesForScope);
                }

                taskPropertiesForScope.Add(row.GetDataObject<Tpropsdataobject>());
            }

            return taskProperties;
        }

        /// <summary>
        /// Removes every property row of one action. It is used only when an action's configuration
        /// is deleted.
        /// </summary>
        private static readonly IModifierQuery<actionprops> _deleteActionPropsByActionId = Meldanix.Data.Delete<actionprops>.
            Where.Column(actionprops.Columns.ACTIONNUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery<wfactioncfg> _deleteActionXmlByActionId = Meldanix.Data.Delete<wfactioncfg>.
            Where.Column(wfactioncfg.Columns.ACTIONNUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery<actionxkeytype> _deleteActionRelatedKeywordsByActionId = Meldanix.Data.Delete<actionxkeytype>.
            Where.Column(actionxkeytype.Columns.ACTIONNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Panel fields are keyed by PANELNUM, which holds the action number, so this clears the
        /// fields stored for that action.
        /// </summary>
        private static readonly IModifierQuery<panelfield> _deleteAutoGeneratedUserFormFieldsByActionId = Meldanix.Data.Delete<panelfield>.
            Where.Column(panelfield.Columns.PANELNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Deletes everything stored for one action: its ad hoc portfolio relation, properties, XML
        /// segments, keyword-type links and panel fields. All of it runs on the caller's
        /// transaction.
        /// </summary>
        public void DeleteActionConfiguration(TransactionScope transaction, long actionId)
        {
            var dbContext = NewDatabaseContext(transaction.DataSourceName);
            dbContext.UseTransaction(transaction.Transaction);

            // Must run before the property rows are deleted, because the relation id is read from
            // one of those rows. Reversed, the lookup finds nothing and the relation stays behind.
            if (TryGetTaskAdHocPortfolioRelationID<actionprops>(transaction, actionId, out long relationId))
            {
                DeletePortfolioRelation(transaction, relationId);
            }

            dbContext.Execute(_deleteActionPropsByActionId, actionId);
            dbContext.Execute(_deleteActionXmlByActionId, actionId);
            dbContext.Execute(_deleteActionRelatedKeywordsByActionId, actionId);
            dbContext.Execute(_deleteAutoGeneratedUserFormFieldsByActionId, actionId);
        }

        private static readonly IModifierQuery<ruleprops> _deleteRulePropsByRuleId = Meldanix.Data.Delete<ruleprops>.
            Where.Column(ruleprops.Columns.RULENUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery<wfrulecfg> _deleteRuleXmlByRuleId = Meldanix.Data.Delete<wfrulecfg>.
            Where.Column(wfrulecfg.Columns.RULENUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery<rulexkeytype> _deleteRuleRelatedKeywordsByRuleId = Meldanix.Data.Delete<rulexkeytype>.
            Where.Column(rulexkeytype.Columns.RULENUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Same sequence as the action delete, but there is no panel-field step, because panel
        /// fields are stored only against actions.
        /// </summary>
        public void DeleteRuleConfiguration(TransactionScope transaction, long ruleId)
        {
            var dbContext = NewDatabaseContext(transaction.DataSourceName);
            dbContext.UseTransaction(transaction.Transaction);

            // Runs before the rule properties are deleted, because the relation id is stored in
            // one of those rows.
            if (TryGetTaskAdHocPortfolioRelationID<ruleprops>(transaction, ruleId, out long relationId))
            {
                DeletePortfolioRelation(transaction, relationId);
            }

            dbContext.Execute(_deleteRulePropsByRuleId, ruleId);
            dbContext.Execute(_deleteRuleXmlByRuleId, ruleId);
            dbContext.Execute(_deleteRuleRelatedKeywordsByRuleId, ruleId);
        }

        private static readonly IModifierQuery<portfoliorelmapping> _deletePortfolioRelMappingsByRelationId = Meldanix.Data.Delete<portfoliorelmapping>.
            Where.Column(portfoliorelmapping.Columns.PORTFOLIORELNUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery<portfolioxrelations> _deletePortfolioTypeLinksByRelationId = Meldanix.Data.Delete<portfolioxrelations>.
            Where.Column(portfolioxrelations.Columns.PORTFOLIORELNUM).Equals.Value.
            EndQuery;

        private static readonly IModifierQuery<portfoliorelation> _deletePortfolioRelByRelationId = Meldanix.Data.Delete<portfoliorelation>.
            Where.Column(portfoliorelation.Columns.PORTFOLIORELNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Removes one portfolio relation together with its mapping rows and type links.
        /// </summary>
        public void DeletePortfolioRelation(TransactionScope transaction, long relationId)
        {
            var dbContext = NewDatabaseContext(transaction.DataSourceName);
            dbContext.UseTransaction(transaction.Transaction);

            // The rows that refer to the relation number are removed before the relation row
            // itself, so no mapping or link is left naming a relation that no longer exists.
            dbContext.Execute(_deletePortfolioRelMappingsByRelationId, relationId);
            dbContext.Execute(_deletePortfolioTypeLinksByRelationId, relationId);
            dbContext.Execute(_deletePortfolioRelByRelationId, relationId);
        }

        /// <summary>
        /// Finds the single property row that stores the ad hoc portfolio relation id of an action,
        /// under the fixed property name. The id is kept as text in the property value.
        /// </summary>
        private static readonly IQuery _getActionAdHocPortfolioRelationIdQuery = Select
            .From<actionprops>()
            .Where.Column(actionprops.Columns.ACTIONNUM).Equals.Value
            .And.Column(actionprops.Columns.PROPERTYNAME).Equals.ConstantValue("WF_Related_AdHocPortfolioRelationID")
            .EndQuery;

        private static readonly IQuery _getRuleAdHocPortfolioRelationIdQuery = Select
            .From<ruleprops>()
            .Where.Column(ruleprops.Columns.RULENUM).Equals.Value
            .And.Column(ruleprops.Columns.PROPERTYNAME).Equals.ConstantValue("WF_Related_AdHocPortfolioRelationID")
            .EndQuery;

        /// <summary>
        /// Returns true only when a matching property row exists and its value parses as a long. A
        /// missing row, or a value such as "abc", returns false with the output set to 0 or to what
        /// TryParse leaves.
        /// </summary>
        private bool TryGetTaskAdHocPortfolioRelationID<Tdataobject>(TransactionScope transaction, long actionOrRuleId, out long portfolioRelationId) where Tdataobject : DataObject, new()
        {
            var dbContext = NewDatabaseContext(transaction.DataSourceName);
            dbContext.UseTransaction(transaction.Transaction);

            // The out parameter must be assigned on every path, and 0 is its result when no row is
            // found.
            portfolioRelationId = 0;

            Tdataobject taskProperties;
            if (typeof(Tdataobject) == typeof(actionprops))
            {
                // Only the first matching row is used. Any further row with the same property name
                // is ignored.
                taskProperties = dbContext.Execute(_getActionAdHocPortfolioRelationIdQuery, actionOrRuleId).Select(o => o.GetDataObject<Tdataobject>()).FirstOrDefault();
            }
            else
            {
                taskProperties = dbContext.Execute(_getRuleAdHocPortfolioRelationIdQuery, actionOrRuleId).Select(o => o.GetDataObject<Tdataobject>()).FirstOrDefault();
            }

            // The type checks pick the right property column. A type argument that is neither
            // actionprops nor ruleprops falls through to false.
            if (taskProperties != null)
            {
                if (taskProperties is actionprops actionPropsDO)
                {
                    return long.TryParse(actionPropsDO.propertyvalue, out portfolioRelationId);
                }

                if (taskProperties is ruleprops rulePropsDO)
                {
                    return long.TryParse(rulePropsDO.propertyvalue, out portfolioRelationId);
                }
            }

            return false;
        }

        #endregion

        #region Task: Configuration XML

        /// <summary>
        /// Selects each action's XML segments with the action's scope columns, using the same scope
        /// filter as the property query. It orders by SEQNUM, although the segments are sorted
        /// again before they are joined.
        /// </summary>
        private static readonly IQuery _getActionXmlConfigurationQuery = Select
            .Columns(wfactioncfg.Columns.All, action.Columns.SCOPE, action.Columns.SUBSCOPE)
            .From<wfactioncfg>()
            .InnerJoin<action>().On.Column(wfactioncfg.Columns.ACTIONNUM).Equals.Column(action.Columns.ACTIONNUM)
            .Where.Column(action.Columns.SCOPE).Equals.Value
            .And.BeginScope
                .Column(action.Columns.SUBSCOPE).Equals.Value
                .Or.Column(action.Columns.SUBSCOPE).Equals.ConstantValue(0)
                .Or.Column(action.Columns.SUBSCOPE).Is.Null
            .EndScope
            .OrderAscendingBy.Column(wfactioncfg.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Rule counterpart of the scoped action XML query.
        /// </summary>
        private static readonly IQuery _getRuleXmlConfigurationQuery = Select
            .Columns(wfrulecfg.Columns.All, ruletable.Columns.SCOPE, ruletable.Columns.SUBSCOPE)
            .From<wfrulecfg>()
            .InnerJoin<ruletable>().On.Column(wfrulecfg.Columns.RULENUM).Equals.Column(ruletable.Columns.RULENUM)
            .Where.Column(ruletable.Columns.SCOPE).Equals.Value
            .And.BeginScope
                .Column(ruletable.Columns.SUBSCOPE).Equals.Value
                .Or.Column(ruletable.Columns.SUBSCOPE).Equals.ConstantValue(0)
                .Or.Column(ruletable.Columns.SUBSCOPE).Is.Null
            .EndScope
            .OrderAscendingBy.Column(wfrulecfg.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns task id mapped to compressed, reassembled XML for one scope. Here the action
        /// query is chosen by comparing with action, not wfactioncfg. Any other type argument reads
        /// rule XML.
        /// </summary>
        public Dictionary<long, byte[]> GetTaskCompressedXmlConfiguration<Tdataobject>(string dataSourceName, ScopeAndSubScope scope)
        {
            var query = typeof(Tdataobject) == typeof(action) ? _getActionXmlConfigurationQuery : _getRuleXmlConfigurationQuery;

            // The context is captured by the lambda, so the data reader is opened inside
            // ExecuteTaskXmlConfigurationQuery, which also disposes it.
            var ctx = NewDatabaseContext(dataSourceName);
            // The filtered query also returns rows whose sub-scope is 0 or null. These group under
            // their own ScopeAndSubScope key, not under the requested one. All groups returned by
            // the query are merged, so those rows are kept alongside the requested scope's rows.
            var dict = CreateScope2TaskId2XmlConfiguration(ExecuteTaskXmlConfigurationQuery(() => ctx.ExecuteDataReader(query, scope.Scope, scope.SubScope)));
            // When no row matches, an empty dictionary is returned rather than null.
            return dict.Values.SelectMany(o => o).ToDictionary(o => o.Key, o => o.Value);
        }

        /// <summary>
        /// Reads every action's XML segments, with no scope filter, so they can be grouped by
        /// scope.
        /// </summary>
        private static readonly IQuery _getActionXmlConfigurationIncludeScopeQuery = Select
            .Columns(wfactioncfg.Columns.All, action.Columns.SCOPE, action.Columns.SUBSCOPE)
            .From<wfactioncfg>()
            .InnerJoin<action>().On.Column(wfactioncfg.Columns.ACTIONNUM).Equals.Column(action.Columns.ACTIONNUM)
            .OrderAscendingBy.Column(wfactioncfg.Columns.SEQNUM)
            .EndQuery;

        private static readonly IQuery _getRuleXmlConfigurationIncludeScopeQuery = Select
            .Columns(wfrulecfg.Columns.All, ruletable.Columns.SCOPE, ruletable.Columns.SUBSCOPE)
            .From<wfrulecfg>()
            .InnerJoin<ruletable>().On.Column(wfrulecfg.Columns.RULENUM).Equals.Column(ruletable.Columns.RULENUM)
            .OrderAscendingBy.Column(wfrulecfg.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Builds the full map of scope to task id to compressed XML. It is told apart from the
        /// scoped overload only by having no scope argument.
        /// </summary>
        public Dictionary<ScopeAndSubScope, Dictionary<long, byte[]>> GetTaskCompressedXmlConfiguration<Tdataobject>(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var query = typeof(Tdataobject) == typeof(action) ? _getActionXmlConfigurationIncludeScopeQuery : _getRuleXmlConfigurationIncludeScopeQuery;

            var ctx = NewDatabaseContext(dataSourceName);
            return CreateScope2TaskId2XmlConfiguration(ExecuteTaskXmlConfigurationQuery(() => ctx.ExecuteDataReader(query)));
        }

        /// <summary>
        /// Reads XML segment rows through a forward-only reader and copies them into a list, so
        /// they survive the reader being disposed. The delegate lets this method own the reader's
        /// lifetime.
        /// </summary>
        private static IEnumerable<TaskXmlConfiguration> ExecuteTaskXmlConfigurationQuery(Func<IDisposableResults> fnExecuteQuery)
        {
            Guard.VerifyArgumentNotNull(fnExecuteQuery, "fnExecuteQuery");

            var result = new List<TaskXmlConfiguration>();
            // The using block disposes the reader even if reading a column throws.
            using (IDisposableResults reg = fnExecuteQuery())
            {
                // If any of the five columns is missing from the result, no row is read and an
                // empty list is returned.
                if (TryGetXmlColumnOrdinals(
                    reader: reg,
                    taskIdOrdinal: out int taskIdOrdinal,
                    configXmlOrdinal: out int configXmlOrdinal,
                    sequenceOrdinal: out int sequenceOrdinal,
                    scopeOrdinal: out int scopeOrdinal,
                    subScopeOrdinal: out int subScopeOrdinal))
                {
                    while (reg.MoveNext())
                    {
                        // Columns are read by the ordinals resolved once above, not looked up by
                        // name on every row.
                        long taskId = reg.DataRecord.GetInt64(taskIdOrdinal);
                        string xmlPart = reg.DataRecord.GetString(configXmlOrdinal);
                        long sequence = reg.DataRecord.GetInt64(sequenceOrdinal);
                        long scope = reg.DataRecord.GetInt64(scopeOrdinal);
                        // The scoped query admits rows whose sub-scope is null. GetInt64 reads a
                        // null sub-scope as 0, which likewise applies to every sub-scope.
                        long subScope = reg.DataRecord.GetInt64(subScopeOrdinal);

                        // Each segment keeps its task, its sequence and its scope, because
                        // CreateScope2TaskId2XmlConfiguration later groups on scope and task and
                        // reorders by sequence.
                        result.Add(new TaskXmlConfiguration(taskId: taskId, xmlPart: xmlPart, sequence: sequence, scope: new ScopeAndSubScope(scope, subScope)));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps column names to ordinals without regard to case. Returns true as soon as all five
        /// are known, so a repeated name after that point is never seen.
        /// </summary>
        private static bool TryGetXmlColumnOrdinals(IDisposableResults reader, out int taskIdOrdinal, out int configXmlOrdinal, out int sequenceOrdinal, out int scopeOrdinal, out int subScopeOrdinal)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            // The value -1 marks a column not yet found. It stays -1 for any column absent from
            // the reader, and the method then returns false.
            taskIdOrdinal = -1;
            configXmlOrdinal = -1;
            sequenceOrdinal = -1;
            scopeOrdinal = -1;
            subScopeOrdinal = -1;

            for (int iFld = 0; iFld < reader.FieldCount; iFld++)
            {
                string name = reader.GetName(iFld);
                // Both the action and the rule id column feed the same task-id slot, so one reader
                // works for either table. If both names appeared, the later one would win.
                if (string.Equals(name, "actionnum", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "rulenum", StringComparison.OrdinalIgnoreCase))
                {
                    taskIdOrdinal = iFld;
                }
                else if (string.Equals(name, "configxml", StringComparison.OrdinalIgnoreCase))
                {
                    configXmlOrdinal = iFld;
                }
                else if (string.Equals(name, "seqnum", StringComparison.OrdinalIgnoreCase))
                {
                    sequenceOrdinal = iFld;
                }
                else if (string.Equals(name, "scope", StringComparison.OrdinalIgnoreCase))
                {
                    scopeOrdinal = iFld;
                }
                else if (string.Equals(name, "subscope", StringComparison.OrdinalIgnoreCase))
                {
                    subScopeOrdinal = iFld;
                }

                // Checked after every column, so the scan stops early. For example, with the five
                // columns at positions 0 to 4 it returns during the fifth pass.
                if (taskIdOrdinal != -1 && configXmlOrdinal != -1 && sequenceOrdinal != -1 && scopeOrdinal != -1 && subScopeOrdinal != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// One stored XML segment in memory: which task it belongs to, its text, its position in
        /// the sequence, and its scope.
        /// </summary>
        private class TaskXmlConfiguration
        {
            public TaskXmlConfiguration(long taskId, string xmlPart, long sequence, ScopeAndSubScope scope)
            {
                TaskId = taskId;
                XmlPart = xmlPart;
                Sequence = sequence;
                Scope = scope;
            }

            public long TaskId { get; }

            public string XmlPart { get; }

            public long Sequence { get; }

            public ScopeAndSubScope Scope { get; }
        }

        /// <summary>
        /// Rebuilds each task's XML by grouping segments by scope, then by task id, joining the
        /// text in sequence order, and compressing the result.
        /// </summary>
        private static Dictionary<ScopeAndSubScope, Dictionary<long, byte[]>> CreateScope2TaskId2XmlConfiguration(IEnumerable<TaskXmlConfiguration> rowList)
        {
            Guard.VerifyArgumentNotNull(rowList, "rowList");

            var result = new Dictionary<ScopeAndSubScope, Dictionary<long, byte[]>>();

            // GroupBy yields each scope key once, so the TryGetValue branch always creates a new
            // inner dictionary here.
            foreach (var scopeGrp in rowList.GroupBy(o => o.Scope))
            {
                if (!result.TryGetValue(scopeGrp.Key, out Dictionary<long, byte[]> scopeTaskIdXmlConfiguration))
                {
                    scopeTaskIdXmlConfiguration = new Dictionary<long, byte[]>();
                    result.Add(scopeGrp.Key, scopeTaskIdXmlConfiguration);
                }

                foreach (var taskGrp in scopeGrp.GroupBy(o => o.TaskId))
                {
                    var sb = new StringBuilder();
                    // Sorting on Sequence restores the saved order. For example, rows (seq 1, "b")
                    // and (seq 0, "a") for task 7 join to "ab".
                    foreach (var row in taskGrp.OrderBy(o => o.Sequence))
                    {
                        sb.Append(row.XmlPart);
                    }

                    // The stored value is the compressed form of the joined string, not the raw
                    // XML.
                    scopeTaskIdXmlConfiguration[taskGrp.Key] = WFCompressUtils.Compress(sb.ToString());
                }
            }

            return result;
        }

        private static readonly IModifierQuery<wfactioncfg> _deleteActionXml = Meldanix.Data.Delete<wfactioncfg>.
            Where.Column(wfactioncfg.Columns.ACTIONNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Replaces an action's XML configuration. Old segments are deleted first. The text is then
        /// cut into segments by the workflow utility, with 64000 as the size argument, and each
        /// segment is inserted with an increasing sequence number.
        /// </summary>
        public bool SaveActionXmlConfiguration(TransactionScope transaction, long actionId, string xmlConfig)
        {
            // Deletion comes before the empty check, so passing null or "" clears the stored
            // configuration and returns true.
            DeleteActionXmlConfiguration(transaction, actionId);
            if (string.IsNullOrEmpty(xmlConfig))
            {
                return true;
            }

            bool success = true;
            var ctx = NewDatabaseContext(transaction.DataSourceName);
            ctx.UseTransaction(transaction.Transaction);

            // Sequence numbers start at 0 and rise by one per segment. Three segments are stored
            // as 0, 1 and 2, the order the readers sort by.
            long seq = 0;
            foreach (string seg in WorkflowUtils.CutStringIntoSegmentsNotAtSpaces(xmlConfig, 64000))
            {
                var xmlTable = new wfactioncfg();
                xmlTable.actionnum = actionId;
                xmlTable.configxml = seg;
                xmlTable.flags = 0;
                xmlTable.seqnum = seq++;
                // Stops at the first failed insert and returns false. Segments already inserted
                // stay in the caller's transaction, so the caller decides whether to roll back.
                success = ctx.Insert(xmlTable);
                if (!success)
                {
                    break;
                }
            }

            return success;
        }

        private static readonly IModifierQuery<wfrulecfg> _deleteRuleXml = Meldanix.Data.Delete<wfrulecfg>.
            Where.Column(wfrulecfg.Columns.RULENUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Rule counterpart of SaveActionXmlConfiguration, with the same order: delete first,
        /// return true on empty input, number segments from 0, and stop on the first failed insert.
        /// </summary>
        public bool SaveRuleXmlConfiguration(TransactionScope transaction, long ruleId, string xmlConfig)
        {
            DeleteRuleXmlConfiguration(transaction, ruleId);
            if (string.IsNullOrEmpty(xmlConfig))
            {
                return true;
            }

            bool success = true;
            var ctx = NewDatabaseContext(transaction.DataSourceName);
            ctx.UseTransaction(transaction.Transaction);

            long seq = 0;
            foreach (string seg in WorkflowUtils.CutStringIntoSegmentsNotAtSpaces(xmlConfig, 64000))
            {
                var xmlTable = new wfrulecfg();
                xmlTable.rulenum = ruleId;
                xmlTable.configxml = seg;
                xmlTable.flags = 0;
                xmlTable.seqnum = seq++;
                success = ctx.Insert(xmlTable);
                if (!success)
                {
                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// Clears all XML segments of one action on the caller's transaction. It is called by the
        /// save method before new segments are written.
        /// </summary>
        private void DeleteActionXmlConfiguration(TransactionScope transaction, long actionId)
        {
            var dbContext = NewDatabaseContext(transaction.DataSourceName);
            dbContext.UseTransaction(transaction.Transaction);

            dbContext.Execute(_deleteActionXml, actionId);
        }

        /// <summary>
        /// Clears all XML segments of one rule on the caller's transaction, ahead of a save.
        /// </summary>
        private void DeleteRuleXmlConfiguration(TransactionScope transaction, long ruleId)
        {
            var dbContext = NewDatabaseContext(transaction.DataSourceName);
            dbContext.UseTransaction(transaction.Transaction);

            dbContext.Execute(_deleteRuleXml, ruleId);
        }

        #endregion

        #region Task: Keyword Types

        /// <summary>
        /// Unlike the property and XML queries, this one matches SUBSCOPE exactly, so rows with a 0
        /// or null sub-scope are not included. It orders by action number, which the grouping loop
        /// depends on.
        /// </summary>
        private static readonly IQuery _getActionxKeyTypeByScopeQuery = Select
            .From<actionxkeytype>()
            .InnerJoin<action>().On.Column(actionxkeytype.Columns.ACTIONNUM).Equals.Column(action.Columns.ACTIONNUM)
            .Where.Column(action.Columns.SCOPE).Equals.Value
            .And.Column(action.Columns.SUBSCOPE).Equals.Value
            .OrderAscendingBy.Column(actionxkeytype.Columns.ACTIONNUM)
            .EndQuery;

        private static readonly IQuery _getRulexKeyTypeByScopeQuery = Select
            .From<rulexkeytype>()
            .InnerJoin<ruletable>().On.Column(rulexkeytype.Columns.RULENUM).Equals.Column(ruletable.Columns.RULENUM)
            .Where.Column(ruletable.Columns.SCOPE).Equals.Value
            .And.Column(ruletable.Columns.SUBSCOPE).Equals.Value
            .OrderAscendingBy.Column(rulexkeytype.Columns.RULENUM)
            .EndQuery;

        /// <summary>
        /// Groups the keyword-type links of the tasks in one exact scope by each link's ID. It
        /// relies on the query's ordering, so that rows with the same ID arrive one after another.
        /// </summary>
        public Dictionary<long, List<IActionOrRulexKeywordType>> GetTaskxKeyTypeInScope<Tdataobject>(string dataSourceName, ScopeAndSubScope scope) where Tdataobject : DataObject
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.DoNotVerify(scope);

            bool isActionQuery = typeof(Tdataobject) == typeof(action);

            var query = isActionQuery ? _getActionxKeyTypeByScopeQuery : _getRulexKeyTypeByScopeQuery;

            var result = new Dictionary<long, List<IActionOrRulexKeywordType>>();
            // Starts at 0, but the null-list test below still opens a new group for the first row,
            // even when that row's ID is 0.
            long currentId = 0;
            List<IActionOrRulexKeywordType> currentTaskKeywordTypeList = null;

            var queryResult = NewDatabaseContext(dataSourceName).Execute(query, new object[] { scope.Scope, scope.SubScope });
            foreach (AggregateDataObject row in queryResult)
            {
                IActionOrRulexKeywordType keywordType;
                if (isActionQuery)
                {
                    keywordType = new ActionOrRulexKeywordType<actionxkeytype>(row.GetDataObject<actionxkeytype>());
                }
                else
                {
                    keywordType = new ActionOrRulexKeywordType<rulexkeytype>(row.GetDataObject<rulexkeytype>());
                }

                // A new ID closes the current run and starts another. If the same ID came back
                // later, not next to its earlier rows, result.Add would throw on the duplicate
                // key.
                if (currentTaskKeywordTypeList == null || currentId != keywordType.ID)
                {
                    currentId = keywordType.ID;
                    currentTaskKeywordTypeList = new List<IActionOrRulexKeywordType>();
                    result.Add(currentId, currentTaskKeywordTypeList);
                }

                currentTaskKeywordTypeList.Add(keywordType);
            }

            return result;
        }

        /// <summary>
        /// Loads all action keyword-type links with the owning action's scope columns, for grouping
        /// by scope.
        /// </summary>
        private static readonly IQuery _getActionxKeyTypeIncludeScopeQuery = Select
            .Columns(actionxkeytype.Columns.All, action.Columns.SCOPE, action.Columns.SUBSCOPE)
            .From<actionxkeytype>()
            .InnerJoin<action>().On.Column(actionxkeytype.Columns.ACTIONNUM).Equals.Column(action.Columns.ACTIONNUM)
            .OrderAscendingBy.Column(actionxkeytype.Columns.ACTIONNUM)
            .EndQuery;

        /// <summary>
        /// Rule counterpart of the unfiltered action keyword-type query.
        /// </summary>
        private static readonly IQuery _getRulexKeyTypeIncludeScopeQuery = Select
            .Columns(rulexkeytype.Columns.All, ruletable.Columns.SCOPE, ruletable.Columns.SUBSCOPE)
            .From<rulexkeytype>()
            .InnerJoin<ruletable>().On.Column(rulexkeytype.Columns.RULENUM).Equals.Column(ruletable.Columns.RULENUM)
            .OrderAscendingBy.Column(rulexkeytype.Columns.RULENUM)
            .EndQuery;

        /// <summary>
        /// Builds scope to ID to keyword-type links from every row. The rows are grouped in memory,
        /// so unlike the scoped method it does not depend on row order.
        /// </summary>
        public Dictionary<ScopeAndSubScope, Dictionary<long, List<IActionOrRulexKeywordType>>> GetTaskxKeyType<Tdataobject>(string dataSourceName) where Tdataobject : DataObject
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            bool isActionQuery = typeof(Tdataobject) == typeof(action);

            var query = isActionQuery ? _getActionxKeyTypeIncludeScopeQuery : _getRulexKeyTypeIncludeScopeQuery;

            // Rows are first collected as (scope, link) pairs and grouped only after the reader
            // has been fully consumed.
            var keywordToTaskList = new List<Tuple<ScopeAndSubScope, IActionOrRulexKeywordType>>();
            var queryResult = NewDatabaseContext(dataSourceName).Execute(query);
            foreach (AggregateDataObject row in queryResult)
            {
                IActionOrRulexKeywordType keywordType;
                long scope, subScope;

                if (isActionQuery)
                {
                    keywordType = new ActionOrRulexKeywordType<actionxkeytype>(row.GetDataObject<actionxkeytype>());
                    var actionDo = row.GetDataObject<action>();
                    scope = actionDo.scope;
                    subScope = actionDo.subscope;
                }
                else
                {
                    keywordType = new ActionOrRulexKeywordType<rulexkeytype>(row.GetDataObject<rulexkeytype>());
                    var ruleDo = row.GetDataObject<ruletable>();
                    scope = ruleDo.scope;
                    subScope = ruleDo.subscope;
                }

                keywordToTaskList.Add(Tuple.Create(new ScopeAndSubScope(scope, subScope), keywordType));
            }

            var result = new Dictionary<ScopeAndSubScope, Dictionary<long, List<IActionOrRulexKeywordType>>>();

            foreach (var scopeGrp in keywordToTaskList.GroupBy(o => o.Item1))
            {
                // Within each scope, the links are grouped by ID and each group becomes its own
                // list.
                result[scopeGrp.Key] = scopeGrp.Select(o => o.Item2).GroupBy(o => o.ID).ToDictionary(o => o.Key, o => o.ToList());
            }

            return result;
        }

        /// <summary>
        /// Inserts one action keyword-type link on the caller's transaction. The OR option and the
        /// second-set option are both stored as bits in flags.
        /// </summary>
        public void AddActionxKeywordType(TransactionScope transaction, long actionId, long keywordTypeId, bool useOr, bool isSecondSet)
        {
            var actionxKeyType = new actionxkeytype();
            actionxKeyType.actionnum = actionId;
            actionxKeyType.keytypenum = keywordTypeId;
            // Each SetFlag call starts from the current flags value, so the two calls together set
            // or clear both bits independently.
            actionxKeyType.flags = actionxKeyType.flags.SetFlag(ActionOrRulexKeywordType<actionxkeytype>.Options.UseOr, useOr);
            actionxKeyType.flags = actionxKeyType.flags.SetFlag(ActionOrRulexKeywordType<actionxkeytype>.Options.SecondSet, isSecondSet);

            var dbContext = NewDatabaseContext(transaction.DataSourceName);
            dbContext.UseTransaction(transaction.Transaction);

            dbContext.Insert(actionxKeyType);
        }

        /// <summary>
        /// Inserts one link per id, all with the same options and on the same transaction. An empty
        /// sequence inserts nothing.
        /// </summary>
        public void AddActionxKeywordTypes(TransactionScope transaction, long actionId, IEnumerable<long> keywordTypeIds, bool useOr, bool isSecondSet)
        {
            foreach (long keyTypeId in keywordTypeIds)
            {
                AddActionxKeywordType(transaction, actionId, keyTypeId, useOr, isSecondSet);
            }
        }

        /// <summary>
        /// Inserts one rule keyword-type link. The second-set choice is stored in notblank rather
        /// than in flags: 2 for the second set, 1 otherwise.
        /// </summary>
        public void AddRulexKeywordType(TransactionScope transaction, long ruleId, long keywordTypeId, string keywordValue, bool useOr, bool isSecondSet)
        {
            var rulexKeyType = new rulexkeytype();
            rulexKeyType.rulenum = ruleId;
            rulexKeyType.keytypenum = keywordTypeId;
            // A null keyword value is stored as an empty string.
            rulexKeyType.keyvaluechar = keywordValue ?? string.Empty;
            rulexKeyType.flags = rulexKeyType.flags.SetFlag(ActionOrRulexKeywordType<rulexkeytype>.Options.UseOr, useOr);
            rulexKeyType.notblank = isSecondSet ? (long)2 : (long)1;

            var dbContext = NewDatabaseContext(transaction.DataSourceName);
            dbContext.UseTransaction(transaction.Transaction);

            dbContext.Insert(rulexKeyType);
        }

        /// <summary>
        /// Bulk form for rules. Each link is stored with an empty keyword value.
        /// </summary>
        public void AddRulexKeywordTypes(TransactionScope transaction, long ruleId, IEnumerable<long> keywordTypeIds, bool useOr, bool isSecondSet)
        {
            foreach (long keyTypeId in keywordTypeIds)
            {
                AddRulexKeywordType(transaction, ruleId, keyTypeId, string.Empty, useOr, isSecondSet);
            }
        }

        #endregion

        #region portfoliorelation

        /// <summary>
        /// Selects only portfolio relations whose flags include AutoCreated.
        /// </summary>
        private static readonly IQuery _getAdHocPortfolioRelationsQuery = Select
            .From<portfoliorelation>()
            .Where.Column(portfoliorelation.Columns.FLAGS).HasFlagSet.ConstantValue(Common.Core.Repository.PortfolioRelationFlags.AutoCreated)
            .EndQuery;

        /// <summary>
        /// Returns the auto-created portfolio relations keyed by relation number.
        /// </summary>
        public IReadOnlyDictionary<long, portfoliorelation> GetAdHocPortfolioRelationDataObjectMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var result = new Dictionary<long, portfoliorelation>();
            foreach (AggregateDataObject row in NewDatabaseContext(dataSourceName).Execute(_getAdHocPortfolioRelationsQuery))
            {
                var portfoliorelationDO = row.GetDataObject<portfoliorelation>();
                // Uses the indexer rather than Add, so a repeated relation number keeps the last
                // row instead of throwing.
                result[portfoliorelationDO.portfoliorelnum] = portfoliorelationDO;
            }

            return result;
        }

        /// <summary>
        /// Joins each mapping to its relation so that only mappings of auto-created relations are
        /// kept. Ordering by relation and then by sequence lets the caller group runs of rows in
        /// one pass.
        /// </summary>
        private static readonly IQuery _getAdHocPortofolioRelMappingsQuery = Select
            .From<portfoliorelmapping>()
            .InnerJoin<portfoliorelation>().On.Column(portfoliorelmapping.Columns.PORTFOLIORELNUM).Equals.Column(portfoliorelation.Columns.PORTFOLIORELNUM)
            .Where.Column(portfoliorelation.Columns.FLAGS).HasFlagSet.ConstantValue(Common.Core.Repository.PortfolioRelationFlags.AutoCreated)
            .OrderAscendingBy.Column(portfoliorelmapping.Columns.PORTFOLIORELNUM)
            .OrderAscendingBy.Column(portfoliorelmapping.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns the mappings of each auto-created relation in SEQNUM order, keyed by relation
        /// number.
        /// </summary>
        public IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> GetAdHocPortfolioRelationMappingDataObjectsMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var result = new Dictionary<long, IEnumerable<portfoliorelmapping>>();
            long currentRel = 0;
            List<portfoliorelmapping> currentList = null;
            foreach (AggregateDataObject row in NewDatabaseContext(dataSourceName).Execute(_getAdHocPortofolioRelMappingsQuery))
            {
                var portfoliorelmapping = row.GetDataObject<portfoliorelmapping>();

                // Groups consecutive rows that share a relation number. The null check makes the
                // first row start a group, even for relation number 0.
                if (currentList == null || portfoliorelmapping.portfoliorelnum != currentRel)
                {
                    currentRel = portfoliorelmapping.portfoliorelnum;
                    currentList = new List<portfoliorelmapping>();
                    result[currentRel] = currentList;
                }

                currentList.Add(portfoliorelmapping);
            }

            return result;
        }

        #endregion

        #region panelfields

        /// <summary>
        /// Panel fields are joined to actions on PANELNUM = ACTIONNUM. The scope and sub-scope must
        /// both match exactly, and rows are ordered by panel and then by keyword number.
        /// </summary>
        private static readonly IQuery _getPanelFieldsInScopeQuery = Select
            .From<panelfield>()
            .InnerJoin<action>().On.Column(panelfield.Columns.PANELNUM).Equals.Column(action.Columns.ACTIONNUM)
            .Where.Column(action.Columns.SCOPE).Equals.Value
            .And.Column(action.Columns.SUBSCOPE).Equals.Value
            .OrderAscendingBy.Column(panelfield.Columns.PANELNUM)
            .OrderAscendingBy.Column(panelfield.Columns.KEYWORDNUM)
            .EndQuery;

        /// <summary>
        /// Groups the panel fields of one exact scope by panel number, which is the action id,
        /// keeping the keyword-number order from the query.
        /// </summary>
        public IReadOnlyDictionary<long, IEnumerable<panelfield>> GetPanelFieldsInScope(string dataSourceName, ScopeAndSubScope scope)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.DoNotVerify(scope);

            var result = new Dictionary<long, IEnumerable<panelfield>>();
            long currentId = 0;
            List<panelfield> currentList = null;

            var queryResult = NewDatabaseContext(dataSourceName).Execute(_getPanelFieldsInScopeQuery, new object[] { scope.Scope, scope.SubScope });
            foreach (AggregateDataObject row in queryResult)
            {
                var panelfield = row.GetDataObject<panelfield>();

                // Relies on the query's ordering. A panel number that showed up again after a
                // different one would make result.Add throw.
                if (currentList == null || currentId != panelfield.panelnum)
                {
                    currentId = panelfield.panelnum;
                    currentList = new List<panelfield>();
                    result.Add(currentId, currentList);
                }

                currentList.Add(panelfield);
            }

            return result;
        }

        private static readonly IQuery _getPanelFieldsIncludeScopeQuery = Select
            .Columns(panelfield.Columns.All, action.Columns.SCOPE, action.Columns.SUBSCOPE)
            .From<panelfield>()
            .InnerJoin<action>().On.Column(panelfield.Columns.PANELNUM).Equals.Column(action.Columns.ACTIONNUM)
            .OrderAscendingBy.Column(panelfield.Columns.PANELNUM)
            .OrderAscendingBy.Column(panelfield.Columns.KEYWORDNUM)
            .EndQuery;

        /// <summary>
        /// Loads all panel fields, groups them by their action's scope and then by panel number,
        /// and sorts each list by keyword number in memory.
        /// </summary>
        public Dictionary<ScopeAndSubScope, Dictionary<long, IEnumerable<panelfield>>> GetPanelFields(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var panelFieldsToScopeList = new List<Tuple<ScopeAndSubScope, panelfield>>();
            var queryResult = NewDatabaseContext(dataSourceName).Execute(_getPanelFieldsIncludeScopeQuery);
            foreach (AggregateDataObject row in queryResult)
            {
                var actionDo = row.GetDataObject<action>();
                var panelfield = row.GetDataObject<panelfield>();
                panelFieldsToScopeList.Add(Tuple.Create(new ScopeAndSubScope(actionDo.scope, actionDo.subscope), panelfield));
            }

            var result = new Dictionary<ScopeAndSubScope, Dictionary<long, IEnumerable<panelfield>>>();
            foreach (var scopeGrp in panelFieldsToScopeList.GroupBy(o => o.Item1))
            {
                ScopeAndSubScope currentScope = scopeGrp.Key;
                if (!result.TryGetValue(currentScope, out Dictionary<long, IEnumerable<panelfield>> scopeDictionary))
                {
                    scopeDictionary = new Dictionary<long, IEnumerable<panelfield>>();
                    result.Add(currentScope, scopeDictionary);
                }

                foreach (var taskGrp in scopeGrp.GroupBy(o => o.Item2.panelnum))
                {
                    long currentTaskId = taskGrp.Key;
                    // Lists are sorted again here, so the result does not depend on the order the
                    // rows came back from the database.
                    scopeDictionary[currentTaskId] = taskGrp.Select(o => o.Item2).OrderBy(o => o.keywordnum).ToList();
                }
            }

            return result;
        }

        /// <summary>
        /// Stores panel fields for an action. It changes the objects passed in, overwriting their
        /// panelnum and keywordnum before each insert.
        /// </summary>
        public void AddPanelFields(TransactionScope transaction, long actionId, IEnumerable<panelfield> panelFields)
        {
            var dbContext = NewDatabaseContext(transaction.DataSourceName);
            dbContext.UseTransaction(transaction.Transaction);

            int keywordNum = 0;
            foreach (var pf in panelFields)
            {
                pf.panelnum = actionId;
                // Keyword numbers are assigned 0, 1, 2 in the order the fields are listed,
                // replacing any values the fields had.
                pf.keywordnum = keywordNum++;
                dbContext.Insert(pf);
            }
        }

        #endregion

        #region QueueId to state (scope, queueTypeId)

        /// <summary>
        /// Reads the number, scope and queue type of every lifecycle state, with no filter.
        /// </summary>
        private static readonly IQuery _getQueueIds2ScopeAndQueueTypeQuery = Select
            .Columns(lcstate.Columns.STATENUM, lcstate.Columns.SCOPE, lcstate.Columns.QUEUETYPE)
            .From<lcstate>()
            .EndQuery;

        /// <summary>
        /// Maps each state number to a (scope, queue type) pair, with scope in Item1 and queue type
        /// in Item2.
        /// </summary>
        public IReadOnlyDictionary<long, Tuple<long, long>> GetQueueId2ScopeAndQueueTypeMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var result = new Dictionary<long, Tuple<long, long>>();
            foreach (var row in NewDatabaseContext(dataSourceName).Execute(_getQueueIds2ScopeAndQueueTypeQuery))
            {
                var lcstateDo = row.GetDataObject<lcstate>();
                // Uses the indexer, so a repeated state number keeps its last row.
                result[lcstateDo.statenum] = Tuple.Create(lcstateDo.scope, lcstateDo.queuetype);
            }

            return result;
        }

        #endregion

        #region Keyword type Id to data type,name

        /// <summary>
        /// Reads the number, data type and name of every keyword type, with no filter.
        /// </summary>
        private static readonly IQuery _getKeywordTypeIdsAndDataTypeQuery = Select
            .Columns(keytypetable.Columns.KEYTYPENUM, keytypetable.Columns.DATATYPE, keytypetable.Columns.KEYTYPE)
            .From<keytypetable>()
            .EndQuery;

        /// <summary>
        /// Maps each keyword type number to its data type and name.
        /// </summary>
        public IReadOnlyDictionary<long, Tuple<Meldanix.Keywords.KeywordDataType, string>> GetKeywordTypeId2DataTypeAndNameMap(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var result = new Dictionary<long, Tuple<Meldanix.Keywords.KeywordDataType, string>>();
            foreach (var row in NewDatabaseContext(dataSourceName).Execute(_getKeywordTypeIdsAndDataTypeQuery))
            {
                var keytypeDo = row.GetDataObject<keytypetable>();
                // The stored data-type number is cast straight to KeywordDataType, and the name
                // comes from the KEYTYPE column.
                result[keytypeDo.keytypenum] = Tuple.Create((Meldanix.Keywords.KeywordDataType)keytypeDo.datatype, keytypeDo.keytype);
            }

            return result;
        }

        #endregion
    }
}
