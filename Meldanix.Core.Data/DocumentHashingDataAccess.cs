using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Process-wide holder for the hashing data access factory; a factory passed to
    /// InitializeFactory replaces the default for every later GetService call.
    /// </summary>
    public class DocumentHashingDataAccessRegistry
    {

        public static DocumentHashingDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        private DocumentHashingDataAccessRegistry()
        { }

        public void InitializeFactory(IDocumentHashingDataAccessFactory factory)
        {
            _factory = factory;
        }
        public IDocumentHashingDataAccessFactory GetService()
        {
            // With no factory installed, a new default factory is built on each call rather than
            // cached, so installing one later still takes effect.
            return _factory ?? new DocumentHashingDataAccessFactory();
        }
        /// <summary>
        /// Lazy gives one registry per process, created on first access to Instance; the field is
        /// public, so outside code can reach it directly.
        /// </summary>
        public static Lazy<DocumentHashingDataAccessRegistry> _instance = new Lazy<DocumentHashingDataAccessRegistry>(() => new DocumentHashingDataAccessRegistry());
        private IDocumentHashingDataAccessFactory _factory;
    }

    /// <summary>
    /// Default factory; each Create call returns a fresh data access bound to the given session.
    /// </summary>
    internal class DocumentHashingDataAccessFactory : IDocumentHashingDataAccessFactory
    {
        public IDocumentHashingDataAccess Create(Session session)
        {
            return new DocumentHashingDataAccess(session);
        }
    }

    /// <summary>
    /// Class that handles the data access needed in regards to
    /// dochash table.
    /// </summary>
    public class DocumentHashingDataAccess : DataAccessBase, IDocumentHashingDataAccess
    {
        /// <summary>
        /// Kept from the constructor; the base class is given only the session's data source name.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Constructor for the DataAccess
        /// </summary>
        /// <param name="Session"></param>
        public DocumentHashingDataAccess(Session Session) : base(Session.DataSourceName)
        {
            _session = Session;
        }

        /// <summary>
        /// Inserts a new hashdata record into dochash table. If a record with the
        /// given ItemNum, RevNum, and FileTypeNum exists, then the hashdata and hashdate will be updated.
        /// </summary>
        public void InsertOrUpdateHash(long ItemNum, long RevNum, long FileTypeNum, long UserNum, DateTime Date, string Hash)
        {
            // An empty hash is rejected before any query runs, so no row is written without hash
            // data.
            if (string.IsNullOrEmpty(Hash))
            {
                throw new Exception("The supplied Hash value cannot be null or empty.");
            }

            // does record already exist?
            using (ObtainSustainedConnection())
            {
                DataOperation op = NewDataOperation();
                // Arguments follow the query's parameter order of item, file type, revision, which
                // differs from this method's item, revision, file type order.
                DataObjectList<dochash> result = _getHash.ExecuteList<dochash>(op, ItemNum, FileTypeNum, RevNum);

                // More than one row for the key is treated as corrupt data and nothing is written.
                if (result.Count > 1)
                {
                    throw new Exception("The supplied Document, Revision and File Type combination cannot have more than one hash value.");
                }
                else if (result.Count > 0)
                {
                    // update the existing record
                    _updateHash.Execute(op, Hash, UserNum, Date, ItemNum, FileTypeNum, RevNum);
                }
                else
                {
                    // insert new hashing record
                    dochash hash = new dochash();
                    hash.itemnum = ItemNum;
                    hash.docrevnum = RevNum;
                    hash.filetypenum = FileTypeNum;
                    hash.usernum = UserNum;
                    hash.hashdate = Date;
                    hash.hashdata = Hash;
                    // Check and insert are separate statements on one sustained connection; two
                    // callers hashing the same key at once can both reach this insert.
                    op.Insert(hash);
                }
            }
        }
        /// <summary>
        /// Gets the hash for the given Document, Revision and FileType combination.
        /// </summary>
        /// <returns></returns>
        public string GetHash(long ItemNum, long RevNum, long FileTypeNum)
        {
            // Returned unchanged when no hash is stored, so callers get an empty string, never
            // null, for a missing hash.
            string result = string.Empty;

            // check the database to see if we've already calculated this hash
            DataObjectList<dochash> hash = _getHash.ExecuteList<dochash>(NewDataOperation(), ItemNum, FileTypeNum, RevNum);

            // should only have 1 record returned from this search because 
            // ITEMNUM, DOCREVNUM and FILETYPENUM combined is the primary key for dochash table.
            if (hash.Count > 1)
            {
                throw new Exception("The supplied Document, Revision and File Type combination cannot have more than one hash value.");
            }
            else if (hash.Count > 0)
            {
                result = hash[0].hashdata;
            }

            return result;
        }

        //The ? notation indicates three primitive parameters: 
        //1) itemnum
        //2) filetypenum
        //3) docrevnum
        private static IQuery _getHash = Select
            .From<dochash>()
                .Where.Column(dochash.Columns.ITEMNUM).Equals.Value
                .And.Column(dochash.Columns.FILETYPENUM).Equals.Value
                .And.Column(dochash.Columns.DOCREVNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Values bind in order: hash data, user, date, then item, file type, revision, matching
        /// the argument order in InsertOrUpdateHash.
        /// </summary>
        private static IModifierQuery<dochash> _updateHash = Meldanix.Data.Update<dochash>
            .Set.Column(dochash.Columns.HASHDATA).Equals.Value
                .Column(dochash.Columns.USERNUM).Equals.Value
                .Column(dochash.Columns.HASHDATE).Equals.Value
                .Where.Column(dochash.Columns.ITEMNUM).Equals.Value
                .And.Column(dochash.Columns.FILETYPENUM).Equals.Value
                .And.Column(dochash.Columns.DOCREVNUM).Equals.Value.EndQuery;
    }
}
