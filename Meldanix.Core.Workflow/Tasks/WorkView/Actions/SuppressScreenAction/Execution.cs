/*
 * Adds actions of the screen that raised the current event to a comma-separated suppression list
 * kept in the session property bag. Execute reads the screen from the work item's event parameter
 * and asks GenerateIDList to map the configured action names to that screen's screen-action ids.
 * It then appends those ids to whatever list the bag already holds. Earlier entries are kept and
 * duplicates are not removed, so repeated runs in one session make the list grow.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.SuppressScreenAction
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction.Configuration;

    internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
    {
        private readonly IActionProvider _actionProvider;

        private readonly IScreenActionProvider _screenActionProvider;

        /// <summary>
        /// Both providers are needed only by GenerateIDList; the other three arguments go to the
        /// base.
        /// </summary>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider,
            IAttributeProvider attributeProvider,
            IActionProvider actionProvider,
            IScreenActionProvider screenActionProvider)
            : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(objectProvider, "objectProvider");
            Guard.VerifyArgumentNotNull(attributeProvider, "attributeProvider");
            Guard.VerifyArgumentNotNull(actionProvider, "actionProvider");
            Guard.VerifyArgumentNotNull(screenActionProvider, "screenActionProvider");
            this._actionProvider = actionProvider;
            this._screenActionProvider = screenActionProvider;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            var session = (Session) sessionIn;
            var loggingHelper = this.GetLoggingHelper(session, "SuppressScreenAction");
            try
            {
                // The status is reset to NoError before the configuration is checked.
                args.LastExecutionStatus = LastExecutionStatus.NoError;

                if (configuration.ScreenActionParameters == null || configuration.ScreenActionParameters.Count == 0)
                {
                    throw new TaskTypeConfigurationException("Invalid configuration - action was not fully configured - No screen actions specified");
                }

                // The item must be an IWorkViewWorkItem whose EventParameterObject is an IScreen;
                // otherwise the casts throw InvalidCastException, which the catch below passes to
                // HandleExecutionException.
                IScreen screen = (IScreen) ((IWorkViewWorkItem) itemIn).EventParameterObject;

                var actionIDs = GenerateIDList(session, this._screenActionProvider, this._actionProvider, screen, configuration.ScreenActionParameters);
                if (actionIDs == null)
                {
                    throw new TaskTypeConfigurationException("No ScreenActions found in suppression list.");
                }

                var propertyBag = args.SessionPropertyBag;
                object propertyObject;
                string oldIDs = "";
                // An existing value is read back as text so that the new ids extend it instead of
                // replacing it.
                if (propertyBag.TryGetValue(ScreenActionSuppressionPropertyName, out propertyObject))
                {
                    oldIDs = propertyObject.ToString();
                }
                // Worked example: a stored "5,7" plus ids 9 and 12 becomes "5,7," and then
                // "5,7,9,12,", and the trim below yields "5,7,9,12". With no stored value and no
                // ids, the builder stays empty and nothing is trimmed.
                var sb = new StringBuilder(oldIDs);
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }

                foreach (var id in actionIDs)
                {
                    sb.AppendFormat("{0},", id);
                }

                // This drops the trailing comma after the last id. When no ids matched, it drops
                // the separator added above instead, so the old list is kept unchanged.
                if (sb.Length > 0)
                {
                    sb.Length--;
                }

                var result = sb.ToString();
                // The combined string overwrites the bag entry, so it holds both the earlier ids
                // and the new ones.
                propertyBag.Set(ScreenActionSuppressionPropertyName, result);
                this.TraceAndLog(session, loggingHelper, "SuppressScreenAction results: " + result);

                return ExecutionResult.True;
            }
            catch (Exception exception)
            {
                return this.HandleExecutionException("SuppressScreenAction execution failed", queue, args, exception, loggingHelper);
            }
        }

        /// <summary>
        /// Returns the ids of the matching screen actions in the order their names appear in the
        /// parameters; names with no match on this screen are ignored.
        /// </summary>
        protected static List<long> GenerateIDList(Session session, IScreenActionProvider screenActionProvider, IActionProvider actionProvider, IScreen screen, List<ScreenActionParameters> screenActionParameters)
        {
            var screenActions = new List<long>();
            // Build dictionary of screen actions keyed by action name
            var ssAct = screenActionProvider.GetScreenActionsByScreenID(session.DataSourceName, screen.ID);
            var scrActs = new Dictionary<string, IScreenAction>();
            // Keys are action names, so Dictionary.Add throws ArgumentException if two actions on
            // the screen share a name, and that fails the whole action through Execute's catch.
            foreach (var aS in (IEnumerable<IScreenAction>) ssAct)
            {
                var act = actionProvider.FromID(session.DataSourceName, aS.ActionID);
                scrActs.Add(act.Name, aS);
            }

            foreach (var param in screenActionParameters)
            {
                // Null entries are skipped. An entry with a null ActionName stops the scan, so any
                // parameters after it are not looked up.
                if (param == null)
                {
                    continue;
                }

                if (param.ActionName == null)
                {
                    break;
                }

                var actionName = param.ActionName;
                IScreenAction action = null;
                // A name is looked up exactly as given, and a match that maps to a null screen
                // action adds nothing.
                if (scrActs.TryGetValue(actionName, out action))
                {
                    if (action != null)
                    {
                        screenActions.Add(action.ID);
                    }
                }
            }

            return screenActions;
        }
    }
}
