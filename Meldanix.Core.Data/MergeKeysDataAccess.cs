using System;
using Meldanix.Types;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registy of <see cref="IMergeKeysDataAccess">Merge Keys data access operations</see>
    /// </summary>
    public class MergeKeysDataAccessRegistry
    {
        /// <summary>
        /// The instance of the <see cref="MergeKeysDataAccessRegistry" /> class.
        /// </summary>
        public static MergeKeysDataAccessRegistry Instance
        {
            // Lazy<T> defers building the registry until first access and does so once,
            // thread-safe.
            get { return _instance.Value; }
        }

        /// <summary>
        /// The lazy initialized instance of this class.
        /// </summary>
        private static Lazy<MergeKeysDataAccessRegistry> _instance = new Lazy<MergeKeysDataAccessRegistry>(
            () => new MergeKeysDataAccessRegistry()
        );

        private IMergeKeysDataAccessFactory _factory;

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeKeysDataAccessRegistry" /> class.
        /// </summary>
        private MergeKeysDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the factory.
        /// </summary>
        /// <param name="factory">The factory to initialize with.</param>
        public void InitializeFactory(IMergeKeysDataAccessFactory factory)
        {
            // A null factory is accepted and brings back the default fallback in GetService.
            _factory = factory;
        }

        /// <summary>
        /// Gets the instance of the service.
        /// </summary>
        /// <returns>Returns the instance of the service.</returns>
        internal IMergeKeysDataAccessFactory GetService()
        {
            // The default factory is created anew on each call when none was registered.
            return _factory ?? new MergeKeysDataAccessFactory();
        }
    }

    /// <summary>
    /// Factory for merge keys data access operations.
    /// </summary>
    internal class MergeKeysDataAccessFactory : IMergeKeysDataAccessFactory
    {
        /// <summary>
        /// Creates the data access for the data source.
        /// </summary>
        /// <param name="dataSourceName">The data source to create the access for.</param>
        /// <returns>Returns the instance of the data access.</returns>
        public IMergeKeysDataAccess Create(string dataSourceName)
        {
            return new MergeKeysDataAccess(dataSourceName);
        }
    }

    /// <summary>
    /// Data access implementation for merge keys.
    /// </summary>
    internal class MergeKeysDataAccess : Meldanix.Data.Legacy.DataAccessBase, IMergeKeysDataAccess
    {
        /// <summary>
        /// Holds the same name passed to the base constructor; nothing else in this class reads it.
        /// </summary>
        private string _datasourceName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeKeysDataAccess" /> class.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        internal MergeKeysDataAccess(string datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// Gets all the merge keys.
        /// </summary>
        /// <returns>Returns the list of merge keys.</returns>
        public MergeKeyList GetAllMergeKeys()
        {
            // Selects every merge key with no filter or ordering, so the result grows with the
            // table.
            return NewDataOperation().SelectList<MergeKeyList>();
        }
    }
}
