using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Gives us access a record set from the eismbmsgtype table.
    /// </summary>
    /// <remarks>The majority of the methods below may be changed back to private.  If there 
    /// was a need to support more complex queries, like getting a record set from two tables they'll
    /// be set back.  Or some of functions should not be treated as single queries.  If someone is calling a 
    /// function here they should not need to worry about disposing the underlying resources.</remarks>
    public class EISMessageBrokerContext : IEISMessageBrokerContext
    {
        /// <summary>
        /// Every query below runs through this context, so it must already be initialised with a
        /// connection when it is passed in.
        /// </summary>
        private DatabaseContext _context;

        private static string _dataSourceName;

        /// <summary>
        /// Emits a new instance of a DataContext instance specific
        /// to the eismbmsgtype stuff
        /// </summary>
        /// <param name="context">A created and initialized DatabaseContext instance to use</param>
        internal EISMessageBrokerContext(DatabaseContext context)
        {
            _context = context;
        }


        /// <summary>
        /// Builds a DatabaseContext from the named data source and delegates to the overload that
        /// takes a context.
        /// </summary>
        public static IEISMessageBrokerContext Create(string dataSourceName)
        {
            // This is a static field, so each call replaces the name for every instance of this
            // class, not just the one returned.
            _dataSourceName = dataSourceName;
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Emits a new instance of the EIS Message Broker Context
        /// </summary>
        /// <param name="context">A DatabaseContext instance that has been
        /// appropriately initialized with a connection to the database</param>
        /// <returns>Returns a new EISMessageBrokerContext instance</returns>
        public static IEISMessageBrokerContext Create(DatabaseContext context)
        {
            return new EISMessageBrokerContext(context);
        }

        #region interfaced methods

        /// <summary>
        /// Returns a list of eismbsmgtype DataObjects based on the provided projectId.
        /// </summary>
        /// <param name="projectID">A unique long denoting a specific
        /// eis message project.</param>
        /// <returns>If projectID exists returns an IEnumerable of QdEISMSGTYPE
        /// matching the projectID id passed in.</returns>
        public IEnumerable<eismbmsgtype> GetMessageTypeIDs(long projectID)
        {
            // The single placeholder in _getMessageTypeIDListQuery is bound to projectID. Only
            // EISMSGTYPENUM is selected, so other properties of each returned object are not
            // filled from the row. An unknown project gives an empty sequence rather than null.
            return _context.Execute(_getMessageTypeIDListQuery, projectID)
                           .Select(x => x.GetDataObject<eismbmsgtype>());
        }

        /// <summary>
        /// Returns a list of eismbsmgtype DataObjects based on the provided msgtypeid.
        /// </summary>
        /// <param name="msgTypeID">Unique long denoting a eisgwoperation</param>
        /// <returns>If msgTypeID exists returns an IEnumerable of QdEISMSGTYPE
        /// matching the msgTypeID id passed in.</returns>
        public IEnumerable<eismbmsgtype> GetMBOperationIDs(long msgTypeID)
        {
            // Only EISGWOPERATIONNUM is selected, so read just that property from the returned
            // objects. An unmatched msgTypeID yields an empty sequence.
            return _context.Execute(_getOperationIDListQuery, msgTypeID)
                           .Select(x => x.GetDataObject<eismbmsgtype>());
        }

        /// <summary>
        /// Try to blob data from the eismbblobdata table for the
        /// message with the Primary key of blobID passed in
        /// </summary>
        /// <param name="blobID">A unique long identifying the Blob</param>
        /// <returns>Returns an IEnumerable of eismbblobdata records</returns>
        public IEnumerable<eismbblobdata> TryGetBlobData(long blobID)
        {
            // Selects every column of the matching rows. The result is a sequence, so callers must
            // handle zero rows, because nothing here throws when the blob is absent.
            return _context.Execute(_getBlobListQuery, blobID)
                           .Select(x => x.GetDataObject<eismbblobdata>());
        }

        /// <summary>
        /// Gets the current date and time for the database server.
        /// </summary>
        /// <returns>A <see cref="DateTimeOffset"/> representing the current date time.
        /// </returns>
        public DateTimeOffset GetDatabaseDateTime()
        {
            // The time comes from the database server, not the local clock, so values compare
            // consistently with timestamps the server writes.
            return _context.GetDatabaseDateTimeOffset();
        }

        #endregion interfaced methods


        /// <summary>
        /// Each .Value is a positional placeholder. Arguments passed to Execute fill them in the
        /// order they appear, so adding a condition means changing every caller's argument order.
        /// </summary>
        private static IQuery _getMessageTypeIDListQuery = 
            Select.Columns(eismbmsgtype.Columns.EISMSGTYPENUM).From<eismbmsgtype>()
                .Where.Column(eismbmsgtype.Columns.EISMSGPROJECTNUM).Equals.Value
                .EndQuery;

        private static IQuery _getOperationIDListQuery =
            Select.Columns(eismbmsgtype.Columns.EISGWOPERATIONNUM).From<eismbmsgtype>()
                .Where.Column(eismbmsgtype.Columns.EISMSGTYPENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// No column list is given, so all columns of eismbblobdata are returned.
        /// </summary>
        private static IQuery _getBlobListQuery =
            Select.From<eismbblobdata>()
                .Where.Column(eismbblobdata.Columns.OBBLOBNUM).Equals.Value
                .EndQuery;
    }

}
