/*
 * Wraps an ADCU PostMigrationBuilder for data work after a migration. It exposes the wrapped
 * DatabaseContext and an OnBaseDataBuilder created over the wrapped data builder. AddMaxNumkey
 * seeds the default max-numkey data for a key. InsertProductSold adds productsold rows only when
 * no row with the same product type exists yet.
 */
using Meldanix.ADCU.Migration;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using System.Collections.Generic;
using System.Linq;

namespace FenteLor.DatabaseUpgrade
{
  internal sealed class OnBasePostMigrationBuilder : IOnBasePostMigrationBuilder
  {
    private PostMigrationBuilder _migrationBuilder;
    /// <summary>
    /// Built once and shared by every instance. The Value placeholder is bound to each row's
    /// producttype at execution, and the query returns a single row holding the count.
    /// </summary>
    private static readonly IQuery _selectProductSold = Select.Columns(productsold.Columns.PRODUCTTYPE.SQLCountOf())
                            .From<productsold>()
                            .Where.Column(productsold.Columns.PRODUCTTYPE).Equals.Value
                          .EndQuery;

    public OnBasePostMigrationBuilder(PostMigrationBuilder postMigrationBuilder)
    {
      _migrationBuilder = postMigrationBuilder;
      DataBuilder = new OnBaseDataBuilder(_migrationBuilder.DataBuilder);
    }

    public DatabaseContext DatabaseContext => _migrationBuilder.DatabaseContext;

    public OnBaseDataBuilder DataBuilder { get; }

    public void AddMaxNumkey(LegacyKeys key)
    {
      DataBuilder.SetDefaultData(MaxNumKeysData.Instance.GetMaxNumKeys(key));
    }

    /// <summary>
    /// inserts new rows into the ProductSold table if those rows do not exist
    /// </summary>
    /// <param name="productsoldList">The new productsold rows to be inserted</param>
    public void InsertProductSold(IEnumerable<productsold> productsoldList)
    {
      foreach (productsold productsold in productsoldList)
      {
        long? productTypeCount = DatabaseContext.Execute(_selectProductSold, productsold.producttype).Single().GetSqlCount(productsold.Columns.PRODUCTTYPE.SQLCountOf());
        // Only a count of exactly zero leads to an insert, so a product type that is already
        // present is skipped.
        if (productTypeCount == 0)
        {
          DatabaseContext.Insert(productsold);
        }
      }
    }
  }
}
