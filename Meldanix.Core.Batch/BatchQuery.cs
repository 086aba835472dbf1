using System;
using System.Collections.Generic;
using System.Linq;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Data;
using Select = Meldanix.Data.DynamicQuery.Select;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// This class has search criteria to search the batch queue.
    /// </summary>
    public class BatchQuery : ICoreSessionState, Meldanix.Data.Legacy.ISessionState
    {
        private Session _session;
        private BatchType _type;
        private List<BatchStatus> _status = new List<BatchStatus>();
        private List<long> _modifiers = new List<long>();
        private List<IDRange> _batchIdRange = new List<IDRange>();
        private List<DateRange> _dateRange = new List<DateRange>();
        private string _batchName;
        private string _scanQueueName;

        /// <summary>
        /// Creates a new BatchQuery object for the given session.
        /// </summary>
        /// <param name="session">The session in which this query is to be executed.</param>
        public BatchQuery(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Adds a batch status to search for. The batch type must also be specified
        /// </summary>
        /// <param name="status">The desired status</param>
        public void AddStatus(BatchStatus status)
        {
            _status.Add(status);
        }

        /// <summary>
        /// Adds a range of batch IDs a batch must be within before it is returned in the result set.
        /// </summary>
        /// <param name="from">The minumum Batch ID in the range.</param>
        /// <param name="to">The maximum Batch ID in the range.</param>
        public void AddBatchIdRange(long from, long to)
        {
            if (to < from)
            {
                throw new ArgumentException("from must be greater than or equal to to");
            }
            IDRange range = new IDRange();
            range.startID = from;
            range.endID = to;
            _batchIdRange.Add(range);
        }

        /// <summary>
        /// Adds a range of dates for a batch to have been added to the queue.
        /// </summary>
        /// <param name="from">The start of a date range.</param>
        /// <param name="to">The end of a date range.</param>
        /// <exception cref="ArgumentException">ArgumentException thrown if from empty or greater
        /// than to</exception>
        public void AddDateRange(DateTime from, DateTime to)
        {
            DateRange dateRange = new DateRange(from, to);
            _dateRange.Add(dateRange);
        }

        /// <summary>
        /// Adds a name for a batch to have to be returned in the result set. Wildcards for single or
        /// multiple character matches are supported.
        /// </summary>
        /// <param name="name">Specifies a full or partial batch name with '?' or '*' representing wildcards.</param>
        public void AddBatchName(string name)
        {
            _batchName = name;
        }
        
        /// <summary>
        /// Adds a Scan Queue name for a batch to contain the given text in its name to be returned in the result set. Wildcards for single or
        /// multiple character matches are supported.
        /// </summary>
        /// <param name="name">Specifies a full or partial scan queue name with '?' or '*' representing wildcards.</param>
        public void AddScanQueueName(string name)
        {
            _scanQueueName = name;
        }

        /// <summary>
        /// The batch type to search for. This must be specified.
        /// </summary>
        public BatchType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Adds a type modifier for a batch to have. A batch must have at least one modifier to be
        /// returned in the result set.
        /// </summary>
        public void AddTypeModifier(long modifier)
        {
            _modifiers.Add(modifier);
        }

        /// <summary>
        /// Performs the query and returns a <see cref="IBatchResults"/> collection.
        /// </summary>
        public IBatchResults Execute()
        {
            IQuery query = generateQuery();
            query.SuppressParameterization = true;
            BatchScanDataAccess da = new BatchScanDataAccess(_session);
            return da.GetBatchResults(query);
        }

        public ICommittedBatchResults ExecuteCommitted()
        {
            IQuery query = generateCommittedBatchScanSQL();
            query.SuppressParameterization = true;
            BatchScanDataAccess da = new BatchScanDataAccess(_session);
            return da.GetCommittedBatchResults(query);
        }

        private IQuery generateQuery()
        {
            switch (_type)
            {
                case BatchType.BATCH_PROCESSOR:
                    return generateBatchProcessorSQL();
                case BatchType.BATCH_SCAN:
                    return generateBatchScanSQL();
                default:
                    throw new InvalidOperationException("Batch Query type was not specified.");
            }
        }

        private IQuery generateBatchProcessorSQL()
        {
            DynamicQuery query = new DynamicQuery();
            // Need this Distinct otherwise will duplicate batches if page xrefs are the same page name
            Select select = Select.Distinct.From<parsedqueue>().End;
            query.Add(select);

            if (_status.Count > 0)
            {
                Where statusWhere = Where.Column(parsedqueue.Columns.STATUS).In.Values.End;
                statusWhere.AddParameters(new InClauseList(_status));
                query.Add(statusWhere);
            }

            if (_modifiers.Count > 0)
            {
                Where modifierWhere = Where.Column(parsedqueue.Columns.PARSINGMETHOD).In.Values.End;
                modifierWhere.AddParameters(new InClauseList(_modifiers));
                query.Add(modifierWhere);
            }
            return query.Compile();
        }

        private IQuery generateCommittedBatchScanSQL()
        {
            DynamicQuery query = new DynamicQuery();

            Select select = Select.Distinct.From<archivedcommitq>().End;
            query.Add(select);

            if (_batchIdRange.Count > 0)
            {
                //Start the where statement using parenthesis so we AND the range to the rest of the query and not just the last BatchID
                for (int i = 0; i < _batchIdRange.Count; i++)
                {
                    if (i == 0)
                    {
                        //start first where condition combined with the rest of the where statement
                        query.AddWhereLeftParenthesis();
                    }
                    if (_batchIdRange[i].startID > 0 && _batchIdRange[i].endID == 0)
                    {
                        //create greater than or equal to  
                        Where gtw = Where.Column(archivedcommitq.Columns.BATCHNUM).GreaterThanEquals.Value.End;
                        gtw.AddParameters(_batchIdRange[i].startID);
                        if (i > 0)
                        {
                            //do OR across range, similiar to SQl "OR batchID greater than or equal to <value>"
                            query.Add(gtw, Connector.Or);
                        }
                        else
                        {
                            query.Add(gtw);
                        }
                    }
                    else
                    {
                        //start parenthesis for inner range of OR
                        query.AddWhereLeftParenthesis();
                        Where gtew = Where.Column(archivedcommitq.Columns.BATCHNUM).GreaterThanEquals.Value.End;
                        gtew.AddParameters(_batchIdRange[i].startID);
                        Where ltew = Where.Column(archivedcommitq.Columns.BATCHNUM).LessThanEquals.Value.End;
                        ltew.AddParameters(_batchIdRange[i].endID);

                        // if it is past the first batch range in this list then OR it to the statement
                        // such as OR BatchID >= <value>
                        if (i > 0)
                        {
                            query.Add(gtew, Connector.Or);
                        }
                        else
                        {
                            query.Add(gtew);
                        }
                        //greater than/equal to an end on a way to create a range, wrapped in parenthesis because it should be
                        // OR BatchID >= <value> AND BatchID <= <value>
                        query.Add(ltew);

                        query.AddWhereRightParenthesis();
                    }
                    if (i == _batchIdRange.Count - 1)
                    {
                        //we are at the end of the range and wrap it up in parenthesis
                        query.AddWhereRightParenthesis();
                    }
                }
            }
            if (_dateRange.Count > 0)
            {
                //Start the where statement using parenthesis so we AND the range to the rest of the query and not just the last Date range
                for (int i = 0; i < _dateRange.Count; i++)
                {
                    if (i == 0)
                    {
                        //start first where condition combined with the rest of the where statement
                        query.AddWhereLeftParenthesis();
                    }
                    if (_dateRange[i].Start > DateTime.MinValue && _dateRange[i].End == DateTime.MinValue)
                    {
                        //create greater than or equal to  
                        Where gtw = Where.Column(archivedcommitq.Columns.DATEENDED).GreaterThanEquals.Value.End;
                        gtw.AddParameters(_dateRange[i].Start);
                        if (i > 0)
                        {
                            //do OR across range, similiar to SQl "OR date greater than or equal to <value>"
                            query.Add(gtw, Connector.Or);
                        }
                        else
                        {
                            query.Add(gtw);
                        }
                    }
                    else if (_dateRange[i].Start > DateTime.MinValue && _dateRange[i].End > DateTime.MinValue)
                    {
                        //start parenthesis for inner range of OR
                        query.AddWhereLeftParenthesis();
                        Where gtew = Where.Column(archivedcommitq.Columns.DATEENDED).GreaterThanEquals.Value.End;
                        gtew.AddParameters(_dateRange[i].Start);
                        Where ltew = Where.Column(archivedcommitq.Columns.DATEENDED).LessThanEquals.Value.End;
                        ltew.AddParameters(_dateRange[i].End);

                        // if it is past the first Date range in this list then OR it to the statement
                        // such as OR Date >= <value>
                        if (i > 0)
                        {
                            query.Add(gtew, Connector.Or);
                        }
                        else
                        {
                            query.Add(gtew);
                        }
                        //greater than/equal to an end on a way to create a range, wrapped in parenthesis because it should be
                        // OR Date >= <value> AND Date <= <value>
                        query.Add(ltew);

                        query.AddWhereRightParenthesis();
                    }
                    if (i == _dateRange.Count - 1)
                    {
                        //we are at the end of the range and wrap it up in parenthesis
                        query.AddWhereRightParenthesis();
                    }
                }
            }


            if (!string.IsNullOrEmpty(_batchName))
            {
                Where like = Where.Column(archivedcommitq.Columns.BATCHNAME).Like.ConstantValue("*" + _batchName + "*").End;

                query.Add(like);
            }
            if (!string.IsNullOrEmpty(_scanQueueName))
            {
                Where like = Where.Column(archivedcommitq.Columns.QUEUENAME).Like.ConstantValue("*" + _scanQueueName + "*").End;

                query.Add(like);
            }

            if (_modifiers.Count > 0)
            {
                Where w = Where.Column(archivedcommitq.Columns.QUEUENUM).In.Values.End;
                w.AddParameters(new InClauseList(_modifiers));
                query.Add(w);
            }
            Order order = Order.DescendingBy.Column(archivedcommitq.Columns.BATCHNUM).End;

            query.Add(order);

            return query.Compile();
        }

        private IQuery generateBatchScanSQL()
        {
            bool displayArchived = !_status.Any(s => s == BatchStatus.COMMITTED);

            DynamicQuery query = new DynamicQuery();
            Select select = Select.Distinct.From<archivedqueue>().End;
            query.Add(select);
            if (_status.Count > 0)
            {
                Where statusWhere = Where.Column(archivedqueue.Columns.STATUS).In.Values.End;
                statusWhere.AddParameters(new InClauseList(_status));
                query.Add(statusWhere);
            }

            if (_batchIdRange.Count > 0)
            {
                //Start the where statement using parenthesis so we AND the range to the rest of the query and not just the last BatchID
                for (int i = 0; i < _batchIdRange.Count; i++)
                {
                    if (i == 0)
                    {
                        //start first where condition combined with the rest of the where statement
                        query.AddWhereLeftParenthesis();
                    }
                    if (_batchIdRange[i].startID > 0 && _batchIdRange[i].endID == 0)
                    {
                        //create greater than or equal to  
                        Where gtw = Where.Column(archivedqueue.Columns.BATCHNUM).GreaterThanEquals.Value.End;
                        gtw.AddParameters(_batchIdRange[i].startID);
                        if (i > 0)
                        {
                            //do OR across range, similiar to SQl "OR batchID greater than or equal to <value>"
                            query.Add(gtw, Connector.Or);
                        }
                        else
                        {
                            query.Add(gtw);
                        }
                    }
                    else
                    {
                        //start parenthesis for inner range of OR
                        query.AddWhereLeftParenthesis();
                        Where gtew = Where.Column(archivedqueue.Columns.BATCHNUM).GreaterThanEquals.Value.End;
                        gtew.AddParameters(_batchIdRange[i].startID);
                        Where ltew = Where.Column(archivedqueue.Columns.BATCHNUM).LessThanEquals.Value.End;
                        ltew.AddParameters(_batchIdRange[i].endID);

                        // if it is past the first batch range in this list then OR it to the statement
                        // such as OR BatchID >= <value>
                        if (i > 0)
                        {
                            query.Add(gtew, Connector.Or);
                        }
                        else
                        {
                            query.Add(gtew);
                        }
                        //greater than/equal to an end on a way to create a range, wrapped in parenthesis because it should be
                        // OR BatchID >= <value> AND BatchID <= <value>
                        query.Add(ltew);

                        query.AddWhereRightParenthesis();
                    }
                    if (i == _batchIdRange.Count-1)
                    {
                        //we are at the end of the range and wrap it up in parenthesis
                        query.AddWhereRightParenthesis();
                    }
                }
            }
            if (_dateRange.Count > 0)
            {
                //Start the where statement using parenthesis so we AND the range to the rest of the query and not just the last Date range
                for (int i = 0; i < _dateRange.Count; i++)
                {
                    if (i == 0)
                    {
                        //start first where condition combined with the rest of the where statement
                        query.AddWhereLeftParenthesis();
                    }
                    if (_dateRange[i].Start > DateTime.MinValue && _dateRange[i].End == DateTime.MinValue)
                    {
                        //create greater than or equal to  
                        Where gtw = Where.Column(archivedqueue.Columns.DATEENDED).GreaterThanEquals.Value.End;
                        gtw.AddParameters(_dateRange[i].Start);
                        if (i > 0)
                        {
                            //do OR across range, similiar to SQl "OR date greater than or equal to <value>"
                            query.Add(gtw, Connector.Or);
                        }
                        else
                        {
                            query.Add(gtw);
                        }
                    }
                    else if (_dateRange[i].Start > DateTime.MinValue && _dateRange[i].End > DateTime.MinValue)
                    {
                        //start parenthesis for inner range of OR
                        query.AddWhereLeftParenthesis();
                        Where gtew = Where.Column(archivedqueue.Columns.DATEENDED).GreaterThanEquals.Value.End;
                        gtew.AddParameters(_dateRange[i].Start);
                        Where ltew = Where.Column(archivedqueue.Columns.DATEENDED).LessThanEquals.Value.End;
                        ltew.AddParameters(_dateRange[i].End);

                        // if it is past the first Date range in this list then OR it to the statement
                        // such as OR Date >= <value>
                        if (i > 0)
                        {
                            query.Add(gtew, Connector.Or);
                        }
                        else
                        {
                            query.Add(gtew);
                        }
                        //greater than/equal to an end on a way to create a range, wrapped in parenthesis because it should be
                        // OR Date >= <value> AND Date <= <value>
                        query.Add(ltew);

                        query.AddWhereRightParenthesis();
                    }
                    if (i == _dateRange.Count - 1)
                    {
                        //we are at the end of the range and wrap it up in parenthesis
                        query.AddWhereRightParenthesis();
                    }
                }
            }


            if (!string.IsNullOrEmpty(_batchName))
            {
                Where like = Where.Column(archivedqueue.Columns.BATCHNAME).Like.ConstantValue("*" + _batchName + "*").End;

                query.Add(like);
            }
            if (!string.IsNullOrEmpty(_scanQueueName))
            {
                Where like = Where.Column(archivedqueue.Columns.QUEUENAME).Like.ConstantValue("*" + _scanQueueName + "*").End;

                query.Add(like);
            }

            if (_modifiers.Count > 0)
            {
                Where w = Where.Column(archivedqueue.Columns.QUEUENUM).In.Values.End;
                w.AddParameters(new InClauseList(_modifiers));
                query.Add(w);
            }
            // The sort order is based upon the presence of a committed batch status
            Order order;
            if (displayArchived)
                order = Order.AscendingBy.Column(archivedqueue.Columns.BATCHNUM).End;
            else
                order = Order.DescendingBy.Column(archivedqueue.Columns.BATCHNUM).End;

            query.Add(order);

            return query.Compile();
        }

        /// <summary>
        /// Gets and sets the session in which this object is to operate when run.
        /// </summary>
        public object SessionObject
        {
            get { return _session; }
            set { _session = value as Session; }
        }

        /// <summary>
        /// Gets and sets the session in which this object is to operate when run.
        /// </summary>
        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }
    }
}
