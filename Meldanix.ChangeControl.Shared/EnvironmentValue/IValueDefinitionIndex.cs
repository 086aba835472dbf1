/*
 * Looks up value definitions by value type, by configuration item type or by table name. It also
 * lists every definition and the migration item types they cover.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue
{
    public interface IValueDefinitionIndex
    {
        IEnumerable<IValueDefinition> GetAllDefinitions();

        IValueDefinition GetDefinition(EnvironmentValueType valueDefinitionType);

        bool TryGetDefinition(EnvironmentValueType valueDefinitionType, out IValueDefinition def);

        IEnumerable<IValueDefinition> GetDefinitionsForItem(MigrationItemType configType);

        /// <summary>
        /// One table can map to several definitions, so this yields a collection.
        /// </summary>
        bool TryGetDefinitionForTable(string tableName, out IEnumerable<IValueDefinition> valueDef);

        IEnumerable<MigrationItemType> GetMigrationItemsForDefinitions();
    }
}
