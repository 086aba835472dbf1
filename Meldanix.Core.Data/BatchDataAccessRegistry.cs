/*
 * Hands out the batch data access factory through a process-wide registry whose single instance is
 * created on first use of Instance. A factory passed to InitializeFactory replaces the default.
 * While none is set, or after null is passed, GetService returns a new BatchDataAccessFactory on
 * each call, which builds BatchDataAccess from a session or a data source name.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Services to represent a Batch Data access Registry.
    /// </summary>
    public class BatchDataAccessRegistry
    {
        /// <summary>
        /// Lazy in its default mode creates only one registry even under concurrent first access.
        /// </summary>
        private static Lazy<BatchDataAccessRegistry> _instance = new Lazy<BatchDataAccessRegistry>(() =>
        {
            return new BatchDataAccessRegistry();
        });
        public static BatchDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }


        private IBatchDataAccessFactory _factory;


        private BatchDataAccessRegistry()
        {

        }

        /// <summary>
        /// Initializes the Factory.
        /// </summary>
        /// <param name="factory">The factory to use.</param>
        public void InitializeFactory(IBatchDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IBatchDataAccessFactory GetService()
        {
            // The default factory is not stored, so each call without an initialized factory
            // yields a fresh instance.
            return _factory ?? new BatchDataAccessFactory();
        }
    }

    /// <summary>
    /// Creates access to batch data.
    /// </summary>
    internal class BatchDataAccessFactory : IBatchDataAccessFactory
    {
        public IBatchDataAccess Create(Session session)
        {
            return new BatchDataAccess(session);
        }

        public IBatchDataAccess Create(string dataSourceName)
        {
            return new BatchDataAccess(dataSourceName);
        }
    }
}
