using Meldanix.Data;
using System.Collections.Generic;
using System.Linq;

namespace FenteLor.DatabaseUpgrade
{
    /// <summary>
    /// Interface that defines the commands for post migration definitions.
    /// </summary>
    internal interface IOnBasePostMigrationBuilder
    {
        /// <summary>
        /// Gets the data builder used to configure post migration data updates.
        /// </summary>
        OnBaseDataBuilder DataBuilder { get; }

        /// <summary>
        /// Gets the database from post migration data updates.
        /// </summary>
        DatabaseContext DatabaseContext { get; }

        /// <summary>
        /// Adds a max key to be performed after the data migration. This should only be set if the upgrade process
        /// has added data outside of the Next Number process that uses any specified key.
        /// </summary>
        /// <param name="key"></param>
        void AddMaxNumkey(LegacyKeys key);

        /// <summary>
        /// Adds ProductionSold table entries to the Product Sold table.
        /// </summary>
        void InsertProductSold(IEnumerable<productsold> productsoldList);
    }
}
