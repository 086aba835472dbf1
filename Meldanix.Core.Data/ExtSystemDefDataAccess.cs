using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Linq;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// A registry for retrieving an IExtSystemDefDataAccessFactory.
    /// </summary>
    public class ExtSystemDefDataAccessRegistry
    {
        /// <summary>
        /// Lazy creates the registry on first access to Instance, so the instance exists only once
        /// it is asked for.
        /// </summary>
        private static System.Lazy<Meldanix.Core.Data.ExtSystemDefDataAccessRegistry> _instance =
            new System.Lazy<Meldanix.Core.Data.ExtSystemDefDataAccessRegistry>(() =>
            {
                return new Meldanix.Core.Data.ExtSystemDefDataAccessRegistry();
            });

        /// <summary>
        /// A singleton instance of the registry to retrieve the factory.
        /// </summary>
        public static ExtSystemDefDataAccessRegistry Instance => _instance.Value;

        /// <summary>
        /// Stays null until InitializeFactory is called; GetService falls back to the default
        /// factory meanwhile.
        /// </summary>
        private IExtSystemDefDataAccessFactory _factory = null;

        /// <summary>
        /// Private so Instance remains the only way to obtain the registry.
        /// </summary>
        private ExtSystemDefDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initialize the factory for data access of external system definitions.
        /// </summary>
        ///
        /// <param name="factory">The factory used to retrieve data access.</param>
        public void InitializeFactory(Meldanix.Core.Data.IExtSystemDefDataAccessFactory factory)
        {
            // Replaces any earlier factory; passing null restores the default factory behaviour.
            _factory = factory;
        }

        /// <summary>
        /// Gets the initialized factory service. If a factory is not initialized, it will return a default factory.
        /// </summary>
        ///
        /// <returns>Returns <see cref="Meldanix.Core.Data.IExtSystemDefDataAccessFactory"/> instance.</returns>
        internal Meldanix.Core.Data.IExtSystemDefDataAccessFactory GetService()
        {
            // A fresh default factory is built on every call while none is set, so nothing is
            // cached.
            return _factory ?? new Meldanix.Core.Data.ExtSystemDefDataAccessFactory();
        }
    }

    /// <summary>
    /// Default factory that creates a data access object for the named data source on each Create
    /// call.
    /// </summary>
    internal class ExtSystemDefDataAccessFactory : Meldanix.Core.Data.IExtSystemDefDataAccessFactory
    {
        public Meldanix.Core.Data.IExtSystemDefDataAccess Create(string dataSourceName)
        {
            return new Meldanix.Core.Data.ExtSystemDefDataAccess(dataSourceName);
        }
    }

    /// <summary>
    /// Data access class to queries and interact with external system definitions.
    /// </summary>
    internal class ExtSystemDefDataAccess : DataAccessBase, Meldanix.Core.Data.IExtSystemDefDataAccess
    {
        #region Constructors

        /// <summary>
        /// Initialize the ExtSystemDefDataAccess object with the datasource pointing to the data provider dll.
        /// </summary>
        /// <param name="dataSourceName">Used with the constructor to identify the data abstraction library provider.</param>
        internal ExtSystemDefDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Get all the ExtSystemDef objects in EXTSYSTEMDEFTABLE (extsystemdef)
        /// </summary>
        /// <returns>Returns a list of ExtSystemDef objects from EXTSYSTEMDEFTABLE</returns>
        public ExtSystemDefList GetDefs()
        {
            // No filter, so every definition row is returned regardless of facility.
            return this.NewDataOperation().SelectList<ExtSystemDefList>();
        }

        /// <summary>
        /// Get system def objects from the extsystemdef table that are for a given
        /// facility.
        /// </summary>
        /// <param name="facilityID">Unique identifier of a facility, associated with <see cref="SecGroupFacility"/>.</param>
        /// <returns>Returns a list of ExtSystemDef objects from EXTSYSTEMDEFTABLE</returns>
        public ExtSystemDefList GetDefs(long facilityID)
        {
            // Only definitions whose facility number equals facilityID are returned; an unknown
            // facility gives an empty list.
            WhereClause where = new WhereClause();

            where.Add(extsystemdef.Columns.FACILITYNUM, facilityID);

            return this.NewDataOperation().SelectList<ExtSystemDefList>(where);
        }

        #endregion Public Methods
    }
}
