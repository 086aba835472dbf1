using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Linq;
using Schema = FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// A registry for retrieving an IFileTypeDataAccessFactory.
    /// </summary>
    public class FileTypeDataAccessRegistry
    {
        /// <summary>
        /// Lazy creates the registry on first access to Instance, so the instance exists only once
        /// it is asked for.
        /// </summary>
        private static System.Lazy<Meldanix.Core.Data.FileTypeDataAccessRegistry> _instance =
            new System.Lazy<Meldanix.Core.Data.FileTypeDataAccessRegistry>(() =>
            {
                return new Meldanix.Core.Data.FileTypeDataAccessRegistry();
            });

        /// <summary>
        /// A singleton instance of the registry to retrieve the factory.
        /// </summary>
        public static FileTypeDataAccessRegistry Instance => _instance.Value;

        /// <summary>
        /// Stays null until InitializeFactory is called; GetService returns the default factory
        /// until then.
        /// </summary>
        private IFileTypeDataAccessFactory _factory = null;

        /// <summary>
        /// Private so Instance remains the only way to obtain the registry.
        /// </summary>
        private FileTypeDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initialize the factory for data access of file types.
        /// </summary>
        ///
        /// <param name="factory">The factory used to retrieve data access.</param>
        public void InitializeFactory(Meldanix.Core.Data.IFileTypeDataAccessFactory factory)
        {
            // Overwrites any earlier factory; null reverts to the default factory.
            _factory = factory;
        }

        /// <summary>
        /// Gets the initialized factory service. If a factory is not initialized, it will return a default factory.
        /// </summary>
        ///
        /// <returns>Returns <see cref="Meldanix.Core.Data.IFileTypeDataAccessFactory"/> instance.</returns>
        public Meldanix.Core.Data.IFileTypeDataAccessFactory GetService()
        {
            // Unlike the external system registry, this GetService is public; a new default
            // factory is built per call when none is set.
            return _factory ?? new Meldanix.Core.Data.FileTypeDataAccessFactory();
        }
    }

    /// <summary>
    /// Default factory creating a FileTypeDataAccess for the given data source on each call.
    /// </summary>
    internal class FileTypeDataAccessFactory : Meldanix.Core.Data.IFileTypeDataAccessFactory
    {
        public Meldanix.Core.Data.IFileTypeDataAccess Create(string dataSourceName)
        {
            return new Meldanix.Core.Data.FileTypeDataAccess(dataSourceName);
        }
    }

    /// <summary>
    /// Data access object for the FileType object.
    /// </summary>
    public class FileTypeDataAccess : DataAccessBase, Meldanix.Core.Data.IFileTypeDataAccess
    {
        #region Constructor

        ///<summary>
        /// Initialize the FileTypeDataAccess object with the datasource pointing to the data provider dll.
        ///</summary>
        ///
        /// <param name="datasource">Used with the constructor to identify the data abstraction library provider.</param>
        public FileTypeDataAccess(string datasource) : base(datasource)
        {
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Get the file type for the given number.
        /// </summary>
        /// 
        /// <param name="id">Number (<see cref="filetype"/>.<see cref="filetype.Columns.FILETYPENUM"/>) of the file type to get</param>
        /// <returns>
        /// Returns the FileType object matching the given id.  Returns null if no match is found.
        /// </returns>
        public FileType GetFileType(long id)
        {
            WhereClause where = new WhereClause();

            where.Add(Schema.filetype.Columns.FILETYPENUM, id);

            // Single-row select on the number; the documented result for no match is null.
            return this.NewDataOperation().Select<FileType>(where);
        }

        /// <summary>
        /// Get a list of all the file types.
        /// </summary>
        ///
        /// <returns>
        /// Returns the list of FileType objects.  Returns an empty list if no match is found.
        /// </returns>
        public FileTypeList GetFileTypes()
        {
            OrderClause order = new OrderClause();

            // Sorting by file type name ascending gives callers a stable, name-ordered list.
            order.Add(Schema.filetype.Columns.FILETYPESTR, Meldanix.Data.Legacy.OrderType.Ascending);

            // A null filter selects every file type; only the ordering is applied.
            return this.NewDataOperation().SelectList<FileTypeList>(null, order);
        }

        #endregion Public Methods
    }
}
