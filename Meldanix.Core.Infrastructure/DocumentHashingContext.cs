using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Query methods for Document Hashings. 
    /// </summary>
    public class DocumentHashingContext : IDocumentHashingContext
    {
        // Holds the database context.
        private DatabaseContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentHashingContext"/> class.
        /// </summary>
        /// <param name="context">The data source</param>
        internal DocumentHashingContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Factory method for creating a context. 
        /// </summary>
        /// <param name="dataSourceName">The name of the data source name. Null denotes default data source. </param>
        /// <returns>A new Document Hashing context</returns>
        public static IDocumentHashingContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }


        /// <summary>
        /// Sets up a context around a database context. 
        /// </summary>
        /// <param name="context">The data base context.</param>
        /// <returns>A new Document Hashing context that wraps the database context.</returns>
        public static IDocumentHashingContext Create(DatabaseContext context)
        {
            return new DocumentHashingContext(context);
        }

        /// <summary>
        /// Lazily loads the results of a select query using a data reader.
        /// </summary>
        /// <param name="itemNum">The item id.</param>
        /// <param name="revNum">The document revision.</param>
        /// <param name="fileTypeNum">The file type number.</param>
        /// <returns>Lazily loaded results of the query</returns>
        public IEnumerable<dochash> GetHash(long itemNum, long revNum, long fileTypeNum)
        {
            // Arguments go in the placeholder order of _getHash (item, file type, revision), not
            // in this method's parameter order; swapping them would silently match the wrong rows.
            // The result is lazy, so the query runs only when enumerated.
            return _context.Execute(_getHash, itemNum, fileTypeNum, revNum).Select(x => x.GetDataObject<dochash>());
        }

        /// <summary>
        /// Inserts a row into the doc hash table
        /// </summary>
        /// <param name="dh">The doc hash</param>
        /// <returns>success</returns>
        public bool Insert(dochash dh)
        {
            return _context.Insert(dh);
        }

        /// <summary>
        /// Updates the given doc hash
        /// </summary>
        /// <param name="itemNum">id of the item of the doch hash</param>
        /// <param name="revNum">document revision of the doc hash</param>
        /// <param name="fileTypeNum">file type number</param>
        /// <param name="userNum">id of user who or installation process that is updating its hash time/date and hash value</param>
        /// <param name="date">hash date</param>
        /// <param name="hash">hash value</param>
        /// <returns>Success</returns>
        public long UpdateHash(long itemNum, long revNum, long fileTypeNum, long userNum, DateTime date, string hash)
        {
            // Values follow _updateHash placeholder order: the three SET values (hash, user, date)
            // first, then the WHERE keys item, file type, revision. The returned count is zero
            // when no row matches, since nothing is inserted here.
            return _context.Execute(_updateHash, hash, userNum, date, itemNum, fileTypeNum, revNum);
        }


        /// <summary>
        /// Locks a connection from the pool for the duration. Use this method if you want to
        /// make multiple queries at once and avoid round trips to the pool. You cannot make other
        /// queries during the duration outside of the sustained connection.
        /// </summary>
        /// <returns>A token.</returns>
        public IDisposable SustainedConnection()
        {
            // Dispose the returned token to give the connection back to the pool; until then,
            // other queries on this context must run inside it.
            return _context.ObtainSustainedConnection();
        }

        /// <summary>
        /// Placeholders bind positionally in the order item, file type, revision, which GetHash
        /// must mirror.
        /// </summary>
        private static IQuery _getHash =
     Select.From<dochash>()
        .Where.Column(dochash.Columns.ITEMNUM).Equals.Value
            .And.Column(dochash.Columns.FILETYPENUM).Equals.Value
            .And.Column(dochash.Columns.DOCREVNUM).Equals.Value.EndQuery;

        /// <summary>
        /// SET values come before WHERE values when binding, so callers pass hash, user and date
        /// ahead of the three keys.
        /// </summary>
        private static IModifierQuery<dochash> _updateHash =
            Update<dochash>.Set.Column(dochash.Columns.HASHDATA).Equals.Value
      .Column(dochash.Columns.USERNUM).Equals.Value
      .Column(dochash.Columns.HASHDATE).Equals.Value
               .Where.Column(dochash.Columns.ITEMNUM).Equals.Value.And
           .Column(dochash.Columns.FILETYPENUM).Equals.Value.And
           .Column(dochash.Columns.DOCREVNUM).Equals.Value.EndQuery;
    }
}
