/*
 * Describes one kind of environment value. It gives the value's type ID, the configuration item
 * types it applies to, a locator for the table and column holding it, whether it is sensitive, and
 * its restrictions.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.EnvironmentValue.ValueLocator;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue
{
    public interface IValueDefinition
    {
        EnvironmentValueType TypeId { get; }

        IEnumerable<MigrationItemType> ConfigurationType { get; }

        string FriendlyDefinitionName { get; }

        IValueLocator ValueLocator { get; }

        bool IsSensitiveValue { get; }

        Restrictions ValueRestrictions { get; }

        bool ClearIfNoDestinationValue { get; }

        string GetDefaultValue();

        /// <summary>
        /// The reader is passed in so an implementation can query other tables for the rows that
        /// hold the value.
        /// </summary>
        ValueWrapper GetSourceValue(MigrationItemType configType, DatabaseRow configItemRow, IEnvironmentValueReader valueReader);
    }
}
