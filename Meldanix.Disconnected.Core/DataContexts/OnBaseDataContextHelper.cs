/*
 * Binds the SQL Server CE helper base to OnBaseDataContext, which OnBaseDataContextManager uses to
 * drop and create indexes and update the schema; Dump writes a table's entity type and then each
 * row's ToString output to the console.
 */
using System;
using System.Data.Linq;
using System.Linq;

namespace Meldanix.Disconnected.Core.DataContexts
{
    using Meldanix.Disconnected.Core.Data;

    /// <summary>
    /// Provides methods for simplifying the process of commiting changes to the database.
    /// </summary>
    internal sealed class OnBaseDataContextHelper : SqlServerCeDataContextHelper<OnBaseDataContext>
    {
        public OnBaseDataContextHelper( OnBaseDataContext context )
            : base(context)
        {
        }

        public static void Dump<T>( Table<T> table )
            where T : class
        {
            Console.WriteLine(typeof(T));

            foreach( T item in table.Select(x => x) )
            {
                Console.WriteLine(item.ToString());
            }
        }
    }
}
