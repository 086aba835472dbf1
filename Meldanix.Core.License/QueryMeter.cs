/*
 * Sliding-window query counter per data source. GetMeter obtains the meter through
 * PersistentDataSourceObjects, built by loader. Licensed data sources get a limit of 500 queries
 * per 100 licensed copies with metering on; others get limit 0 with metering off. Tick records a
 * timestamp for each query. When the queue already holds more than the limit, entries older than
 * 60 minutes are dropped; if it is still over, the meter either calls ThrowOptional or, when a
 * logging frequency is set, writes an audit entry on every tenth overage. The query is recorded
 * unless that call throws.
 */
using System;
using System.Collections.Generic;

using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogSecurityItem;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;

namespace Meldanix.Core.License
{
    public class QueryMeter
    {
        public const int QUERY_LICENSE_API_SHIFT = 100;
        public const int QUERY_WRITE_TO_LOG_FREQUENCY = 10;
        public const int QUERY_BLOCK_SIZE = 500;
        public const int QUERY_METER_RESET_MINUTES = 60;
        public const int MAX_QUERY_COUNT = int.MaxValue;

        private readonly long _resetMinutes;
        private readonly long _meterMax;
        private long _loggingFrequency;
        private long _queryOverage = 0;

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="meterMax">Maximum number of query allows, unless licensed</param>
        /// <param name="resetMinutes">Number of minutes before a query is removed from the meter</param>
        internal QueryMeter(long meterMax, long resetMinutes)
        {
            _meterMax = meterMax;
            _resetMinutes = resetMinutes;
        }

        private static QueryMeter loader(string datasource)
        {
            QueryMeter meter = null;

            LicenseManager licMgr = LicenseManager.GetLicenseManager(datasource);
            Product product = licMgr.Products.FindByProductType(ProductType.QUERY_LICENSE_NAME);

            if (licMgr.IsProductLicensed(product.ProductType))
            {
                // Integer division: 250 effective copies give 250 / 100 = 2, so the limit is 2 *
                // 500 = 1,000 queries per window; fewer than 100 copies give 0.
                long license_queries = product.EffectiveCopiesLicensed / QUERY_LICENSE_API_SHIFT;

                long loggingfreq = 0;
                product = licMgr.Products.FindByProductType(ProductType.QUERY_METERING_RESTRICTION);

                // Any copies of the metering-restriction product switch overage handling from
                // ThrowOptional to periodic audit entries.
                if (product.EffectiveCopiesLicensed > 0)
                {
                    loggingfreq = QUERY_WRITE_TO_LOG_FREQUENCY;
                }

                meter = new QueryMeter(license_queries * QUERY_BLOCK_SIZE, QUERY_METER_RESET_MINUTES);
                meter.LoggingFrequency = loggingfreq;
                meter.IsMetering = true;
            }
            else
            {
                meter = new QueryMeter(0, QUERY_METER_RESET_MINUTES);
                meter.IsMetering = false;
            }

            return meter;
        }

        internal long LoggingFrequency
        {
            get { return _loggingFrequency; }
            set { _loggingFrequency = value; }
        }

        public static QueryMeter GetMeter(string datasource)
        {
            QueryMeter toRerturn = PersistentDataSourceObjects.GetObject(datasource, loader);
            if (toRerturn == null)
            {
                CommonCoreGuard.ThrowOptionalInvalidOperationException("Not properly registered for QueryMetering", FailureOptions.LogWarning);
            }

            return toRerturn;
        }

        /// <summary>
        /// Timestamps of recorded queries, oldest first; every access happens under _lock.
        /// </summary>
        private readonly Queue<DateTime> _meterItems = new Queue<DateTime>();
        private readonly object _lock = new object();

        private bool _isMetering = true;
        public bool IsMetering
        {
            get { return _isMetering; }
            private set { _isMetering = value; }
        }

        public long ConsumedQueries
        {
            get
            {
                lock (_lock)
                {
                    // Old entries are removed before counting, so reading this property changes
                    // the queue.
                    cleanOldTicks(DateTime.Now);
                    return _meterItems.Count;
                }
            }
        }
        /// <summary>
        /// Can go negative, since Tick still enqueues once the limit is passed.
        /// </summary>
        internal long RemainingQueries => _meterMax - ConsumedQueries;

        internal void Reset()
        {
            lock (_lock)
            {
                _meterItems.Clear();
            }
        }

        internal void Tick(Session session)
        {
            lock (_lock)
            {
                DateTime dateNow = DateTime.Now;

                // Cleanup runs only once the count exceeds the limit: with a limit of 1,000, the
                // queue grows to 1,001 entries before the next Tick cleans it.
                if (_meterItems.Count > _meterMax)
                {
                    cleanOldTicks(dateNow);
                    if (_meterItems.Count > _meterMax)
                    {
                        if (_loggingFrequency == 0)
                        {
                            CommonCoreGuard.ThrowOptionalInvalidOperationException(string.Format("User '{0}' with session ID '{1}' has exceeded the query meter length.", session.User.DisplayName, session.SessionID), FailureOptions.LogWarning);
                        }
                        else if (++_queryOverage >= _loggingFrequency)
                        {
                            var audit = AuditEntry.NewEntry<LoginLicenseOverageQuery>(session);
                            audit.MaxQueries = _meterMax;
                            audit.NumberQueries = _meterItems.Count;
                            audit.Save();
                            _queryOverage = 0;
                        }
                    }
                }

                _meterItems.Enqueue(dateNow);
            }
        }

        private void cleanOldTicks(DateTime dateNow)
        {
            long count = _meterItems.Count;
            // Loops exactly the original count, so each entry is examined once; entries younger
            // than _resetMinutes go back to the tail in their original order.
            for (int i = 0; i < count; ++i)
            {
                DateTime item = _meterItems.Dequeue();
                if ((dateNow.Subtract(item).TotalMinutes) < _resetMinutes)
                    _meterItems.Enqueue(item);
            }
        }
    }
}
