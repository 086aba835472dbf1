using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Gives us access a record set from the portfoliorelation table.
    /// </summary>
    /// <remarks>The majority of the methods below may be changed back to private.  If there 
    /// was a need to support more complex queries, like getting a record set from two tables they'll
    /// be set back.  Or some of functions should not be treated as single queries.  If someone is calling a 
    /// function here they should not need to worry about disposing the underlying resources.</remarks>
    public class EISWorkflowMessagingContext : IEISWorkflowMessagingContext
    {
        /// <summary>
        /// This must be an initialised context. Every query in the class shares it.
        /// </summary>
        private DatabaseContext _context;


        /// <summary>
        /// Emits a new instance of a DataContext instance specific
        /// to the portfoliorelation stuff
        /// </summary>
        /// <param name="context">A created and initialized DatabaseContext instance to use</param>
        internal EISWorkflowMessagingContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Creates a new DatabaseContext for the named source on every call.
        /// </summary>
        public static IEISWorkflowMessagingContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Emits a new instance of the EIS Workflow Messaging Context
        /// </summary>
        /// <param name="context">A DatabaseContext instance that has been
        /// appropriately initialized with a connection to the database</param>
        /// <returns>Returns a new EISWorkflowMessagingContext instance</returns>
        public static IEISWorkflowMessagingContext Create(DatabaseContext context)
        {
            return new EISWorkflowMessagingContext(context);
        }

        #region interfaced methods

        /// <summary>
        /// Returns a list of portfoliorelation DataObjects
        /// </summary>
        /// <param name="messageTypeID">Unique long denoting a eisgwoperation</param>
        /// <param name="eisMessageItem">Unique long denoting the source content type</param>
        /// <returns>If messageTypeID and eisMessageItem exist returns an IEnumerable of portfoliorelation
        /// matching the PORTFOLIORELNUM</returns>
        public IEnumerable<portfoliorelation> GetPortfolioRelationIDs(long messageTypeID, long eisMessageItem)
        {
            // The arguments bind in order. messageTypeID fills SOURCECONTENTYPEID and
            // eisMessageItem fills SOURCECONTENTTYPE, so swapping them silently matches different
            // rows. Only PORTFOLIORELNUM is populated on the returned objects.
            return _context.Execute(_getPortfolioRelationQuery, 
                                    messageTypeID,
                                    eisMessageItem)
                           .Select(x => x.GetDataObject<portfoliorelation>());
        }

        /// <summary>
        /// Retrieves the ids for any portfoliorelations in the portfolioxrelations table
        /// </summary>
        /// <param name="portfolioRelationID"></param>
        public IEnumerable<portfolioxrelations> GetPortfolioTypeIDs(long portfolioRelationID)
        {
            // Only PORTFOLIOTYPENUM is selected, so that is the only property set from the row. An
            // unmatched relation id gives an empty sequence.
            return _context.Execute(_getPortfolioXRelationsQuery,
                                    portfolioRelationID)
                           .Select(x => x.GetDataObject<portfolioxrelations>());
        }

        /// <summary>
        /// Try to blob data from the eismsgitemcfgblob table for the
        /// message with the Primary key of blobID passed in
        /// </summary>
        /// <param name="blobID">A unique long identifying the Blob</param>
        /// <returns>Returns an IEnumerable of eismsgitemcfgblob records</returns>
        public IEnumerable<eismsgitemcfgblob> TryGetBlobData(long blobID)
        {
            // This reads eismsgitemcfgblob, not the eismbblobdata table used by the message broker
            // context. The two methods share a name but read different tables.
            return _context.Execute(_getBlobListQuery, blobID)
                           .Select(x => x.GetDataObject<eismsgitemcfgblob>());
        }


        /// <summary>
        /// Gets the current date and time for the database server.
        /// </summary>
        /// <returns>A <see cref="DateTimeOffset"/> representing the current date time.
        /// </returns>
        public DateTimeOffset GetDatabaseDateTime()
        {
            // This is the server's time, so it lines up with database-side timestamps.
            return _context.GetDatabaseDateTimeOffset();
        }

        #endregion interfaced methods

        /// <summary>
        /// The placeholder order, source content type id and then source content type, defines the
        /// argument order GetPortfolioRelationIDs must use.
        /// </summary>
        private static IQuery _getPortfolioRelationQuery =
            Select.Columns(portfoliorelation.Columns.PORTFOLIORELNUM).From<portfoliorelation>()
                .Where.Column(portfoliorelation.Columns.SOURCECONTENTYPEID).Equals.Value
                .And.Column(portfoliorelation.Columns.SOURCECONTENTTYPE).Equals.Value
                .EndQuery;

        private static IQuery _getPortfolioXRelationsQuery =
            Select.Columns(portfolioxrelations.Columns.PORTFOLIOTYPENUM).From<portfolioxrelations>()
                .Where.Column(portfolioxrelations.Columns.PORTFOLIORELNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Selects all columns of the blob rows whose OBBLOBNUM equals the single argument.
        /// </summary>
        private static IQuery _getBlobListQuery =
            Select.From<eismsgitemcfgblob>()
                .Where.Column(eismsgitemcfgblob.Columns.OBBLOBNUM).Equals.Value
                .EndQuery;
    }
}
