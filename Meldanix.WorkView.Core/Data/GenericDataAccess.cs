namespace Meldanix.WorkView.Core.Data
{
  using Meldanix.Data;
  using Meldanix.Data.Database;
  using Meldanix.Data.Legacy;

  /// <summary>
  /// Data access for the few internally consumed queries needed by Core that do not fit inside of
  /// another <see cref="IDataAccess" /> implementation.
  /// </summary>
  internal class GenericDataAccess : Meldanix.Data.Legacy.DataAccessBase
  {
    /// <summary>
    /// Queries run against the named data source given here.
    /// </summary>
    public GenericDataAccess(string dataSourceName)
      : base(dataSourceName)
    {
    }

    /// <summary>
    /// Re-exposes the protected base members publicly so Core code outside the data-access classes
    /// can run these queries.
    /// </summary>
    public new DataOperation NewDataOperation()
    {
      return base.NewDataOperation();
    }

    internal DatabaseProvider DatabaseProvider
    {
      get { return Database.Properties.DatabaseProvider; }
    }

    public new TransactionScope ObtainTransactionScope()
    {
      return base.ObtainTransactionScope();
    }

    public new OnBaseDatabase Database
    {
      get { return base.Database; }
    }
  }
}
