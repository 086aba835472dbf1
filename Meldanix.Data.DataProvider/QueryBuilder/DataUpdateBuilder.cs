/*
 * Holds the checks shared by update builders: subclasses add SET assignments through
 * AddEqualsCondition and call these static validators before building a query.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal abstract class DataUpdateBuilder
    {
        internal abstract DataUpdateBuilder AddEqualsCondition(DatabaseColumn column, object value);

        protected static void ValidateTableDefinition(TableDefinition tableDefinition)
        {
            // Rejects both a missing definition and the shared Empty definition.
            if (tableDefinition == null || tableDefinition == TableDefinition.Empty)
            {
                throw new InvalidOperationException("DataObject type must have a valid TableDefinition");
            }
        }

        protected static void ValidateSetColumns(IdentityProvider identityProvider, IEnumerable<DatabaseColumn> databaseColumns)
        {
            // Names compare ignoring case, so setting "Status" and then "STATUS" counts as the
            // same column, and the second one throws.
            var set = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
            foreach (var column in databaseColumns)
            {
                // The identity check runs before the duplicate check, so a repeated identity
                // column is reported as an identity error.
                if (identityProvider.IsIdentityColumn(column))
                {
                    throw new InvalidOperationException(
                        "Cannot update identity column \"" + column.Name +  "\" in table \"" + column.TableDefinition.TableName + "\""
                    );
                }
                if (!set.Add(column.Name))
                {
                    throw new InvalidOperationException("Cannot set the same column multiple times in a statement");
                }
            }
        }
    }
}
