/*
 * Base for environment values kept in one column of a configuration item's own row, counted only
 * on rows that a predicate supplied by the caller accepts. The same predicate drives both the
 * locator returned by ValueLocator and the check in GetSourceValue, so the rows located and the
 * rows read share one rule. Subclasses pass in the type, table, column and predicate through a
 * constructor, and the length limit comes from the column's schema.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers
{
    public abstract class ConditionalColumnValueDefinition : IValueDefinition
    {
        private readonly Func<DatabaseRow, bool> _conditionalChecker;
        private readonly string _tableName;
        private readonly string _columnName;

        /// <summary>
        /// Overload for a single configuration type, which wraps it in a one-element array and
        /// forwards to the constructor that takes a sequence.
        /// </summary>
        public ConditionalColumnValueDefinition(
            EnvironmentValueType definitionType,
            MigrationItemType configurationTypes,
            string tableName,
            string columnName,
            Func<DatabaseRow, bool> isEvRow)
            : this(definitionType, new[] { configurationTypes }, tableName, columnName, isEvRow)
        {
        }

        public ConditionalColumnValueDefinition(
            EnvironmentValueType definitionType,
            IEnumerable<MigrationItemType> configurationTypes,
            string tableName,
            string columnName,
            Func<DatabaseRow, bool> isEvRow)
        {
            TypeId = definitionType;
            ConfigurationType = configurationTypes;
            _tableName = tableName;
            _columnName = columnName;
            _conditionalChecker = isEvRow;
        }

        public EnvironmentValueType TypeId { get; }
        public IEnumerable<MigrationItemType> ConfigurationType { get; }

        public string FriendlyDefinitionName => TypeId.GetTranslatedString(CultureInfo.CurrentUICulture);

        /// <summary>
        /// A new locator is built on each access, and each one shares the stored predicate.
        /// </summary>
        public IValueLocator ValueLocator => new ConditionalColumnLocator(_tableName, _columnName, _conditionalChecker);

        public virtual bool IsSensitiveValue => false;

        /// <summary>
        /// The cap is read from the table definition on each access; for example, a column declared
        /// with length 255 yields a length restriction of 255.
        /// </summary>
        public virtual Restrictions ValueRestrictions =>
            Restrictions.NoRestrictions.WithLength(ValueLengthProvider.GetMaximumColumnLength(_tableName, _columnName));

        public bool ClearIfNoDestinationValue => true;

        public virtual string GetDefaultValue() => string.Empty;

        public virtual ValueWrapper GetSourceValue(
            MigrationItemType configType,
            DatabaseRow configItemRow,
            IEnvironmentValueReader valueReader)
        {
            // Rows that the predicate rejects carry no value for this definition, so NoValue is
            // returned in place of the column contents.
            if (_conditionalChecker(configItemRow))
            {
                return new ValueWrapper(configItemRow.GetColumnAsString(_columnName));
            }

            return ValueWrapper.NoValue;
        }
    }
}
