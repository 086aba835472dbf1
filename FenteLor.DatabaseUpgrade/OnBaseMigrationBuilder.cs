/*
 * Adapts the IOnBaseMigrationBuilder interface onto an ADCU MigrationBuilder. Each method passes
 * its arguments to the wrapped builder and returns this instance, so calls can be chained. Every
 * member is virtual, so a subclass can override single steps.
 */
using Meldanix.ADCU.Migration;
using Meldanix.Data;

namespace FenteLor.DatabaseUpgrade
{
  internal class OnBaseMigrationBuilder : IOnBaseMigrationBuilder
  {
    private MigrationBuilder _migrationBuilder;

    internal OnBaseMigrationBuilder(MigrationBuilder migrationBuilder)
    {
      _migrationBuilder = migrationBuilder;
    }

    public virtual IOnBaseMigrationBuilder AddColumns<T>(params DatabaseColumn[] columns) where T : DataObject, new()
    {
      _migrationBuilder.AddColumns<T>(columns);
      return this;
    }

    /// <inheritdoc />
    public virtual IOnBaseMigrationBuilder AddUninitializedColumns<T>(params DatabaseColumn[] columns) where T : DataObject, new()
    {
      // Uninitialized columns are added the same way as ordinary ones. NewColumnMigrationBuilder,
      // by contrast, does nothing for this call.
      return AddColumns<T>(columns);
    }

    public virtual IOnBaseMigrationBuilder AddIndexes<T>(params IndexBuilder<T>[] indexes) where T : DataObject, new()
    {
      // The type argument T is inferred from the IndexBuilder<T> array, so the index builders pass
      // through unchanged.
      _migrationBuilder.AddIndexes(indexes);
      return this;
    }

    public virtual IOnBaseMigrationBuilder AddTable<T>() where T : DataObject, new()
    {
      _migrationBuilder.AddTable<T>();
      return this;
    }

    public virtual IOnBaseMigrationBuilder DropIndexes<T>(params IndexBuilder<T>[] indexes) where T : DataObject, new()
    {
      _migrationBuilder.DropIndexes(indexes);
      return this;
    }

    public virtual IOnBaseMigrationBuilder IncreaseColumnLength<T>(CharColumn column, int length) where T : DataObject, new()
    {
      _migrationBuilder.IncreaseColumnLength<T>(column, length);
      return this;
    }

    public virtual IOnBaseMigrationBuilder IncreaseColumnLength<T>(VarcharColumn column, int length) where T : DataObject, new()
    {
      _migrationBuilder.IncreaseColumnLength<T>(column, length);
      return this;
    }
  }
}
