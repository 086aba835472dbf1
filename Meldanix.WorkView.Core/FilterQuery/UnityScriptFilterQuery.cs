/*
 * Runs a filter query for a class whose rows come from a Unity script rather than the database.
 * GetResultsFromUnityScript finds the class's ExternalFilterResults script, fills a cached
 * descriptor with the query's view attributes, constraints and sorts, runs the script, and turns
 * the ExternalObjects left on the descriptor into row dictionaries keyed by attribute alias.
 * Execute wraps those rows in new or legacy query results, then runs the filter's
 * AfterFilterExecute script, if there is one. ExecuteForCount runs the same script and counts the
 * rows. One descriptor per query instance is reused across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Unity;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Unity;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Core.Unity;
using Meldanix.WorkView.Core.Unity.ScriptDescriptors;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.FilterQuery
{
    internal class UnityScriptFilterQuery : ClassFilterQuery, IUnityScriptFilterQuery
    {

        #region Fields
        // Having these class level variables really helps with performance
        // we mostly care abouct the contraints and viewattributes since those
        // are what determines when this codepath is hit.
        OnWorkViewPopulateExternalFilterResultsScriptDescriptor _descriptor;
        #endregion
        
        /// <summary>
        /// Each constructor only forwards to ClassFilterQuery; the descriptor is not created until
        /// the first script run.
        /// </summary>
        internal UnityScriptFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
        }

        internal UnityScriptFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateFilterDataSetFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
        }
        internal UnityScriptFilterQuery(IDataObjectHelperPrivate dataObjectHelper, ICreateClassFilterQueryProps props, ICoreAbsStrings coreAbsStrings, ILegacyWorkView legacyWorkView)
            : base(dataObjectHelper, props, coreAbsStrings, legacyWorkView)
        {
        }

        private IUnityScriptService UnityScriptService => _dataObjectHelper.ServiceAccess.UnityScriptService;

        private ILegacyWorkView LegacyWorkView => _dataObjectHelper.LegacyWorkView;

        private IPropertyBagProvider PropertyBagProvider => _dataObjectHelper.WorkflowProviderAccess.PropertyBagProvider;

        /// <summary>
        /// Adds transient sources and records TransientRequiredAddresses, then calls
        /// OnBeforeExecuteCore, all before the script runs against this query.
        /// </summary>
        public override IQueryResults Execute(long maxResults = -1, bool useLegacyQueryResults = false)
        {
            ITransientResolver transientResource = ServiceProvider.GetRequiredService<ITransientResolverFactory>().CreateTransientResolver(Session, Class);
            this.TransientRequiredAddresses = transientResource.AddInTransientSources(this);

            OnBeforeExecuteCore();

            DateTime start = DateTime.Now;
            // The resolved limit is used only in the logged SQL text below.
            // GetResultsFromUnityScript takes no limit, so the row count is whatever the script
            // returns.
            maxResults = this.Filter.ResolveMaxResults(maxResults);
            IList<Dictionary<string, object>> masterColumnsList = this.GetResultsFromUnityScript(this);

            // TimeSpan.Milliseconds is only the millisecond part, 0 to 999, so a 1.25 second run
            // logs 250. The generated SQL is logged only when SecuredLoggingLevel is above 0.
            LoggingHelper.WriteToLog(2, () => string.Format("NewFilterQuery - Query ({1} in {0}ms): {2}",
                (DateTime.Now - start).Milliseconds, masterColumnsList.Count,
                (LoggingHelper.SecuredLoggingLevel > 0 ? GenerateSQL(maxResults, false) : "Completed.")));
            IQueryResults queryResults = null;
            if (useLegacyQueryResults)
            {

                queryResults = CreateLegacyQueryResults(this.Session,
                this.Filter,
                this.Class,
                masterColumnsList, this);
            }
            else
            {
                queryResults = new QueryResults(
                    this.DataObjectHelper,
                    this.Session,
                    this.Filter,
                    this.Class,
                    masterColumnsList, this);
            }
            /* Check if the calling filter query has an Unity script at the filter
             * level, if one exists then call this script as well for further
             * processing by the user.
             */
            IUnityScript filterUnityScript = this.Filter.UnityScripts.FirstOrDefault(x => x.ScriptType == UnityScriptType.AfterFilterExecute);
            // The after-execute script receives the finished results object, which Execute then
            // returns. start is reset so the logged time covers only that script.
            if (filterUnityScript != null)
            {
                start = DateTime.Now;
                UnityScriptService.AfterExecuteFilterQuery(
                                                    this.Session,
                                                    filterUnityScript,
                                                   queryResults);

                LoggingHelper.WriteToLog(4,() => string.Format("NewFilterQuery - OnAfterExecuteFilter called ({0}ms) ",
                    (DateTime.Now - start).Milliseconds));
            }
            return queryResults;
        }

        /// <summary>
        /// Runs the whole script and counts its rows, without the transient-source step or
        /// OnBeforeExecuteCore that Execute runs first. A cancelled run counts 0.
        /// </summary>
        public override long ExecuteForCount()
        {
            return this.GetResultsFromUnityScript(this).Count;
        }

        /// <summary>
        /// Builds one row per external object: the ID goes under _1, _objectID and _deleteID, then
        /// each value goes under its attribute alias. A value whose alias repeats, or equals one of
        /// those keys, overwrites the earlier entry.
        /// </summary>
        private IList<Dictionary<string, object>> createFilterResultsFromElement(IEnumerable<ExternalObject> list)
        {
            IList<Dictionary<string, object>> filterResultsList = new List<Dictionary<string, object>>();
            foreach (var element in list)
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                row["_1"] = element.ID;
                row["_objectID"] = element.ID;
                row["_deleteID"] = element.ID;
                foreach (var v in element.Values)
                {
                    // Boolean values are stored as a long made by Convert.ToInt64 from
                    // ActualValue, so true becomes 1 and false 0. Other types keep Value as it is.
                    if (v.Attribute.Type == AttributeType.Boolean)
                    {
                        AttributeValueBoolean bol = v as AttributeValueBoolean;
                        row[v.Attribute.Alias] = Convert.ToInt64(bol.ActualValue);
                    }
                    else
                    {
                        row[v.Attribute.Alias] = v.Value;
                    }
                }
                filterResultsList.Add(row);
            }
            return filterResultsList;
        }

        /// <summary>
        /// Creates the descriptor on the first call and returns that same instance afterwards,
        /// unless SetDescriptor has already supplied one. The arguments matter only at creation.
        /// </summary>
        private OnWorkViewPopulateExternalFilterResultsScriptDescriptor getDescriptor(ISession session, ILegacyWorkView legacyWorkView)
        {
            if (this._descriptor == null)
            {
                _descriptor = new OnWorkViewPopulateExternalFilterResultsScriptDescriptor(session, legacyWorkView);
            }

            return this._descriptor;
        }

        /// <summary>
        /// The filter's class must have the script, with an operation id above 0 for the session's
        /// data source; otherwise an exception naming the class is thrown. The catch block logs
        /// those exceptions and any script failure, then rethrows them.
        /// </summary>
        public IList<Dictionary<string, object>> GetResultsFromUnityScript(IFilterQuery filterQuery)
        {
            try
            {
                IClass filterClass = this.Filter.Class;
                /*Get the Unity Script which gets executed and pass specific arguments for
                 * Externally Filled Classes, during the execution of Filters, which have
                 * Unity Script ID attributes.*/
                IUnityScript filterUnityScript = filterClass.UnityScripts.FirstOrDefault(x => x.ScriptType == UnityScriptType.ExternalFilterResults);
                if (filterUnityScript == null)
                {
                    throw new Exception("Unity script not configured for script-filled class: " + filterClass.Name);
                }
                long unityScriptOpId = filterUnityScript.GetUnityOperationID(Session.DataSourceName);
                if (unityScriptOpId > 0)
                {
                    IApplication argsObject = UnityScriptService.GetApplication(Session, filterClass);
                    ISessionPropertyBag sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(Session);
                    OnWorkViewPopulateExternalFilterResultsScriptDescriptor descriptor = getDescriptor(Session, LegacyWorkView);

                    // The script gets a property bag that wraps the session's bag, disposed as
                    // soon as the script returns.
                    using (UnityScriptPropertyBag unityScriptPropertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
                    {
                        // CancelAction is cleared first because the descriptor is reused, and a
                        // cancel from an earlier run would otherwise end this run too.
                        descriptor.CancelAction = false;
                        descriptor.Application = argsObject;
                        descriptor.Class = filterClass;
                        descriptor.FilterQuery = filterQuery;
                        descriptor.ViewAttributes = filterQuery.ViewAttributes;
                        descriptor.Constraints = filterQuery.Constraints;
                        descriptor.Sorts = filterQuery.Sorts;
                        descriptor.SessionPropertyBag = unityScriptPropertyBag;
                        UnityScriptService.ExecuteUnityScript(
                                   Session,
                                   unityScriptOpId,
                                   descriptor, UnityScriptType.ExternalFilterResults);
                    }
                    // A cancelled run yields an empty list, so Execute builds results with no rows
                    // rather than failing.
                    if (descriptor.CancelAction)
                    {
                        return new List<Dictionary<string, object>>();
                    }
                    return createFilterResultsFromElement(descriptor.ExternalObjects);
                }
                throw new Exception("Unity script not configured/compiled/activated for script-filled class:" + Filter.Class.Name);
            }
            catch (Exception ex)
            {
                // Logs only when the session's Unity script diagnostics level is at least 1;
                // throw; then rethrows the same exception with its stack trace.
                ISessionDiagnosticsHelper sdh = LegacyWorkView.GetSessionDiagnosticsHelper(Session, SessionLoggingType.UnityScripts);
                if (sdh.LoggingLevel >= 1)
                {
                    sdh.LogException(ex, 1);
                }
                throw;
            }
        }
        /// <summary>
        /// Replaces the cached descriptor, so the next script run fills and uses this one instead
        /// of creating its own.
        /// </summary>
        internal void SetDescriptor(OnWorkViewPopulateExternalFilterResultsScriptDescriptor descriptor)
        {
            this._descriptor = descriptor;
        }
    }
}
