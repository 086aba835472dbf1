/*
 * Base for environment values read from one column of each configuration item's own row, with no
 * condition applied. Unlike the conditional variants, GetSourceValue always wraps the column
 * contents and never returns NoValue, and the locator addresses the same table and column.
 * Subclasses pass in the value type, the configuration types, the table and the column, and may
 * override sensitivity, restrictions, the default and clearing.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers
{
    public abstract class StaticColumnValueDefinition : IValueDefinition
    {
        private readonly string _tableName;
        private readonly string _columnName;

        public StaticColumnValueDefinition(
            EnvironmentValueType definitionType,
            IEnumerable<MigrationItemType> configurationTypes,
            string tableName,
            string columnName)
        {
            TypeId = definitionType;
            ConfigurationType = configurationTypes;
            _tableName = tableName;
            _columnName = columnName;
        }

        /// <summary>
        /// Overload for a single type, which turns it into a sequence with AsEnumerable and
        /// forwards to the other constructor.
        /// </summary>
        public StaticColumnValueDefinition(
            EnvironmentValueType definitionType,
            MigrationItemType configurationType,
            string tableName,
            string columnName)
            : this(definitionType, configurationType.AsEnumerable(), tableName, columnName)
        {
        }

        public EnvironmentValueType TypeId { get; }
        public IEnumerable<MigrationItemType> ConfigurationType { get; }

        public string FriendlyDefinitionName => TypeId.GetTranslatedString(CultureInfo.CurrentUICulture);

        public IValueLocator ValueLocator => new StaticColumnLocator(_tableName, _columnName);

        public virtual bool IsSensitiveValue => false;

        /// <summary>
        /// The maximum length is taken from the column definition each time this property is read.
        /// </summary>
        public virtual Restrictions ValueRestrictions =>
            Restrictions.NoRestrictions.WithLength(ValueLengthProvider.GetMaximumColumnLength(_tableName, _columnName));

        /// <summary>
        /// This member is virtual here, unlike in the other helper bases, so a subclass can opt out
        /// of clearing.
        /// </summary>
        public virtual bool ClearIfNoDestinationValue => true;

        public virtual string GetDefaultValue() => string.Empty;

        public virtual ValueWrapper GetSourceValue(
            MigrationItemType configType,
            DatabaseRow configItemRow,
            IEnvironmentValueReader valueReader)
        {
            // The configuration type and the reader are unused, and the value is the column read
            // as a string from the given row.
            return new ValueWrapper(configItemRow.GetColumnAsString(_columnName));
        }
    }
}
