using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers
{
    /// <summary>
    /// Value kept in a workflow action's configuration XML, which is spread across wfactioncfg rows
    /// linked by action number.
    /// </summary>
    public abstract class WorkflowActionCfgValueDefinition : IValueDefinition
    {
        private readonly ActionType _actionType;
        private readonly string _actionGuid;
        private readonly MigrationItemType[] _allConfigTypes;

        /// <summary>
        /// One definition per action type (and, for addin actions, per registration GUID); it
        /// applies to every kind of action the action table holds.
        /// </summary>
        protected WorkflowActionCfgValueDefinition(ActionType actionType, string actionGuid, EnvironmentValueType typeId)
        {
            _actionType = actionType;
            _actionGuid = actionGuid;
            TypeId = typeId;
            _allConfigTypes = new[] { MigrationItemType.Action, MigrationItemType.TaskListAction, MigrationItemType.FlowchartAction, MigrationItemType.AgentAction };
        }

        public EnvironmentValueType TypeId { get; }
        public IEnumerable<MigrationItemType> ConfigurationType => _allConfigTypes;

        public string FriendlyDefinitionName => TypeId.GetTranslatedString(CultureInfo.CurrentUICulture);

        public IValueLocator ValueLocator => new MultiRowLocator(action.TableName);

        // These are optional properties used to constrain the data that persists on a given EnvironmentValue
        public bool IsSensitiveValue => false;
        /// <summary>
        /// URL-length limit instead of a column length, because the value sits inside XML and not
        /// in its own column.
        /// </summary>
        public Restrictions ValueRestrictions => Restrictions.NoRestrictions
            .WithLength(ValueLengthProvider.MaximumUrlLength);

        public bool ClearIfNoDestinationValue => true;

        public string GetDefaultValue() => string.Empty;

        public ValueWrapper GetSourceValue(
            MigrationItemType configType,
            DatabaseRow configItemRow,
            IEnvironmentValueReader valueReader)
        {
            // Each action row is checked against every action definition, so a mismatch must give
            // NoValue and not an empty value.
            if (IsRowMatchingActionType(configItemRow))
            {
                var matchActiveActionRows = valueReader.GetRowsFromTable(
                    wfactioncfg.TableName,
                    wfactioncfg.Columns.ACTIONNUM,
                    configItemRow.GetColumnAsLong(action.Columns.ACTIONNUM));

                // The rows are merged before the lookup because one action's XML can span several
                // rows.
                var wfActionCfgXml = WfActionConfigXmlHandler.GetCombinedXml(matchActiveActionRows);
                var ev = WfActionConfigXmlHandler.GetEnvironmentValue(wfActionCfgXml, TypeId);
                return new ValueWrapper(ev);
            }

            // The action type for this row is different from the one this definition is for
            // So we have no value for this definition
            return ValueWrapper.NoValue;
        }

        /// <summary>
        /// Addin actions share one action type, so the registration GUID (case-insensitive) decides
        /// which addin a definition belongs to; other types match on type alone.
        /// </summary>
        private bool IsRowMatchingActionType(DatabaseRow actionRow)
        {
            var actionType = (ActionType)actionRow.GetColumnAsLong(action.Columns.ACTIONTYPE);
            var actionGuid = actionRow.GetColumnAsString(action.Columns.ADDINTYPEID);

            // Additional registration GUID checks only needed when we know we are dealing with an addinaction
            if (_actionType == ActionType.Addin)
            {
                // Check if the settings in wfactioncfg belongs to this if it has the same action type
                return _actionType == actionType && StringUtils.EqualsIgnoreCultureIgnoreCase(actionGuid, _actionGuid);
            }

            return _actionType == actionType;
        }
    }
}
