/*
 * Loads, counts and inserts image-processing step rows of the scanqueueprocess table for one
 * session. The constructor binds the base data access to the session's data source and keeps the
 * session, which OnSessionAttach hands to each session state. Both reads run through static
 * prebuilt queries whose single value placeholder is filled with the queue ID passed to Execute.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ImageProcessing.Data
{
    public interface IImageProcessingConfigDataAccessFactory
    {
        IImageProcessingConfigDataAccess Create(Session session);
    }

    public class ImageProcessingConfigDataAccess : Meldanix.Data.Legacy.DataAccessBase, IImageProcessingConfigDataAccess
    {
        private Session _session;

        public ImageProcessingConfigDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Rows come back sorted by SEQNUM ascending, so list order is the order in which the
        /// queue's processing steps are configured.
        /// </summary>
        public DataObjectList<ImageProcessingConfig> GetOrderedImageProcessorConfigsByQueue(long queueId)
        {
            return _getOrderedProcessConfigsByQueue.ExecuteListAs<DataObjectList<ImageProcessingConfig>>(NewDataOperation(), queueId);
        }

        public long GetImageProcessQueueCount(long queueID)
        {
            var result = _getImageProcessQueueCountQuery.Execute(NewDataOperation(), queueID);
            // The count query yields one aggregate row for the given QUEUENUM; a null result is
            // reported as 0.
            return result != null ? result.GetSqlCount(scanqueueprocess.Columns.QUEUENUM).Value : 0;
        }

        public void InsertImageProcessConfigList(IList<ImageProcessingConfig> configs)
        {
            NewDataOperation().Insert(configs);
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // The stored session is checked with Guard before it is attached to the session state.
            Guard.VerifyArgumentNotNull(_session, "Session");
            obj.SessionObject = _session;
        }

        /// <summary>
        /// Built once per type and shared by every instance; counts the rows whose QUEUENUM equals
        /// the bound value.
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _getImageProcessQueueCountQuery =
            Meldanix.Data.StaticQuery.Select.Columns(scanqueueprocess.Columns.QUEUENUM.SQLCountOf())
                .From<scanqueueprocess>().Where.Column(scanqueueprocess.Columns.QUEUENUM).Equals.Value
            .EndQuery;

        private static readonly Meldanix.Data.StaticQuery.IQuery _getOrderedProcessConfigsByQueue =
             Meldanix.Data.StaticQuery.Select.From<scanqueueprocess>().Where.Column(scanqueueprocess.Columns.QUEUENUM).Equals.Value.OrderAscendingBy.Column(scanqueueprocess.Columns.SEQNUM)
            .EndQuery;
    }
}
