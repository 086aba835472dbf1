using Meldanix.ADCU.Migration;
using Meldanix.Data;
using System.Linq;

namespace FenteLor.DatabaseUpgrade
{
    /// <summary>
    /// Interface that defines the commands used for migration definitions.
    /// </summary>
    internal interface IOnBaseMigrationBuilder
    {
        /// <summary>
        /// Adds the specified columns to the type's table. The specified column definitions must allow null values,
        /// as they will be empty after the migration.  If the columns need values, use <see cref="IDatabaseContextDataBuilder{TDataBuilder}.SetColumnValues(DatabaseColumn, object, DataFilter, RepetitionPolicy)"/>
        /// instead within the data portion of the migration.
        /// </summary>
        IOnBaseMigrationBuilder AddColumns<T>(params DatabaseColumn[] columns) where T : DataObject, new();

        /// <summary>
        /// Adds the specified columns to the type's table. The specified column definitions may be non-null, however,
        /// the data in the columns will be undefined until the commands are filled.  This operation should only be used
        /// if the data portion of the migration immediately fills the column with an initial value.
        /// </summary>
        IOnBaseMigrationBuilder AddUninitializedColumns<T>(params DatabaseColumn[] columns) where T : DataObject, new();

        /// <summary>
        /// Creates the specified indexes on the type's table.
        /// </summary>
        IOnBaseMigrationBuilder AddIndexes<T>(params IndexBuilder<T>[] indexes) where T : DataObject, new();

        /// <summary>
        /// Creates the specified database table from the type definition.
        /// </summary>
        IOnBaseMigrationBuilder AddTable<T>() where T : DataObject, new();

        /// <summary>
        /// Drops the specified indexes from the type's table.  The indexes must already exist.
        /// </summary>
        IOnBaseMigrationBuilder DropIndexes<T>(params IndexBuilder<T>[] indexes) where T : DataObject, new();

        /// <summary>
        /// Increases the specified char column length
        /// </summary>
        IOnBaseMigrationBuilder IncreaseColumnLength<T>(CharColumn column, int length) where T : DataObject, new();

        /// <summary>
        /// Increases the specified varchar column length
        /// </summary>
        IOnBaseMigrationBuilder IncreaseColumnLength<T>(VarcharColumn column, int length) where T : DataObject, new();
    }
}
