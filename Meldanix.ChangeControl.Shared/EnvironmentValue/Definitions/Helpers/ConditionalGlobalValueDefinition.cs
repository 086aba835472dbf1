/*
 * Base for one system-wide environment value kept in a name/value style table, where the value
 * sits in one column of the row whose filter column holds an expected text. GetSourceValue ignores
 * the configuration item row and asks the reader for that single matching row, while the locator
 * picks rows through IsEvRow. Both paths key on the same filter column and expected text.
 * Subclasses pass only the table, the two columns and the filter text, and the length limit comes
 * from the value column's schema.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers
{
    public abstract class ConditionalGlobalValueDefinition : IValueDefinition
    {
        private readonly string _tableName;
        private readonly DatabaseColumn _columnContainingValue;
        private readonly DatabaseColumn _filterColumn;
        private readonly string _expectedValueForFilterColumn;

        public ConditionalGlobalValueDefinition(
            EnvironmentValueType definitionType,
            MigrationItemType configurationTypes,
            string tableName,
            DatabaseColumn columnContainingValue,
            DatabaseColumn filterColumn,
            string expectedValueForFilterColumn)
        {
            TypeId = definitionType;
            // This constructor accepts a single configuration type and wraps it in a one-element
            // array.
            ConfigurationType = new[] { configurationTypes };
            _tableName = tableName;
            _columnContainingValue = columnContainingValue;
            _filterColumn = filterColumn;
            _expectedValueForFilterColumn = expectedValueForFilterColumn;
        }

        public EnvironmentValueType TypeId { get; }
        public IEnumerable<MigrationItemType> ConfigurationType { get; }

        public string FriendlyDefinitionName => TypeId.GetTranslatedString(CultureInfo.CurrentUICulture);

        public IValueLocator ValueLocator =>
            new ConditionalColumnLocator(_tableName, _columnContainingValue, IsEvRow);

        /// <summary>
        /// This predicate is handed to the locator. It reads the filter column as a string and
        /// compares it with the expected text through StringUtils.EqualsIgnoreCultureIgnoreCase.
        /// </summary>
        private bool IsEvRow(DatabaseRow row) =>
            StringUtils.EqualsIgnoreCultureIgnoreCase(row.GetColumnAsString(_filterColumn), _expectedValueForFilterColumn);

        public virtual bool IsSensitiveValue => false;

        public virtual Restrictions ValueRestrictions => Restrictions.NoRestrictions
            .WithLength(ValueLengthProvider.GetMaximumColumnLength(_tableName, _columnContainingValue));

        /// <summary>
        /// This member is not virtual here, so subclasses cannot turn off clearing.
        /// </summary>
        public bool ClearIfNoDestinationValue => true;

        public virtual string GetDefaultValue() => string.Empty;

        public virtual ValueWrapper GetSourceValue(
            MigrationItemType configType,
            DatabaseRow configItemRow,
            IEnvironmentValueReader valueReader)
        {
            // The row passed in is unused. The value comes from the single row whose filter column
            // holds the expected text, and NoValue is returned when the reader reports no such
            // row.
            if (valueReader.TryGetSingleRow(
                _tableName,
                _filterColumn,
                _expectedValueForFilterColumn,
                out var evRow))
            {
                return new ValueWrapper(evRow.GetColumnAsString(_columnContainingValue));
            }

            return ValueWrapper.NoValue;
        }
    }
}
