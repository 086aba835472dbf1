using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Meldanix.Data.DynamicQuery;
using static Meldanix.Data.FunctionExtensions;
using Select = Meldanix.Data.StaticQuery.Select;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.ReportServices.Data
{
    /// <summary>
    /// This class is responsible for accessing the underlying DataSource
    /// to get a set of Report Data pertaining to
    /// batches, requests, and documents.
    /// </summary>
    internal class RCQueryEngineDataAccess
    {
        /// <summary>
        /// Each member is the sum of independent flags: State 1, Status 2, DateRange 4 and ROI 8.
        /// For example, a state filter plus a date range plus a source gives 1 + 4 + 8 = 13, which
        /// is StateDateRangeROI. The CompileQuery methods build the mode by adding these flags, so
        /// renumbering any member breaks the switches that read the mode.
        /// </summary>
        private enum QueryMode
        {
            //Mode integer located in CompileQuery                            //Meaning
            None = 0,                                                         //Query for batch,request or document without additional parameters
            State = 1,                                                        //Query filtered by state
            Status = 2,                                                       //Query filtered by status
            StateStatus = 3,                                                  //Query filtered by state and status
            DateRange = 4,                                                    //Query filtered by date
            StateDateRange = 5,                                               //Query filtered by state and date
            StatusDateRange = 6,                                              //Query filtered by status and date
            StateStatusDateRange = 7,                                         //Query filtered by state, status and date
            ROI = 8,                                                          //Query filtered by ROI
            StateROI = 9,                                                     //Query filtered by state and ROI
            StatusROI = 10,                                                   //Query filtered by status and ROI
            StateStatusROI = 11,                                              //Query filtered by state, status, and ROI
            DateRangeROI = 12,                                                //Query filtered by date and ROI
            StateDateRangeROI = 13,                                           //Query filtered by state, date, and ROI
            StatusDateRangeROI = 14,                                          //Query filtered by status, date, and ROI
            StateStatusDateRangeROI = 15                                      //Query filtered by state, status, date, and ROI
        }

        private readonly DatabaseContext _dbContext;

        /// <summary>
        /// The data source name must not be null, empty or whitespace. The session argument is not
        /// used.
        /// </summary>
        public RCQueryEngineDataAccess(string dataSourceName, Meldanix.ISession session)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            _dbContext = new DatabaseContext(dataSourceName);
        }

        internal IEnumerable<AggregateDataObject> GetAllBatches()
        {
            return _dbContext.Execute(_getAllBatches);
        }

        internal IEnumerable<AggregateDataObject> GetAllBatchesFromSource(string rSource)
        {
            return _dbContext.Execute(_getAllBatchesFromSource, rSource);
        }

        internal repcapbatch GetBatchFromIDAndSource(long rBatch, string rSource)
        {
            // Returns null when no non-deleted batch matches both the number and the source.
            var queryResult = _dbContext.Execute(_getBatchFromIDAndSource, rBatch, rSource).FirstOrDefault();

            return queryResult?.GetDataObject<repcapbatch>();
        }

        internal IEnumerable<AggregateDataObject> GetAllRequests()
        {
            return _dbContext.Execute(_getAllRequests);
        }

        internal IEnumerable<AggregateDataObject> GetRequestsForBatchID(Int64 rBatch)
        {
            return _dbContext.Execute(_getRequestsForBatchID, rBatch);
        }

        internal IEnumerable<AggregateDataObject> GetRequestsForBatchIDAndSource(Int64 rBatch, string rSource)
        {
            return _dbContext.Execute(_getRequestsForBatchIDAndSource, rBatch, rSource);
        }

        /// <summary>
        /// A request Id is really a primary key and will be unique, however we still need to get the one pertaining to the provided ROI.
        /// </summary>
        /// <param name="rReq">The request Id to find</param>
        /// <returns>The RcBatchNum for the request provided.</returns>
        internal Int64 GetBatchForRequestID(Int64 rReq)
        {
            var queryResult = _dbContext.Execute(_getBatchForRequestID, rReq).FirstOrDefault();

            // Returns -1 when no non-deleted batch is linked to the request.
            return queryResult?.GetDataObject<repcapbatch>().rcbatchnum ?? -1;
        }

        internal Int64 GetBatchForRequestIDAndSource(Int64 rReq, string rSource)
        {
            // Returns -1 when no match is found, including when the batch belongs to a different
            // source.
            var queryResult = _dbContext.Execute(_getBatchForRequestIDAndSource, rReq, rSource).FirstOrDefault();

            return queryResult?.GetDataObject<repcapbatch>().rcbatchnum ?? -1;
        }

        internal IEnumerable<AggregateDataObject> GetDocumentsForBatchID(Int64 rBatch)
        {
            return _dbContext.Execute(_getDocumentsForBatchID, rBatch);
        }

        internal IEnumerable<AggregateDataObject> GetDocumentsForBatchIDAndSource(Int64 rBatch, string rSource)
        {
            return _dbContext.Execute(_getDocumentsForBatchIDAndSource, rBatch, rSource);
        }

        internal IEnumerable<AggregateDataObject> GetDocumentsForRequestID(Int64 rReq)
        {
            return _dbContext.Execute(_getDocumentsForRequestID, rReq);
        }

        internal IEnumerable<AggregateDataObject> GetDocumentsForRequestIDAndSource(Int64 rReq, string rSource)
        {
            return _dbContext.Execute(_getDocumentsForRequestIDAndSource, rReq, rSource);
        }

        /// <summary>
        /// Gathers a list of matching Batches based off the specified search criteria.
        /// </summary>
        /// <param name="rState">The current ReportCaptureState to filter by.</param>
        /// <param name="rStatus">The current ReportCaptureStatus to filter by.</param>
        /// <param name="rDateRange">The date range to filter by.</param>
        /// <param name="rSource">The ROI to specify.</param>
        /// <param name="isCreated">Whether or not the created dates should be checked during the date range search or the last modified dates.</param>
        /// <returns>IEnumerable with AggregateDataObjects containing matching Batches.</returns>
        internal IEnumerable<AggregateDataObject> GetBatchesFromConditions(ReportCaptureState rState, ReportCaptureStatus rStatus, Tuple<DateTime, DateTime> rDateRange, string rSource, bool isCreated)
        {
            // The mode says how many parameter values the compiled query expects and in what
            // order. The switch below must pass exactly those values in that order.
            int mode;
            IQuery _GetBatchesQuery = CompileQueryForBatchesFromConditions(rState, rStatus, rDateRange, rSource, isCreated, out mode);

            // Whenever the ROI flag is set, rSource is passed first because its placeholder is
            // added to the query before all the others. The order after it is state, status, start
            // date, end date. This matches the order in which the compile method adds the clauses.
            switch ((QueryMode)mode)
            {
                case QueryMode.None:
                    return _dbContext.Execute(_GetBatchesQuery);
                case QueryMode.State:
                    return _dbContext.Execute(_GetBatchesQuery, rState);
                case QueryMode.Status:
                    return _dbContext.Execute(_GetBatchesQuery, rStatus);
                case QueryMode.StateStatus:
                    return _dbContext.Execute(_GetBatchesQuery, rState, rStatus);
                case QueryMode.DateRange:
                    return _dbContext.Execute(_GetBatchesQuery, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StateDateRange:
                    return _dbContext.Execute(_GetBatchesQuery, rState, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StatusDateRange:
                    return _dbContext.Execute(_GetBatchesQuery, rStatus, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StateStatusDateRange:
                    return _dbContext.Execute(_GetBatchesQuery, rState, rStatus, rDateRange.Item1, rDateRange.Item2);
                // Every ROI case puts rSource ahead of the state, status and date values, matching
                // the placeholder order in the compiled query.
                case QueryMode.ROI:
                    return _dbContext.Execute(_GetBatchesQuery, rSource);
                case QueryMode.StateROI:
                    return _dbContext.Execute(_GetBatchesQuery, rSource, rState);
                case QueryMode.StatusROI:
                    return _dbContext.Execute(_GetBatchesQuery, rSource, rStatus);
                case QueryMode.StateStatusROI:
                    return _dbContext.Execute(_GetBatchesQuery, rSource, rState, rStatus);
                case QueryMode.DateRangeROI:
                    return _dbContext.Execute(_GetBatchesQuery, rSource, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StateDateRangeROI:
                    return _dbContext.Execute(_GetBatchesQuery, rSource, rState, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StatusDateRangeROI:
                    return _dbContext.Execute(_GetBatchesQuery, rSource, rStatus, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StateStatusDateRangeROI:
                    return _dbContext.Execute(_GetBatchesQuery, rSource, rState, rStatus, rDateRange.Item1, rDateRange.Item2);
                // The compile method only ever produces a sum of the four flags, so this fallback
                // runs the query with no values.
                default:
                    return _dbContext.Execute(_GetBatchesQuery);
            }
        }


        /// <summary>
        /// Gathers a list of matching Requests based off the specified search criteria.
        /// </summary>
        /// <param name="rState">The current ReportCaptureState to filter by.</param>
        /// <param name="rStatus">The current ReportCaptureStatus to filter by.</param>
        /// <param name="rDateRange">The date range to filter by.</param>
        /// <param name="rSource">The ROI to specify.</param>
        /// <param name="isCreated">Whether or not the created dates should be checked during the date range search or the last modified dates.</param>
        /// <returns>IEnumerable with AggregateDataObjects containing matching Requests.</returns>
        internal IEnumerable<AggregateDataObject> GetRequestsFromConditions(ReportCaptureState rState, ReportCaptureStatus rStatus, Tuple<DateTime, DateTime> rDateRange, string rSource, bool isCreated)
        {
            int mode;
            IQuery _GetRequestsQuery = CompileQueryForRequestsFromConditions(rState, rStatus, rDateRange, rSource, isCreated, out mode);

            // Parameter order is the same as for batches: source first when ROI is set, then
            // state, status, start date and end date.
            switch ((QueryMode)mode)
            {
                case QueryMode.None:
                    return _dbContext.Execute(_GetRequestsQuery);
                case QueryMode.State:
                    return _dbContext.Execute(_GetRequestsQuery, rState);
                case QueryMode.Status:
                    return _dbContext.Execute(_GetRequestsQuery, rStatus);
                case QueryMode.StateStatus:
                    return _dbContext.Execute(_GetRequestsQuery, rState, rStatus);
                case QueryMode.DateRange:
                    return _dbContext.Execute(_GetRequestsQuery, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StateDateRange:
                    return _dbContext.Execute(_GetRequestsQuery, rState, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StatusDateRange:
                    return _dbContext.Execute(_GetRequestsQuery, rStatus, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StateStatusDateRange:
                    return _dbContext.Execute(_GetRequestsQuery, rState, rStatus, rDateRange.Item1, rDateRange.Item2);
                // The source value fills the placeholder on the batch join, which the compile
                // method adds before the state and status clauses.
                case QueryMode.ROI:
                    return _dbContext.Execute(_GetRequestsQuery, rSource);
                case QueryMode.StateROI:
                    return _dbContext.Execute(_GetRequestsQuery, rSource, rState);
                case QueryMode.StatusROI:
                    return _dbContext.Execute(_GetRequestsQuery, rSource, rStatus);
                case QueryMode.StateStatusROI:
                    return _dbContext.Execute(_GetRequestsQuery, rSource, rState, rStatus);
                case QueryMode.DateRangeROI:
                    return _dbContext.Execute(_GetRequestsQuery, rSource, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StateDateRangeROI:
                    return _dbContext.Execute(_GetRequestsQuery, rSource, rState, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StatusDateRangeROI:
                    return _dbContext.Execute(_GetRequestsQuery, rSource, rStatus, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StateStatusDateRangeROI:
                    return _dbContext.Execute(_GetRequestsQuery, rSource, rState, rStatus, rDateRange.Item1, rDateRange.Item2);
                default:
                    return _dbContext.Execute(_GetRequestsQuery);
            }
        }

        /// <summary>
        /// Gathers a list of matching Documents based off the specified search criteria.
        /// </summary>
        /// <param name="rStatus">The current ReportCaptureDocumentStatus to filter by.</param>
        /// <param name="rDateRange">The date range to filter by.</param>
        /// <param name="rSource">The ROI to specify.</param>
        /// <param name="isCreated">Whether or not the created dates should be checked during the date range search or the last modified dates.</param>
        /// <returns>IEnumerable with AggregateDataObjects containing matching Documents.</returns>
        internal IEnumerable<AggregateDataObject> GetDocumentsFromConditions(ReportCaptureDocumentStatus rStatus, Tuple<DateTime, DateTime> rDateRange, string rSource, bool isCreated)
        {
            int mode;
            IQuery _GetDocumentsQuery = CompileQueryForDocumentsFromConditions(rStatus, rDateRange, rSource, isCreated, out mode);

            // Documents have no state filter. The compile method never adds the State flag here,
            // so only the even modes 0, 2, 4, 6, 8, 10, 12 and 14 can occur.
            switch ((QueryMode)mode)
            {
                case QueryMode.None:
                    return _dbContext.Execute(_GetDocumentsQuery);
                case QueryMode.Status:
                    return _dbContext.Execute(_GetDocumentsQuery, rStatus);
                case QueryMode.DateRange:
                    return _dbContext.Execute(_GetDocumentsQuery, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StatusDateRange:
                    return _dbContext.Execute(_GetDocumentsQuery, rStatus, rDateRange.Item1, rDateRange.Item2);
                // The source value fills the placeholder on the batch join, which comes ahead of
                // the status and date clauses.
                case QueryMode.ROI:
                    return _dbContext.Execute(_GetDocumentsQuery, rSource);
                case QueryMode.StatusROI:
                    return _dbContext.Execute(_GetDocumentsQuery, rSource, rStatus);
                case QueryMode.DateRangeROI:
                    return _dbContext.Execute(_GetDocumentsQuery, rSource, rDateRange.Item1, rDateRange.Item2);
                case QueryMode.StatusDateRangeROI:
                    return _dbContext.Execute(_GetDocumentsQuery, rSource, rStatus, rDateRange.Item1, rDateRange.Item2);
                default:
                    return _dbContext.Execute(_GetDocumentsQuery);
            }
        }


        /// <summary>
        /// Compiles a dynamic query for Batches based off the specified search criteria. Also sets an int to indicate the query type.
        /// </summary>
        /// <param name="rState">The current ReportCaptureState to filter by.</param>
        /// <param name="rStatus">The current ReportCaptureStatus to filter by.</param>
        /// <param name="rDateRange">The date range to filter by.</param>
        /// <param name="rSource">The ROI to specify.</param>
        /// <param name="isCreated">Whether or not the created dates should be checked during the date range search or the last modified dates.</param>
        /// <param name="mode">An int that defines the query type when the function returns. Implied enum is specified as a comment.</param>
        /// <returns>A completed IQuery.</returns>
        private IQuery CompileQueryForBatchesFromConditions (ReportCaptureState rState, ReportCaptureStatus rStatus, Tuple<DateTime, DateTime> rDateRange, string rSource, bool isCreated, out int mode)
        {
            // The mode starts at 0, meaning no filter. Each filter that applies adds its own flag,
            // and each flag is added at most once.
            mode = 0;

            DynamicQuery query = new DynamicQuery();

            //Set up the default query
            query.Add(Meldanix.Data.DynamicQuery.Select.From<repcapbatch>().End);
            query.Add(Where.Column(repcapbatch.Columns.RCDELETED).Equals.ConstantValue(0).End);

            //Check the cheap out conditions before the expensive ones
            if (!rSource.Equals(string.Empty))
            {
                // The ROI clause is added first, so its value is always the first parameter in the
                // switch above.
                mode += (int)QueryMode.ROI;
                query.Add(Where.Column(repcapbatch.Columns.RCSOURCENAME).Equals.Value.End);
            }

            // A value of -1 means the state filter is not applied.
            if ((long)rState != -1)
            {
                query.Add(Where.Column(repcapbatch.Columns.RCSTATE).Equals.Value.End);
                mode += (int)QueryMode.State;
            }

            // A value of -1 means the status filter is not applied.
            if ((long)rStatus != -1)
            {
                query.Add(Where.Column(repcapbatch.Columns.STATUS).Equals.Value.End);
                mode += (int)QueryMode.Status;
            }

            //Do the date check last because it takes the longest time to run
            if(rDateRange != null && rDateRange.Item1 != DateTime.MinValue && rDateRange.Item2 != DateTime.MaxValue)
            {
                if(!(rDateRange.Item1.Equals(default(DateTime)) && rDateRange.Item2.Equals(default(DateTime))))
                {
                    mode += (int)QueryMode.DateRange;

                    // isCreated chooses whether the range is matched against the creation date or
                    // the modification date. Both bounds always go on the same column.
                    if (isCreated)
                    {
                        // The lower bound is added before the upper bound, so Item1 must be passed
                        // ahead of Item2.
                        query.Add(Where.Column(repcapbatch.Columns.DATECREATED).GreaterThanEquals.Value.End);
                        query.Add(Where.Column(repcapbatch.Columns.DATECREATED).LessThanEquals.Value.End);
                    }
                    else
                    {
                        query.Add(Where.Column(repcapbatch.Columns.DATEMODIFIED).GreaterThanEquals.Value.End);
                        query.Add(Where.Column(repcapbatch.Columns.DATEMODIFIED).LessThanEquals.Value.End);
                    }
                }
            }

            return query.Compile();
        }

        /// <summary>
        /// Compiles a dynamic query for Requests based off the specified search criteria. Also sets an int to indicate the query type.
        /// </summary>
        /// <param name="rState">The current ReportCaptureState to filter by.</param>
        /// <param name="rStatus">The current ReportCaptureStatus to filter by.</param>
        /// <param name="rDateRange">The date range to filter by.</param>
        /// <param name="rSource">The ROI to specify.</param>
        /// <param name="isCreated">Whether or not the created dates should be checked during the date range search or the last modified dates.</param>
        /// <param name="mode">An int that defines the query type when the function returns. Implied enum is specified as a comment.</param>
        /// <returns>A completed IQuery.</returns>
        private IQuery CompileQueryForRequestsFromConditions(ReportCaptureState rState, ReportCaptureStatus rStatus, Tuple<DateTime, DateTime> rDateRange, string rSource, bool isCreated, out int mode)
        {
            // This follows the same mode and parameter rules as the batch version.
            mode = 0;

            DynamicQuery query = new DynamicQuery();

            //Set up the default query
            query.Add(Meldanix.Data.DynamicQuery.Select.From<repcaprequest>().End);

            //Check the cheap out conditions before the expensive ones
            if (!rSource.Equals(string.Empty))
            {
                mode += (int)QueryMode.ROI;
                // This join carries the first value placeholder, which is why rSource leads the
                // parameters when the ROI flag is set.
                query.Add(InnerJoin.With<repcapbatch>().On.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Column(repcapbatch.Columns.RCBATCHNUM).And.Column(repcapbatch.Columns.RCSOURCENAME).Equals.Value.End);
            }

            // Only requests whose deleted flag is 0 are returned. The flag is a constant, not a
            // parameter, so it does not shift the parameter order.
            query.Add(Where.Column(repcaprequest.Columns.RCDELETED).Equals.ConstantValue(0).End);

            if ((long)rState != -1)
            {
                query.Add(Where.Column(repcaprequest.Columns.RCSTATE).Equals.Value.End);
                mode += (int)QueryMode.State;
            }

            if ((long)rStatus != -1)
            {
                query.Add(Where.Column(repcaprequest.Columns.STATUS).Equals.Value.End);
                mode += (int)QueryMode.Status;
            }

            //Do the date check last because it takes the longest time to run
            if (rDateRange != null && rDateRange.Item1 != DateTime.MinValue && rDateRange.Item2 != DateTime.MaxValue)
            {
                if (!(rDateRange.Item1.Equals(default(DateTime)) && rDateRange.Item2.Equals(default(DateTime))))
                {
                    mode += (int)QueryMode.DateRange;

                    if (isCreated)
                    {
                        query.Add(Where.Column(repcaprequest.Columns.DATECREATED).GreaterThanEquals.Value.End);
                        query.Add(Where.Column(repcaprequest.Columns.DATECREATED).LessThanEquals.Value.End);
                    }
                    else
                    {
                        query.Add(Where.Column(repcaprequest.Columns.LASTMODIFIED).GreaterThanEquals.Value.End);
                        query.Add(Where.Column(repcaprequest.Columns.LASTMODIFIED).LessThanEquals.Value.End);
                    }
                }
            }

            return query.Compile();
        }

        /// <summary>
        /// Compiles a dynamic query for Documents based off the specified search criteria. Also sets an int to indicate the query type.
        /// </summary>
        /// <param name="rStatus">The current ReportCaptureDocumentStatus to filter by.</param>
        /// <param name="rDateRange">The date range to filter by.</param>
        /// <param name="rSource">The ROI to specify.</param>
        /// <param name="isCreated">Whether or not the created dates should be checked during the date range search or the last modified dates.</param>
        /// <param name="mode">An int that defines the query type when the function returns. Implied enum is specified as a comment.</param>
        /// <returns>A completed IQuery.</returns>
        private IQuery CompileQueryForDocumentsFromConditions(ReportCaptureDocumentStatus rStatus, Tuple<DateTime, DateTime> rDateRange, string rSource, bool isCreated, out int mode)
        {
            mode = 0;

            DynamicQuery query = new DynamicQuery();

            //Set up the default query
            query.Add(Meldanix.Data.DynamicQuery.Select.From<repcapdocument>().End);

            //Document inherently needs to be joined with request for ROI on Batch.
            if (!rSource.Equals(string.Empty))
            {
                mode += (int)QueryMode.ROI;
                query.Add(InnerJoin.With<repcaprequest>().On.Column(repcapdocument.Columns.RCREQUESTNUM).Equals.Column(repcaprequest.Columns.RCREQUESTNUM).End);
                // The source placeholder sits on this second join, ahead of the status and date
                // placeholders.
                query.Add(InnerJoin.With<repcapbatch>().On.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Column(repcapbatch.Columns.RCBATCHNUM).And.Column(repcapbatch.Columns.RCSOURCENAME).Equals.Value.End);
            }

            query.Add(Where.Column(repcapdocument.Columns.RCDELETED).Equals.ConstantValue(0).End);

            // A value of -1 means the status filter is not applied.
            if ((long)rStatus != -1)
            {
                query.Add(Where.Column(repcapdocument.Columns.STATUS).Equals.Value.End);
                mode += (int)QueryMode.Status;
            }

            //Do the date check last because it takes the longest time to run
            if (rDateRange != null && rDateRange.Item1 != DateTime.MinValue && rDateRange.Item2 != DateTime.MaxValue)
            {
                if (!(rDateRange.Item1.Equals(default(DateTime)) && rDateRange.Item2.Equals(default(DateTime))))
                {
                    mode += (int)QueryMode.DateRange;

                    if (isCreated)
                    {
                        query.Add(Where.Column(repcapdocument.Columns.DATECREATED).GreaterThanEquals.Value.End);
                        query.Add(Where.Column(repcapdocument.Columns.DATECREATED).LessThanEquals.Value.End);
                    }
                    else
                    {
                        query.Add(Where.Column(repcapdocument.Columns.LASTMODIFIED).GreaterThanEquals.Value.End);
                        query.Add(Where.Column(repcapdocument.Columns.LASTMODIFIED).LessThanEquals.Value.End);
                    }
                }
            }

            return query.Compile();
        }

        #region CachedQueries
        private static readonly IQuery _getAllBatches = Select
            .From<repcapbatch>()
            .Where
            .Column(repcapbatch.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .EndQuery;

        private static readonly IQuery _getAllBatchesFromSource = Select
            .From<repcapbatch>()
            .Where
            .Column(repcapbatch.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcapbatch.Columns.RCSOURCENAME)
            .Equals
            .Value
            .EndQuery;

        private static readonly IQuery _getBatchFromIDAndSource = Select
            .From<repcapbatch>()
            .Where
            .Column(repcapbatch.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcapbatch.Columns.RCBATCHNUM)
            .Equals
            .Value
            .And
            .Column(repcapbatch.Columns.RCSOURCENAME)
            .Equals
            .Value
            .EndQuery;

        private static readonly IQuery _getAllRequests = Select
            .From<repcaprequest>()
            .Where
            .Column(repcaprequest.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .EndQuery;

        private static readonly IQuery _getRequestsForBatchID = Select
            .From<repcaprequest>()
            .Where
            .Column(repcaprequest.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcaprequest.Columns.RCBATCHNUM)
            .Equals
            .Value
            .OrderAscendingBy
            .Column(repcaprequest.Columns.RCREQUESTNUM)
            .EndQuery;

        private static readonly IQuery _getRequestsForBatchIDAndSource = Select
            .From<repcaprequest>()
            .InnerJoin<repcapbatch>()
            .On
            .Column(repcaprequest.Columns.RCBATCHNUM)
            .Equals
            .Column(repcapbatch.Columns.RCBATCHNUM)
            .Where
            .Column(repcaprequest.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcaprequest.Columns.RCBATCHNUM)
            .Equals
            .Value
            .And
            .Column(repcapbatch.Columns.RCSOURCENAME)
            .Equals
            .Value
            .EndQuery;

        private static readonly IQuery _getBatchForRequestID = Select
            .From<repcapbatch>()
            .InnerJoin<repcaprequest>()
            .On
            .Column(repcapbatch.Columns.RCBATCHNUM)
            .Equals
            .Column(repcaprequest.Columns.RCBATCHNUM)
            .Where
            .Column(repcapbatch.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcaprequest.Columns.RCREQUESTNUM)
            .Equals
            .Value
            .EndQuery;

        private static readonly IQuery _getBatchForRequestIDAndSource = Select
            .From<repcapbatch>()
            .InnerJoin<repcaprequest>()
            .On
            .Column(repcapbatch.Columns.RCBATCHNUM)
            .Equals
            .Column(repcaprequest.Columns.RCBATCHNUM)
            .Where
            .Column(repcapbatch.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcaprequest.Columns.RCREQUESTNUM)
            .Equals
            .Value
            .And
            .Column(repcapbatch.Columns.RCSOURCENAME)
            .Equals
            .Value
            .EndQuery;

        private static readonly IQuery _getDocumentsForBatchID = Select
            .From<repcapdocument>()
            .InnerJoin<repcaprequest>()
            .On
            .Column(repcapdocument.Columns.RCREQUESTNUM)
            .Equals
            .Column(repcaprequest.Columns.RCREQUESTNUM)
            .Where
            .Column(repcapdocument.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcaprequest.Columns.RCBATCHNUM)
            .Equals
            .Value
            .EndQuery;

        private static readonly IQuery _getDocumentsForBatchIDAndSource = Select
            .From<repcapdocument>()
            .InnerJoin<repcaprequest>()
            .On
            .Column(repcapdocument.Columns.RCREQUESTNUM)
            .Equals
            .Column(repcaprequest.Columns.RCREQUESTNUM)
            .InnerJoin<repcapbatch>()
            .On
            .Column(repcaprequest.Columns.RCBATCHNUM)
            .Equals
            .Column(repcapbatch.Columns.RCBATCHNUM)
            .Where
            .Column(repcapdocument.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcaprequest.Columns.RCBATCHNUM)
            .Equals
            .Value
            .And
            .Column(repcapbatch.Columns.RCSOURCENAME)
            .Equals
            .Value
            .EndQuery;

        private static readonly IQuery _getDocumentsForRequestID = Select
            .From<repcapdocument>()
            .Where
            .Column(repcapdocument.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcapdocument.Columns.RCREQUESTNUM)
            .Equals
            .Value
            .EndQuery;

        private static readonly IQuery _getDocumentsForRequestIDAndSource = Select
            .From<repcapdocument>()
            .InnerJoin<repcaprequest>()
            .On
            .Column(repcapdocument.Columns.RCREQUESTNUM)
            .Equals
            .Column(repcaprequest.Columns.RCREQUESTNUM)
            .InnerJoin<repcapbatch>()
            .On
            .Column(repcaprequest.Columns.RCBATCHNUM)
            .Equals
            .Column(repcapbatch.Columns.RCBATCHNUM)
            .Where
            .Column(repcapdocument.Columns.RCDELETED)
            .Equals
            .ConstantValue(0)
            .And
            .Column(repcaprequest.Columns.RCREQUESTNUM)
            .Equals
            .Value
            .And
            .Column(repcapbatch.Columns.RCSOURCENAME)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// The inner query pairs each request with its documents through a left outer join, so a
        /// request with no documents still appears with a flag of 0. Each document row is given a
        /// flag: 0 when there is no document, 1 when ITEMNUM is above 0, and 0 otherwise. The outer
        /// query takes the maximum expected count and the sum of the flags. For example, a request
        /// expecting 3 documents, with two document rows whose ITEMNUM values are 5 and 0, gives an
        /// expected count of 3 and 1 hit.
        /// </summary>
        private static readonly IQuery _getBatchDocumentCount = Select
            .Columns(
                DatabaseColumn.Create(
                    "innerData",
                    repcaprequest.Columns.RCREQUESTNUM),
                DatabaseColumn.Create(
                    "innerData",
                    repcaprequest.Columns.RCBATCHNUM),
                DatabaseColumn.Create(
                    "innerData",
                    FunctionExtensions.SQLMaxOf(repcaprequest.Columns.EXTDOCCOUNT),
                    "expectedCount"),
                DatabaseColumn.Create(
                    "innerData",
                    FunctionExtensions.SQLSumOf(repcapdocument.Columns.ITEMNUM),
                    "docHits"))
            .From(Select
                .Columns(
                    repcaprequest.Columns.RCREQUESTNUM,
                    repcaprequest.Columns.RCBATCHNUM,
                    repcaprequest.Columns.EXTDOCCOUNT,
                    DatabaseColumn.Create(
                        repcapdocument.Columns.ITEMNUM,
                        Case.When
                            .Column(repcapdocument.Columns.RCDOCUMENTNUM)
                            .Is
                            .Null
                            .Then
                            .ConstantValue(0)
                            .When
                            .Column(repcapdocument.Columns.ITEMNUM)
                            .GreaterThan
                            .ConstantValue(0)
                            .Then
                            .ConstantValue(1)
                            .Else
                            .ConstantValue(0)
                            .End))
                .From<repcaprequest>()
                .LeftOuterJoin<repcapdocument>()
                .On
                .Column(repcaprequest.Columns.RCREQUESTNUM)
                .Equals
                .Column(repcapdocument.Columns.RCREQUESTNUM)
                .EndQuery,
                "innerData")
            .EndQuery;

        /// <summary>
        /// This uses the same hit rule as the batch count: a row counts 1 only when a document
        /// exists and its ITEMNUM is above 0.
        /// </summary>
        private static readonly IQuery _getRequestDocumentCount = Select
            .Columns(
                DatabaseColumn.Create(
                    "innerData",
                    repcaprequest.Columns.RCREQUESTNUM),
                DatabaseColumn.Create(
                    "innerData",
                    FunctionExtensions.SQLSumOf(repcapdocument.Columns.ITEMNUM),
                    "docHits"))
            .From(Select
                .Columns(
                    repcaprequest.Columns.RCREQUESTNUM,
                    DatabaseColumn.Create(
                        repcapdocument.Columns.ITEMNUM,
                        Case.When
                            .Column(repcapdocument.Columns.RCDOCUMENTNUM)
                            .Is
                            .Null
                            .Then
                            .ConstantValue(0)
                            .When
                            .Column(repcapdocument.Columns.ITEMNUM)
                            .GreaterThan
                            .ConstantValue(0)
                            .Then
                            .ConstantValue(1)
                            .Else
                            .ConstantValue(0)
                            .End))
                .From<repcaprequest>()
                .LeftOuterJoin<repcapdocument>()
                .On
                .Column(repcaprequest.Columns.RCREQUESTNUM)
                .Equals
                .Column(repcapdocument.Columns.RCREQUESTNUM)
                .EndQuery,
                "innerData")
            .EndQuery;
        #endregion

        /// <summary>
        /// Builds a dictionary keyed by batch number, with the expected and received counts
        /// totalled across all of that batch's rows. For example, two rows for batch 7 with counts
        /// 3/1 and 2/2 become 5 expected and 3 received.
        /// </summary>
        internal Dictionary<long, BatchDocumentCount> GetBatchDocCount()
        {
            // key = batch num value = batch documents received / expected counts
            Dictionary<long, BatchDocumentCount> batchDocCounts = new Dictionary<long, BatchDocumentCount>();

            // Columns are read by position: 0 is the request number, 1 the batch number, 2 the
            // expected count and 3 the hits. Reordering the select list changes what each index
            // reads.
            DataTable batchDocCountResult = _dbContext.ExecuteDataTable(_getBatchDocumentCount);

            foreach (DataRow row in batchDocCountResult.Rows)
            {
                //repcaprequest.RCBATCHNUM
                long batchNum = Convert.ToInt64(row[1]);
                //extdoccount
                long expectedCount = Convert.ToInt64(row[2]);
                //hit if item count doc > 0 && total doc > 0
                //repcapdocument.ITEMNUM
                long hitCount = Convert.ToInt64(row[3]);

                // already added to dictionary sum up expected and hits
                if (batchDocCounts.TryGetValue(batchNum, out BatchDocumentCount batchDocCount))
                {
                    // Several rows can share a batch number, one for each request in the batch, so
                    // later rows are added onto the entry already stored.
                    batchDocCount.ExpectedDocumentCount += expectedCount;
                    batchDocCount.ReceivedDocumentCount += hitCount;
                }
                else
                {
                    batchDocCounts.Add(batchNum, new BatchDocumentCount(expectedCount, hitCount));
                }
            }

            return batchDocCounts;
        }

        /// <summary>
        /// Builds a dictionary keyed by request number, with each value the number of received
        /// documents for that request.
        /// </summary>
        internal Dictionary<long, long> GetReqDocCount()
        {
            // key = req num value = doc hits
            Dictionary<long, long> reqDocCounts = new Dictionary<long, long>();

            // Column 0 is the request number and column 1 is the hit sum.
            DataTable batchDocCountResult = _dbContext.ExecuteDataTable(_getRequestDocumentCount);

            foreach (DataRow row in batchDocCountResult.Rows)
            {
                //Received Document Count
                //repcapdocument.ITEMNUM
                //If the document is not in the db RCDOCUMENTNUM will be null meaning hit count = 0
                //if RCDOCUMENTNUM exists and ITEMNUM is greater than 0 hit count = 1 else hit count = 0
                reqDocCounts.Add(Convert.ToInt64(row[0]), Convert.ToInt64(row[1]));
            }

            return reqDocCounts;
        }
    }
}
