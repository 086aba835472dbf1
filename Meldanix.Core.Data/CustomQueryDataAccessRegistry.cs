using System;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using DataAccessBase = Meldanix.Data.Legacy.DataAccessBase;
using StaticQueryExt = Meldanix.Data.Legacy.StaticQueryExt;
using WhereClause = Meldanix.Data.Legacy.WhereClause;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Provides a way to return an Plugin Implementation of the ICustomQueryDataProvider interface.
    /// </summary>
    public class CustomQueryDataAccessRegistry
    {
        /// <summary>
        /// One registry per process, created on first use; the factory it holds is shared by every
        /// caller.
        /// </summary>
        private static Lazy<CustomQueryDataAccessRegistry> _instance = new Lazy<CustomQueryDataAccessRegistry>(() => { return new CustomQueryDataAccessRegistry(); });
        private ICustomQueryDataAccessFactory _factory;

        /// <summary>
        /// Gets the static instance of this registry.
        /// </summary>
        /// <returns>The <see cref="CustomQueryDataAccessRegistry">CustomQueryDataAccessRegistry</see> instance</returns>
        public static CustomQueryDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Private Constructor to ensure no public creation
        /// </summary>
        private CustomQueryDataAccessRegistry()
        {
        }

        /// <summary>
        /// INTERNAL USE ONLY
        /// Sets the factory that will be used for all custom query data provider creation.
        /// </summary>
        /// <param name="factory">the factory to set</param>
        public void InitializeFactory(ICustomQueryDataAccessFactory factory)
        {
            // Passing null restores the default factory, because GetService falls back when none
            // is set.
            _factory = factory;
        }

        // Internal so it is only accessible to OnBase Object Model teams
        internal ICustomQueryDataAccessFactory GetService()
        {
            // A fresh default factory is built per call while none is set; it holds no state, so
            // the repeated creation changes nothing for callers.
            return _factory ?? new CustomQueryDataAccessFactory();
        }
    }

    // This is the default factory that will be used unless the property was initalized... See registry above
    internal class CustomQueryDataAccessFactory : ICustomQueryDataAccessFactory
    {
        /// <summary>
        /// Each call builds a new access object for the named data source; nothing is shared
        /// between them.
        /// </summary>
        public ICustomQueryDataAccess Create(string dataSourceName)
        {
            return new CustomQueryDataAccess(dataSourceName);
        }
    }
}
