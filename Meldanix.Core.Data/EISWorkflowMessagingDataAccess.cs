namespace Meldanix.Core.Data
{
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;
    using Meldanix.Workflow;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides a static registry for an implementation of the <see cref="IEISWorkflowMessagingDataAccessFactory"/>.
    /// </summary>
    public class EISWorkflowMessagingDataAccessRegistry
    {
        /// <summary>
        /// Lazy gives one registry per process, created on first use of Instance.
        /// </summary>
        private static Lazy<EISWorkflowMessagingDataAccessRegistry> _instance = new Lazy<EISWorkflowMessagingDataAccessRegistry>(() =>
        {
            return new EISWorkflowMessagingDataAccessRegistry();
        });

        private IEISWorkflowMessagingDataAccessFactory _factory;

        /// <summary>
        /// Initializes a new static instance of the <see cref="EISWorkflowMessagingDataAccessRegistry"/> class.
        /// </summary>
        private EISWorkflowMessagingDataAccessRegistry()
        {
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static EISWorkflowMessagingDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Initializes the static factory
        /// </summary>
        /// <param name="factory">The IEISWorkflowMessagingDataAccessFactory</param>
        public void InitializeFactory(IEISWorkflowMessagingDataAccessFactory factory)
        {
            // A later call replaces the earlier factory; null brings back the default.
            _factory = factory;
        }

        /// <summary>
        /// Gets the registered service.
        /// </summary>
        /// <returns>Returns the service if it is set. Otherwise, returns a default service.</returns>
        public IEISWorkflowMessagingDataAccessFactory GetService()
        {
            // Falls back to a new default factory on each call while none is registered.
            return _factory ?? new EISWorkflowMessagingDataAccessFactory();
        }
    }

    /// <summary>
    /// Provides a default implementation for creating <see cref="IEISWorkflowMessagingDataAccess"/> objects.
    /// </summary>
    internal class EISWorkflowMessagingDataAccessFactory : IEISWorkflowMessagingDataAccessFactory
    {
        /// <summary>
        /// returns data access for module
        /// </summary>
        /// <param name="datasourceName">datasource name or empty string</param>
        /// <returns>EISWorkflowMessagingDataAccess</returns>
        public IEISWorkflowMessagingDataAccess Create(string datasourceName)
        {
            return new EISWorkflowMessagingDataAccess(datasourceName);
        }
    }

    /// <summary>
    /// Data Access for EISWorkflowMessaging
    /// </summary>
    public class EISWorkflowMessagingDataAccess : DataAccessBase, IEISWorkflowMessagingDataAccess
    {
        #region queries

        /// <summary>
        /// The placeholders bind in order: the first to the source content type ID, the second to
        /// the source content type.
        /// </summary>
        private static IQuery _getPortfolioRelationQuery = Select
            .Columns(portfoliorelation.Columns.PORTFOLIORELNUM)
            .From<portfoliorelation>()
            .Where
            .Column(portfoliorelation.Columns.SOURCECONTENTYPEID).Equals.Value
            .And.Column(portfoliorelation.Columns.SOURCECONTENTTYPE).Equals.Value
            .EndQuery;

        private static IQuery _getPortfolioXRelationsQuery = Select
            .Columns(portfolioxrelations.Columns.PORTFOLIOTYPENUM)
            .From<portfolioxrelations>()
            .Where
            .Column(portfolioxrelations.Columns.PORTFOLIORELNUM).Equals.Value
            .EndQuery;

        private static IQuery _getBlobListQuery = Select
            .From<eismsgitemcfgblob>()
            .Where
            .Column(eismsgitemcfgblob.Columns.OBBLOBNUM).Equals.Value
            .EndQuery;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EISWorkflowMessagingDataAccess"/> class for the specified datasource name.
        /// </summary>
        /// <param name="datasourcename">name of the datasource to access</param>
        public EISWorkflowMessagingDataAccess(string datasourcename)
            : base(datasourcename)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EISWorkflowMessagingDataAccess"/> class with a <see cref="Meldanix.Data.TransactionScope"/>.
        /// </summary>
        /// <param name="transaction">transaction to use within</param>
        public EISWorkflowMessagingDataAccess(Meldanix.Data.TransactionScope transaction)
            : base(transaction)
        {
        }

        /// <summary>
        /// Gets the list of Portfolio Relation, portfoliorelation, (internal ID) with the given message type ID.
        /// </summary>
        /// <param name="messageTypeID"> message type id</param>
        /// <returns> An array of portflio relation, portfoliorelation, (internal ID), empty if none such.</returns>
        public long[] GetPortfolioRelationIDs(long messageTypeID)
        {
            // The set drops repeated relation numbers; the array order is not defined.
            HashSet<long> relationList = new HashSet<long>();
            // Only relations whose source content type is an EIS message are matched; the message
            // type ID fills the first placeholder.
            foreach (portfoliorelation relation in _getPortfolioRelationQuery.ExecuteList<portfoliorelation>(NewDataOperation(), messageTypeID, WorkItemType.EISMessage))
            {
                relationList.Add(relation.portfoliorelnum);
            }

            return relationList.ToArray();
        }

        /// <summary>
        /// Gets the list of Operation, portfolioxrelations, (internal ID) with the given relation ID.
        /// </summary>
        /// <param name="portfolioRelationID"> portfolio relation id</param>
        /// <returns> An array of Operation, portfolioxrelations, (internal ID), empty if none such.</returns>
        public long[] GetPortfolioTypeIDs(long portfolioRelationID)
        {
            // Distinct portfolio type numbers linked to the relation; empty when it has none.
            HashSet<long> portfolioList = new HashSet<long>();
            foreach (portfolioxrelations portfolio in _getPortfolioXRelationsQuery.ExecuteList<portfolioxrelations>(NewDataOperation(), portfolioRelationID))
            {
                portfolioList.Add(portfolio.portfoliotypenum);
            }

            return portfolioList.ToArray();
        }

        /// <summary>
        /// Gets the list of Blob data with emismsgitembcfglob ID.
        /// </summary>
        /// <param name="blobID"> blob id</param>
        /// <param name="blobList">Output - blob list</param>
        /// <returns>true if blob retrieved</returns>
        public bool TryGetBlobData(long blobID, out eismsgitemcfgblob[] blobList)
        {
            // Duplicate rows collapse only if eismsgitemcfgblob defines value equality.
            HashSet<eismsgitemcfgblob> dataList = new HashSet<eismsgitemcfgblob>();
            foreach (eismsgitemcfgblob data in _getBlobListQuery.ExecuteList<eismsgitemcfgblob>(NewDataOperation(), blobID))
            {
                dataList.Add(data);
            }

            // Returns false when no blob rows exist.
            blobList = dataList.ToArray();
            return blobList.Length > 0;
        }

        /// <summary>
        /// Gets the current date time from the datasource
        /// </summary>
        /// <returns>current datetime</returns>
        public DateTime GetDatabaseDateTime()
        {
            return GetDatabaseTime();
        }
    }
}
