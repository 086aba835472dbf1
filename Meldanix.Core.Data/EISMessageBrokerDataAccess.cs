namespace Meldanix.Core.Data
{
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides a static registry for an implementation of the <see cref="IEISMessageBrokerDataAccessFactory"/>.
    /// </summary>
    public class EISMessageBrokerDataAccessRegistry
    {
        /// <summary>
        /// Lazy defaults to thread-safe publication, so every caller sees the same registry even
        /// when Instance is first read on several threads at once.
        /// </summary>
        private static Lazy<EISMessageBrokerDataAccessRegistry> _instance = new Lazy<EISMessageBrokerDataAccessRegistry>(() =>
        {
            return new EISMessageBrokerDataAccessRegistry();
        });

        private IEISMessageBrokerDataAccessFactory _factory;

        /// <summary>
        /// Initializes a new static instance of the <see cref="EISMessageBrokerDataAccessRegistry"/> class.
        /// </summary>
        private EISMessageBrokerDataAccessRegistry()
        {
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static EISMessageBrokerDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Initializes the static factory
        /// </summary>
        /// <param name="factory">The IEISMessageBrokerFactory</param>
        public void InitializeFactory(IEISMessageBrokerDataAccessFactory factory)
        {
            // Passing null clears the override, so GetService goes back to building the default
            // factory.
            _factory = factory;
        }

        /// <summary>
        /// Gets the registered service.
        /// </summary>
        /// <returns>Returns the service if it is set. Otherwise, returns a default service.</returns>
        public IEISMessageBrokerDataAccessFactory GetService()
        {
            // With no factory registered, every call builds a new default factory; nothing is
            // cached.
            return _factory?? new EISMessageBrokerDataAccessFactory();
        }
    }

    /// <summary>
    /// Provides a default implementation for creating <see cref="IEISMessageBrokerDataAccess"/> objects.
    /// </summary>
    internal class EISMessageBrokerDataAccessFactory : IEISMessageBrokerDataAccessFactory
    {
        /// <summary>
        /// returns data access for module
        /// </summary>
        /// <param name="datasourceName">datasource name or empty string</param>
        /// <returns>EISMessageBrokerDataAccess</returns>
        public IEISMessageBrokerDataAccess Create(string datasourceName)
        {
            return new EISMessageBrokerDataAccess(datasourceName);
        }
    }

    /// <summary>
    /// Data Access for EISMessageBroker
    /// </summary>
    public class EISMessageBrokerDataAccess : DataAccessBase, IEISMessageBrokerDataAccess
    {
        #region queries

        /// <summary>
        /// The single Value placeholder is bound to the project ID passed to ExecuteList.
        /// </summary>
        private static IQuery _getMessageTypeIDListQuery = Select
            .Columns(eismbmsgtype.Columns.EISMSGTYPENUM)
            .From<eismbmsgtype>()
            .Where
            .Column(eismbmsgtype.Columns.EISMSGPROJECTNUM).Equals.Value
            .EndQuery;

        private static IQuery _getOperationIDListQuery = Select
            .Columns(eismbmsgtype.Columns.EISGWOPERATIONNUM)
            .From<eismbmsgtype>()
            .Where
            .Column(eismbmsgtype.Columns.EISMSGTYPENUM).Equals.Value
            .EndQuery;

        private static IQuery _getBlobListQuery = Select
            .From<eismbblobdata>()
            .Where
            .Column(eismbblobdata.Columns.OBBLOBNUM).Equals.Value
            .EndQuery;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EISMessageBrokerDataAccess"/> class for the specified datasource name.
        /// </summary>
        /// <param name="datasourcename">name of the datasource to access</param>
        public EISMessageBrokerDataAccess(string datasourcename)
            : base(datasourcename)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EISMessageBrokerDataAccess"/> class with a <see cref="Meldanix.Data.TransactionScope"/>.
        /// </summary>
        /// <param name="transaction">transaction to use within</param>
        public EISMessageBrokerDataAccess(Meldanix.Data.TransactionScope transaction)
            : base(transaction)
        {
        }

        /// <summary>
        /// Gets the list of Message Type, eismsgtypenum, (internal ID) with the given project ID.
        /// </summary>
        /// <param name="projectID"> project id</param>
        /// <returns> An array of message type, eismsgtypenum, (internal ID), empty if none such.</returns>
        public long[] GetMessageTypeIDs(long projectID)
        {
            // The set removes duplicate type numbers, since several rows can share one; the array
            // order is not defined.
            HashSet<long> messageList = new HashSet<long>();
            // Each call opens a new data operation, so this read is not tied to any transaction of
            // the caller.
            foreach (eismbmsgtype message in _getMessageTypeIDListQuery.ExecuteList<eismbmsgtype>(NewDataOperation(), projectID))
            {
                messageList.Add(message.eismsgtypenum);
            }

            return messageList.ToArray();
        }

        /// <summary>
        /// Gets the list of Operation, eisgwoperationnum, (internal ID) with the given message type ID.
        /// </summary>
        /// <param name="msgTypeID"> message type id</param>
        /// <returns> An array of Operation, eisgwoperationnum, (internal ID), empty if none such.</returns>
        public long[] GetMBOperationIDs(long msgTypeID)
        {
            // The set removes repeated operation numbers that rows of the same message type may
            // share.
            HashSet<long> EISOperationList = new HashSet<long>();
            foreach (eismbmsgtype Operation in _getOperationIDListQuery.ExecuteList<eismbmsgtype>(NewDataOperation(), msgTypeID))
            {
                EISOperationList.Add(Operation.eisgwoperationnum);
            }

            return EISOperationList.ToArray();
        }

        /// <summary>
        /// Gets the list of Blob data with emismbblobdata ID.
        /// </summary>
        /// <param name="blobID"> blob id</param>
        /// <param name="blobList">Output - blob list</param>
        /// <returns>true if blob retrieved</returns>
        public bool TryGetBlobData(long blobID, out eismbblobdata[] blobList)
        {
            // Duplicates are dropped only by the entity's own equality; unless eismbblobdata
            // overrides it, each row stays a separate item.
            HashSet<eismbblobdata> dataList = new HashSet<eismbblobdata>();
            foreach (eismbblobdata data in _getBlobListQuery.ExecuteList<eismbblobdata>(NewDataOperation(), blobID))
            {
                dataList.Add (data);
            }

            // The result is false when no rows match and the array is empty.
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
