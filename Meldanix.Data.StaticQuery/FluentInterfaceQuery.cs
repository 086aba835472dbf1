using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.QueryBuilder;
using System;
using System.Collections.Concurrent;

namespace Meldanix.Data.StaticQuery
{
   /// <summary>
   ///    Query class for generating fluent interface style queries.
   /// </summary>
   public abstract class FluentInterfaceQuery : ICloneable
   {
      /// <summary>
      /// Returns a new <see cref="FluentInterfaceQuery"/> that is a memberwise copy of <see langword="this"/>.
      /// </summary>
      /// <returns>a copy of the Query</returns>
      public virtual object Clone()
      {
         // Shallow copy: the clone shares the compiled-query cache dictionary with the original,
         // so entries built by either are seen by both.
         return this.MemberwiseClone();
      }

      /// <summary>
      /// Gets or sets whether the query should be parameterized, or have all of the literal values that this
      /// <see cref="FluentInterfaceQuery"/> is configured with directly injected into the SQL statement.
      /// </summary>
      /// <remarks>
      /// If using the extension methods on the <see cref="Database"/> class, like
      /// <see cref="Database.ExecuteQuery{T}(Query, DBLockType, DatabaseLocations)"/>, (which should almost always be used)
      /// then this does not need to be set - whether it is true or false, any parameterized values will have actual
      /// parameter objects sent to the database.
      /// </remarks>
      protected bool SuppressParameterization { get; set; }

      /// <summary>
      /// Each implementation emits SQL for one provider and identity scheme; results are cached per
      /// QueryKey below.
      /// </summary>
      private protected abstract CompiledQuery BuildCompiledQuery(QueryBuilderProvider queryProvider, IdentityProvider identityProvider);

      //We cache CompiledQueries for each valid permutation of database-related settings to avoid re-building a fluent query definition multiple times
      private ConcurrentDictionary<QueryKey, LoggedCompiledQuery> _dbTypeSpecificCompiledQueries = new ConcurrentDictionary<QueryKey, LoggedCompiledQuery>();

      /// <summary>
      /// Returns the <see cref="CompiledQuery"/> for this query, using the specified <see cref="Meldanix.Data.Database.DatabaseProperties"/>.
      /// </summary>
      /// <param name="databaseProperties">
      /// <see cref="Meldanix.Data.Database.DatabaseProperties"/> which contains information about
      /// the <see cref="DatabaseProvider"/>, default unicode support, etc.
      /// </param>
      /// <returns></returns>
      internal LoggedCompiledQuery GetLoggedCompiledQuery(Meldanix.Data.Database.DatabaseProperties databaseProperties)
      {
         Guard.VerifyArgumentNotNull(databaseProperties);

         // Building the key throws for an Unknown provider, so no SQL is generated for one.
         QueryKey key = new QueryKey(databaseProperties);
         // The lookup and the add are not atomic, so two threads may both build the query; TryAdd
         // keeps the first result, and the losing thread still returns its own equivalent copy.
         if (!_dbTypeSpecificCompiledQueries.TryGetValue(key, out LoggedCompiledQuery cached))
         {
            //Build a QueryBuilderProvider from our dbType - we'll use the QueryBuilderProvider to generate the SQL statement
            //based on which DatabaseProvider the DatabaseObject is configured to use.
            QueryBuilderProvider queryProvider = databaseProperties.CreateQueryBuilderProvider();
            // Every cached entry is created with logging turned on and a new query id of its own.
            cached = new LoggedCompiledQuery(
                rootCompiledQuery: BuildCompiledQuery(queryProvider: queryProvider, identityProvider: databaseProperties.IdentityProvider),
                needsCopied: true,
                queryId: new QueryId());
            // A false result only means another thread added the key first, so it is discarded.
            _ = _dbTypeSpecificCompiledQueries.TryAdd(key, cached);
         }
         return cached;
      }

      /// <summary>
      /// A collection of options that will determine the type of query that results from a <see cref="FluentInterfaceQuery"/>
      /// </summary>
      /// <remarks>
      /// Queries built with a <see cref="FluentInterfaceQuery"/> are now cached.  This was done without including the database information
      /// which ended up breaking product code because the queries were built for one database (currently a mock...) and then that
      /// cached query was then used against other database types.  This key is used by the dictionary of cached queries to
      /// use a query for a specific
      /// </remarks>
      protected internal struct QueryKey : IEquatable<QueryKey>
      {
         /// <summary>
         /// Only the provider, unicode support and 64-bit number support take part in equality;
         /// other database properties with the same three values share one cached query.
         /// </summary>
         internal QueryKey(Database.DatabaseProperties props)
         {
            Guard.VerifyArgumentNotNull(props);
            Guard.VerifyArgumentNotFalse(
                props.DatabaseProvider != DatabaseProvider.Unknown,
                "DatabaseProvider",
                "Cannot generate SQL query with an invalid DatabaseProvider");

            Properties = props;
         }

         internal DatabaseProvider DatabaseProvider => Properties.DatabaseProvider;

         internal bool SupportsUnicode => Properties.SupportsUnicode;

         internal bool Supports64BitNumbers => Properties.Supports64BitNumbers;

         internal Database.DatabaseProperties Properties { get; }

         public override int GetHashCode()
         {
            // FNV-style mix: start from the offset basis, then for each field multiply by the
            // prime and XOR in that field's hash.
            int hash = unchecked((int)2_166_136_261);
            // Overflow is expected while mixing and must wrap instead of throwing in a checked
            // build.
            unchecked
            {
               hash = hash * 16_777_619 ^ DatabaseProvider.GetHashCode();
               hash = hash * 16_777_619 ^ SupportsUnicode.GetHashCode();
               hash = hash * 16_777_619 ^ Supports64BitNumbers.GetHashCode();
            }

            return hash;
         }

         /// <summary>
         /// This must compare the same three fields that GetHashCode mixes, or dictionary lookups
         /// will miss equal keys.
         /// </summary>
         public override bool Equals(object obj)
         {
            if (obj is QueryKey key)
            {
               if (key.DatabaseProvider == DatabaseProvider)
               {
                  if (key.SupportsUnicode == SupportsUnicode)
                  {
                     if (key.Supports64BitNumbers == Supports64BitNumbers)
                     {
                        return true;
                     }
                  }
               }
            }
            return false;
         }

         public bool Equals(QueryKey other)
         {
            if (other.DatabaseProvider == DatabaseProvider && other.SupportsUnicode == SupportsUnicode && other.Supports64BitNumbers == Supports64BitNumbers)
            {
               return true;
            }
            return false;
         }

         public static bool operator ==(QueryKey firstKey, QueryKey secondKey)
         {
            return firstKey.Equals(secondKey);
         }

         public static bool operator !=(QueryKey firstKey, QueryKey secondKey)
         {
            return !(firstKey.Equals(secondKey));
         }
      }
   }

}
