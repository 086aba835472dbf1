/*
 * Finds the database records that refer to a given script ID, such as templates, approval roles
 * and rules, keyword sets, store settings, message and gateway operations, scheduler tasks, form
 * actions, batch processes and workflow actions or rules, and it also loads single records by
 * their key. Each method builds a query with the fluent Select builder and runs it through one
 * shared DatabaseContext. Most list methods then pass rows through ExecuteQuery, which turns each
 * row into a typed data object. Key lookups take the single matching row instead. No caching or
 * state changes happen between calls, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Batch;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Unity.Data
{
    /// <summary>
    /// Read-only query layer over one DatabaseContext. Each public method runs one query per call
    /// and builds a new result from its rows.
    /// </summary>
    internal class ScriptLookupDataAccess
    {
        /// <summary>
        /// Set once by a constructor and used by every query. It is never null, because both
        /// constructors reject null.
        /// </summary>
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        /// Constructs ScriptLookupDataAccess
        /// </summary>
        /// <param name="datasourceName">the data source to use</param>
        public ScriptLookupDataAccess(string datasourceName)
        {
            // Only null is rejected here. Any other string is passed on to DatabaseContext as
            // given.
            if (datasourceName == null)
            {
                throw new ArgumentNullException(nameof(datasourceName));
            }

            // This instance creates its own context for the named data source. The other
            // constructor reuses a context supplied by the caller.
            _databaseContext = new DatabaseContext(datasourceName);
        }

        /// <summary>
        /// Constructs ScriptLookupDataAccess
        /// </summary>
        /// <param name="dbContext">the DbContext to use</param>
        public ScriptLookupDataAccess(DatabaseContext dbContext)
        {
            // The caller keeps control of the supplied context, and queries run through it
            // directly.
            _databaseContext = dbContext ?? throw new ArgumentNullException(nameof(dbContext));
        }

        #region Workview

        public IEnumerable<dctemplate> GetDocCompTemplatesUsingScript(long scriptID)
        {
            // The single Value placeholder is filled from the argument passed to Execute below.
            var constructedQuery = Select.From<dctemplate>().Where.Column(dctemplate.Columns.VBSCRIPTNUM).Equals.Value.EndQuery;
            // Runs the query directly instead of through ExecuteQuery, because the converted list
            // is filtered afterwards.
            var dataObjects = _databaseContext.Execute(constructedQuery, scriptID);

            // A null result from Execute is passed on as null, not as an empty sequence.
            // ExecuteQuery follows the same rule.
            if (dataObjects == null)
                return null;

            IList<dctemplate> docCompTemplates = new List<dctemplate>();
            foreach (var dataObject in dataObjects)
            {
                // Null rows and rows that do not convert to dctemplate are skipped, not added as
                // nulls.
                var template = dataObject?.GetDataObject<dctemplate>();

                if (template != null)
                {
                    docCompTemplates.Add(template);
                }
            }

            // Keeps only templates whose flags have the bit of value 1024 set. For example, flags
            // 1025 passes and flags 1023 does not. Where is deferred, so the test runs each time
            // the caller enumerates the result.
            return docCompTemplates.Where(t => (t.flags & 1024) == 1024);
        }

        public lifecycle GetLifecycle(long lifecycleID)
        {
            // Zero and negative IDs return null without touching the database.
            if (lifecycleID <= 0)
                return null;

            var constructedQuery = Select.From<lifecycle>().Where.Column(lifecycle.Columns.LCNUM).Equals.Value.EndQuery;
            var dataObjects = _databaseContext.Execute(constructedQuery, lifecycleID);

            // SingleOrDefault gives null when there is no row and throws InvalidOperationException
            // when more than one row matches. The key lookups below behave the same way.
            var dataObject = dataObjects?.SingleOrDefault();
            return dataObject?.GetDataObject<lifecycle>();
        }

        public IEnumerable<approvalrole> GetApprovalRolesUsingScript(long scriptID)
        {
            // Two placeholders are used: the source column is bound to the source type and the
            // source ID column to the script ID, in that order.
            var approvalRoleConstructedQuery = Select.From<approvalrole>().Where
                                                     .Column(approvalrole.Columns.APPROVALROLESOURCE).Equals.Value
                                                     .And.Column(approvalrole.Columns.APPROVALROLESOURCEID).Equals
                                                     .Value.EndQuery;
            return ExecuteQuery<approvalrole>(approvalRoleConstructedQuery, ApprovalRoleSourceType.UnityScript, scriptID);
        }

        public IEnumerable<rulevariable> GetBusinessRulesUsingScript(long scriptID)
        {
            // The rule variable property table is joined so that a variable matches when its
            // property named UnityScriptID holds this script's ID.
            var ruleVariableQuery = Select.From<rulevariable>().InnerJoin<rulevariableprops>().On
                                          .Column(rulevariableprops.Columns.VARIABLENUM).Equals
                                          .Column(rulevariable.Columns.VARIABLENUM).Where
                                          .Column(rulevariableprops.Columns.PROPERTYNAME).Equals
                                          .ConstantValue("UnityScriptID").And
                                          .Column(rulevariableprops.Columns.PROPERTYVALUE).Equals
                                          .Value.EndQuery;
            // The property value column is compared as text, so the ID is converted first. For
            // example, 42 becomes "42".
            return ExecuteQuery<rulevariable>(ruleVariableQuery, scriptID.ToString());
        }

        public IEnumerable<approvalrule1> GetApprovalRulesUsingScript(long scriptID)
        {
            // Rules are linked to their conditions, and conditions to their properties. A rule
            // matches when one of its conditions has the UnityScript type and a ScriptID property
            // equal to the script ID as text. A rule with several matching conditions can appear
            // more than once, because this query has no Distinct.
            var approvalRuleQueryConstructed = Select.From<approvalrule1>().InnerJoin<approvalcondition>().On
                                                     .Column(approvalcondition.Columns.APPROVALRULENUM).Equals
                                                     .Column(approvalrule1.Columns.APPROVALRULENUM).InnerJoin<approvalconditionprops>().On
                                                     .Column(approvalconditionprops.Columns.APPROVALCONDNUM).Equals
                                                     .Column(approvalcondition.Columns.APPROVALCONDNUM).Where
                                                     .Column(approvalcondition.Columns.APPROVALCONDTYPE).Equals
                                                     .Value.And.Column(approvalconditionprops.Columns.PROPERTYNAME).Equals
                                                     .ConstantValue("ScriptID").And
                                                     .Column(approvalconditionprops.Columns.PROPERTYVALUE).Equals
                                                     .Value.EndQuery;
            // Arguments are given in placeholder order: first the condition type, then the script
            // ID as a string.
            return ExecuteQuery<approvalrule1>(approvalRuleQueryConstructed, ApprovalConditionType.UnityScript, scriptID.ToString());
        }

        /// <summary>
        /// Filters by project ID, not by script ID. It returns every script row stored under that
        /// project.
        /// </summary>
        public IEnumerable<rmunityscript> GetWorkviewUnityScripts(long projectID)
        {
            var constructedQuery = Select.From<rmunityscript>().Where.Column(rmunityscript.Columns.PROJECTID).Equals.Value.EndQuery;
            return ExecuteQuery<rmunityscript>(constructedQuery, projectID);
        }
        
        public rmaction GetWorkviewAction(long actionID)
        {
            // Unlike GetLifecycle, these lookups do not reject IDs of zero or below. They run the
            // query and return null when nothing matches.
            var constructedQuery = Select.From<rmaction>().Where.Column(rmaction.Columns.ACTIONID).Equals.Value.EndQuery;
            var dataObjects = _databaseContext.Execute(constructedQuery, actionID);

            var dataObject = dataObjects?.SingleOrDefault();
            return dataObject?.GetDataObject<rmaction>();
        }

        public rmapplication GetWorkviewApplication(long applicationID)
        {
            var constructedQuery = Select.From<rmapplication>().Where.Column(rmapplication.Columns.RMAPPLICATIONID).Equals.Value.EndQuery;
            var dataObjects = _databaseContext.Execute(constructedQuery, applicationID);

            var dataObject = dataObjects?.SingleOrDefault();
            return dataObject?.GetDataObject<rmapplication>();
        }

        public rmclass GetWorkviewClass(long classID)
        {
            var constructedQuery = Select.From<rmclass>().Where.Column(rmclass.Columns.CLASSID).Equals.Value.EndQuery;
            var dataObjects = _databaseContext.Execute(constructedQuery, classID);

            var dataObject = dataObjects?.SingleOrDefault();
            return dataObject?.GetDataObject<rmclass>();
        }

        public rmfilter GetWorkviewFilter(long filterID)
        {
            var constructedQuery = Select.From<rmfilter>().Where.Column(rmfilter.Columns.FILTERID).Equals.Value.EndQuery;
            var dataObjects = _databaseContext.Execute(constructedQuery, filterID);

            var dataObject = dataObjects?.SingleOrDefault();
            return dataObject?.GetDataObject<rmfilter>();
        }

        #endregion

        /// <summary>
        /// Returns IList rather than IEnumerable, which ExecuteQuery already provides. A null from
        /// Execute still comes back as null.
        /// </summary>
        public IList<keywordset> GetExternalAutofillKeysetsUsingScript(long scriptID)
        {
            var constructedQuery = Select.From<keywordset>().Where.Column(keywordset.Columns.UNITYOPERNUM).Equals.Value.EndQuery;
            return ExecuteQuery<keywordset>(constructedQuery, scriptID);
        }

        public IEnumerable<keyworddataset> GetKeywordDataSetsUsingScript(long scriptID)
        {
            var constructedQuery = Select.From<keyworddataset>().Where.Column(keyworddataset.Columns.UNITYOPERNUM).Equals.Value.EndQuery;
            return ExecuteQuery<keyworddataset>(constructedQuery, scriptID);
        }

        public IEnumerable<ecstore> GetECommerceStoresUsingScript(long scriptID)
        {
            // Distinct keeps a store from appearing twice. A store matches if either of its two
            // script columns equals the ID.
            var constructedQuery = Select.Distinct.From<ecstore>().Where.Column(ecstore.Columns.ECCDESCRIPTNUM).Equals.Value.Or
                                         .Column(ecstore.Columns.ECCHARGESCRIPTNUM).Equals.Value.EndQuery;
            // The same ID is passed twice, one value for each Value placeholder in the Or
            // condition.
            return ExecuteQuery<ecstore>(constructedQuery, scriptID, scriptID);
        }

        #region EIS

        public IEnumerable<eisgwoperation> GetEISOperationsUsingScript(long scriptID)
        {
            // Operations match when the object type column equals the constant 8 and the object ID
            // equals the script ID. Only the script ID is passed as a parameter.
            var eisQueryConstructed = Select.From<eisgwoperation>().Where.Column(eisgwoperation.Columns.OBJECTTYPE).Equals
                                            .ConstantValue(8L).And.Column(eisgwoperation.Columns.OBJECTID).Equals
                                            .Value.EndQuery;
            return ExecuteQuery<eisgwoperation>(eisQueryConstructed, scriptID);
        }

        public IEnumerable<eismbmsgproject> GetEISMessageBrokerProjectsUsingOnFaultScript(long scriptID)
        {
            var constructedQuery = Select.From<eismbmsgproject>().Where.Column(eismbmsgproject.Columns.ONERRORSCRIPTID).Equals.Value.EndQuery;
            return ExecuteQuery<eismbmsgproject>(constructedQuery, scriptID);
        }

        public IEnumerable<eismbmsgtype> GetEISMessageTypesUsingEnrichmentScript(long scriptID)
        {
            // Four script columns are checked with Or, so a message type matches if any one of
            // them equals the ID.
            var constructedQuery = Select.From<eismbmsgtype>().Where.Column(eismbmsgtype.Columns.ONPUBLISHSCRIPTID).Equals.Value.Or
                                         .Column(eismbmsgtype.Columns.ONRESPONSESCRIPTID).Equals.Value.Or
                                         .Column(eismbmsgtype.Columns.ONPBLSHPOSTXFRMSCRIPTID).Equals.Value.Or
                                         .Column(eismbmsgtype.Columns.ONRSPNSPOSTXFRMSCRIPTID).Equals.Value.EndQuery;
            // Four Value placeholders need four arguments. The same script ID fills each one.
            return ExecuteQuery<eismbmsgtype>(constructedQuery, scriptID, scriptID, scriptID, scriptID);
        }

        public IEnumerable<eisgwoperation> GetEISWebOperationsUsingNormalizationScript(long scriptID)
        {
            // Operations are found through their options rows, whose normalize script column holds
            // the ID. Without Distinct, an operation with several such options rows is returned
            // once per row.
            var constructedQuery = Select.From<eisgwoperation>().InnerJoin<eisgwonrampoptions>().On
                                         .Column(eisgwoperation.Columns.EISGWOPERATIONNUM).Equals
                                         .Column(eisgwonrampoptions.Columns.EISGWOPERATIONNUM).Where
                                         .Column(eisgwonrampoptions.Columns.NORMALIZESCRIPTID).Equals.Value.EndQuery;
            return ExecuteQuery<eisgwoperation>(constructedQuery, scriptID);
        }

        public eismbmsgproject GetEISMessageBrokerProject(long projectID)
        {
            // Rejects IDs of zero or below and returns null, as GetEISOperation and
            // GetEISWebProject do.
            if (projectID <= 0)
                return null;

            var constructedQuery = Select.From<eismbmsgproject>().Where.Column(eismbmsgproject.Columns.EISMSGPROJECTNUM).Equals.Value.EndQuery;
            var dataObjects = _databaseContext.Execute(constructedQuery, projectID);

            var dataObject = dataObjects?.SingleOrDefault();
            return dataObject?.GetDataObject<eismbmsgproject>();
        }

        public eisgwoperation GetEISOperation(long operationID)
        {
            if (operationID <= 0)
                return null;

            var constructedQuery = Select.From<eisgwoperation>().Where.Column(eisgwoperation.Columns.EISGWOPERATIONNUM).Equals.Value.EndQuery;
            var dataObjects = _databaseContext.Execute(constructedQuery, operationID);

            var dataObject = dataObjects?.SingleOrDefault();
            return dataObject?.GetDataObject<eisgwoperation>();
        }

        public IEnumerable<eisgwwebservice> GetEISWebServicesForOperation(long operationId)
        {
            // Web services are reached through the service-to-operation link table. This returns
            // every service linked to the given operation number.
            var constructedQuery = Select.From<eisgwwebservice>().InnerJoin<eisgwwebsvcxoperation>().On
                                         .Column(eisgwwebservice.Columns.EISWEBSERVICENUM).Equals
                                         .Column(eisgwwebsvcxoperation.Columns.EISWEBSERVICENUM).Where
                                         .Column(eisgwwebsvcxoperation.Columns.EISGWOPERATIONNUM).Equals
                                         .Value.EndQuery;
            return ExecuteQuery<eisgwwebservice>(constructedQuery, operationId);
        }

        public eisgwwebproject GetEISWebProject(long projectId)
        {
            if (projectId <= 0)
                return null;

            var constructedQuery = Select.From<eisgwwebproject>().Where.Column(eisgwwebproject.Columns.WEBSERVICEPROJNUM).Equals.Value.EndQuery;
            var dataObjects = _databaseContext.Execute(constructedQuery, projectId);

            var dataObject = dataObjects?.SingleOrDefault();
            return dataObject?.GetDataObject<eisgwwebproject>();
        }

        #endregion

        #region EIS MB Response Handler

        public IEnumerable<ruletable> GetWFRulesUsingEISMbResponseHandlerScript(long scriptID)
        {
            // The property name test sits in the join's On clause instead of the Where clause.
            // With an inner join, both give the same rows. Only properties named unityscriptnum
            // whose value equals the ID as text are matched.
            var constructedQuery = Select.From<ruletable>().InnerJoin<ruleprops>().On
                                         .Column(ruletable.Columns.RULENUM).Equals
                                         .Column(ruleprops.Columns.RULENUM).And.Column(ruleprops.Columns.PROPERTYNAME).Equals
                                         .ConstantValue("unityscriptnum").Where
                                         .Column(ruleprops.Columns.PROPERTYVALUE).Equals.Value.EndQuery;

            return ExecuteQuery<ruletable>(constructedQuery, scriptID.ToString());
        }

        #endregion

        public IEnumerable<schedulertask> GetSchedulerTasksUsingScript(long scriptID)
        {
            // Scheduler tasks are matched through their linked unityschedulertask rows, whose
            // operation column holds the script ID.
            var constructedQuery = Select.From<schedulertask>().InnerJoin<unityschedulertask>().On
                                         .Column(unityschedulertask.Columns.SCHEDTASKNUM).Equals
                                         .Column(schedulertask.Columns.SCHEDTASKNUM).Where
                                         .Column(unityschedulertask.Columns.UNITYOPERNUM).Equals.Value.EndQuery;
            return ExecuteQuery<schedulertask>(constructedQuery, scriptID);
        }

        public IEnumerable<ufcustomaction> GetUnityFormCustomActionsUsingScript(long scriptID)
        {
            // Custom actions are joined to user actions and then to their options. A custom action
            // matches when a user action of type 13 has an option named unityscriptoperationid
            // whose value matches the ID.
            var constructedQuery = Select.From<ufcustomaction>().InnerJoin<ufuseraction>().On
                                         .Column(ufuseraction.Columns.UFCUSTOMACTIONNUM).Equals
                                         .Column(ufcustomaction.Columns.UFCUSTOMACTIONNUM).InnerJoin<ufuseractionoption>().On
                                         .Column(ufuseractionoption.Columns.UFUSERACTIONNUM).Equals
                                         .Column(ufuseraction.Columns.UFUSERACTIONNUM).Where
                                         .Column(ufuseraction.Columns.UFACTIONTYPE).Equals.ConstantValue(13L).And
                                         .Column(ufuseractionoption.Columns.UFOPTIONNAME).Equals.ConstantValue("unityscriptoperationid").And
                                         .Column(ufuseractionoption.Columns.OPTIONVALUE).Like.Value.EndQuery;
            // The comparison uses Like, but no wildcard is added here. The text of a long has only
            // digits and an optional minus sign, so it matches the whole option value literally.
            return ExecuteQuery<ufcustomaction>(constructedQuery, scriptID.ToString());
        }

        #region Batch Actions

        /// <summary>
        /// Wraps each matching scanfield in a ScanBarCodeField instead of returning the raw row, so
        /// it cannot use ExecuteQuery.
        /// </summary>
        public IList<ScanBarCodeField> GetBarcodeFieldsUsingScript(long scriptID)
        {
            var barCodeFieldConstructedQuery = Select.From<scanfield>().Where.Column(scanfield.Columns.UNITYOPERNUM).Equals
                                                      .Value.EndQuery;
            var dataObjects = _databaseContext.Execute(barCodeFieldConstructedQuery, scriptID);

            if (dataObjects == null)
                return null;

            IList<ScanBarCodeField> barCodeFields = new List<ScanBarCodeField>();
            foreach (var dataObject in dataObjects)
            {
                var field = dataObject?.GetDataObject<scanfield>();

                if (field != null)
                {
                    // Each wrapper is given the context's data source name together with the row.
                    barCodeFields.Add(new ScanBarCodeField(_databaseContext.DataSourceName, field));
                }
            }

            return barCodeFields;
        }

        public IEnumerable<unityprojectver> GetProjectVersionsReferencingLibrary(Project project)
        {
            // Finds versions of other projects whose reference rows point at an assembly built by
            // a version of the given project. The alias projectver marks the referencing project's
            // version, while the unaliased unityprojectver is the given project's version that
            // owns the assembly. Distinct removes duplicates when one version references several
            // of the given project's versions. The results are ordered by project number and then
            // by version number.
            var constructedQuery = Select.Distinct.Columns(
                                             unityprojectinfo.Columns.All, 
                                             DatabaseColumn.Create("projectver", unityprojectver.Columns.All))
                                         .From<unityprojectinfo>().InnerJoin<unityprojectver>("projectver")
                                         .On.Column("projectver", unityprojectver.Columns.UNITYPROJECTNUM).Equals
                                         .Column(unityprojectinfo.Columns.UNITYPROJECTNUM).InnerJoin<unityprojectref>().On
                                         .Column(unityprojectinfo.Columns.UNITYPROJECTNUM).Equals
                                         .Column(unityprojectref.Columns.UNITYPROJECTNUM).And
                                         .Column(unityprojectref.Columns.PROJECTVERSIONNUM).Equals
                                         .Column("projectver", unityprojectver.Columns.PROJECTVERSIONNUM).InnerJoin<unityprojectver>()
                                         .On.Column(unityprojectver.Columns.UNITYASSEMBLYNUM).Equals
                                         .Column(unityprojectref.Columns.UNITYASSEMBLYNUM).And
                                         .Column(unityprojectver.Columns.UNITYPROJECTNUM).Equals.Value.OrderAscendingBy
                                         .Column("projectver", unityprojectver.Columns.UNITYPROJECTNUM).OrderAscendingBy
                                         .Column("projectver", unityprojectver.Columns.PROJECTVERSIONNUM).EndQuery;
            // A null project throws NullReferenceException here, before any query runs. The single
            // Value placeholder takes the given project's ID.
            var dataObjects = _databaseContext.Execute(constructedQuery, project.ID);

            if (dataObjects == null)
                return null;

            IList<unityprojectver> projectVersions = new List<unityprojectver>();
            foreach (var dataObject in dataObjects)
            {
                // The alias tells the conversion to read the projectver columns, not the columns
                // of the given project's own versions, which were not selected.
                var field = dataObject?.GetDataObject<unityprojectver>("projectver");

                if (field != null)
                {
                    projectVersions.Add(field);
                }
            }

            return projectVersions;
        }

        public IEnumerable<sqbatchcustom> GetCustomProcessesUsingScript(long scriptID)
        {
            var customProcessesConstructedQuery = Select.From<sqbatchcustom>().Where.Column(sqbatchcustom.Columns.UNITYSCRIPTNUM)
                                                        .Equals.Value.EndQuery;

            return ExecuteQuery<sqbatchcustom>(customProcessesConstructedQuery, scriptID);
        }

        #endregion

        /// <summary>
        /// Executes query
        /// </summary>
        /// <typeparam name="T">the dataobject type</typeparam>
        /// <param name="query">the query to be run</param>
        /// <param name="parameters">parameters to query</param>
        /// <returns>IList<T></returns>
        private IList<T> ExecuteQuery<T>(IQuery query, params object[] parameters) where T : DataObject
        {

            // The params array is passed on whole, so each entry fills one Value placeholder in
            // order.
            var dataObjects = _databaseContext.Execute(query, parameters);

            // Null from Execute becomes null here, while a query with no rows gives an empty list.
            // Callers see this difference.
            if (dataObjects == null)
                return null;

            IList<T> collection = new List<T>();
            foreach (var dataObject in dataObjects)
            {
                // Null rows and rows that do not convert are dropped, so the list may be shorter
                // than the row count.
                var dto = dataObject?.GetDataObject<T>();
                if (dto != null)
                {
                    collection.Add(dto);
                }
            }

            return collection;
        }

        #region WFO

        public List<long> GetWorkflowActionsUsingScript(long scriptID)
        {
            // Only the action number column is selected. An action matches when its type is in the
            // given list and its form number column equals the script ID.
            var constructedQuery = Select.Columns(action.Columns.ACTIONNUM).From<action>()
                                         .Where.Column(action.Columns.ACTIONTYPE).In.Values.And.Column(action.Columns.FORMNUM).Equals
                                         .Value.EndQuery;
            // InClauseList fills the In.Values placeholder with the two script-editor action
            // types, and scriptID fills the Value placeholder after it.
            var dataObjects = _databaseContext.Execute(constructedQuery,
                new InClauseList(new[] { ActionType.CCMRuleOpenScriptEditor, ActionType.RuleOpenScriptEditor }), scriptID);
            var actionNums = new List<long>();
            // The result of Execute is enumerated without a null check. The same is true of
            // GetWorkflowRulesUsingScript.
            foreach (var aggregateDataObject in dataObjects)
            {
                var dataObject = aggregateDataObject?.GetDataObject<action>();
                if (dataObject != null)
                    actionNums.Add(dataObject.actionnum);
            }

            // Returns the action numbers rather than the rows.
            return actionNums;
        }

        public List<long> GetWorkflowRulesUsingScript(long scriptID)
        {
            // Rules are limited to the UnitySelectorLaunch type, and their note type number column
            // is compared with the script ID. Only the rule number is selected.
            var constructedQuery = Select.Columns(ruletable.Columns.RULENUM).From<ruletable>().Where
                                         .Column(ruletable.Columns.RULETYPE).Equals.ConstantValue(RuleType.UnitySelectorLaunch).And
                                         .Column(ruletable.Columns.NOTETYPENUM).Equals.Value.EndQuery;
            var dataObjects = _databaseContext.Execute(constructedQuery, scriptID);
            var ruleNums = new List<long>();
            foreach (var aggregateDataObject in dataObjects)
            {
                var dataObject = aggregateDataObject?.GetDataObject<ruletable>();
                if (dataObject != null)
                    ruleNums.Add(dataObject.rulenum);
            }

            // Returns the rule numbers rather than the rows. The list is empty when nothing
            // matches.
            return ruleNums;
        }

        #endregion
    }
}
