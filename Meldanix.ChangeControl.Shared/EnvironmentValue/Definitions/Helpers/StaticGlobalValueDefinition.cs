/*
 * Base for one global environment value held in a column of a table that is read as a single row,
 * tied to no configuration item. ConfigurationType reports only MigrationItemType.None.
 * GetSourceValue ignores the row it is given and asks the reader for the table's single row.
 * Subclasses pass in the value type, the table and the column.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers
{
    public abstract class StaticGlobalValueDefinition : IValueDefinition
    {
        private readonly string _tableName;
        private readonly string _columnContainingValue;

        public StaticGlobalValueDefinition(EnvironmentValueType definitionType, string tableName, string columnName)
        {
            TypeId = definitionType;
            _tableName = tableName;
            _columnContainingValue = columnName;
        }

        public EnvironmentValueType TypeId { get; }
        /// <summary>
        /// A new one-item sequence holding None is produced on each access, because the constructor
        /// takes no configuration types.
        /// </summary>
        public IEnumerable<MigrationItemType> ConfigurationType => MigrationItemType.None.AsEnumerable();

        public string FriendlyDefinitionName => TypeId.GetTranslatedString(CultureInfo.CurrentUICulture);

        public IValueLocator ValueLocator => new StaticColumnLocator(_tableName, _columnContainingValue);

        public virtual bool IsSensitiveValue => false;

        public virtual Restrictions ValueRestrictions =>
            Restrictions.NoRestrictions.WithLength(
                ValueLengthProvider.GetMaximumColumnLength(_tableName, _columnContainingValue));

        public bool ClearIfNoDestinationValue => true;

        public virtual string GetDefaultValue() => string.Empty;

        public virtual ValueWrapper GetSourceValue(
            MigrationItemType configType,
            DatabaseRow emptyRow,
            IEnvironmentValueReader valueReader)
        {
            // When the reader cannot supply a single row for the table, NoValue is returned;
            // otherwise the value column of that row is read as a string.
            if (valueReader.TryGetSingleRow(
                _tableName,
                out var singleRow))
            {
                return new ValueWrapper(singleRow.GetColumnAsString(_columnContainingValue));
            }

            return ValueWrapper.NoValue;
        }
    }
}
