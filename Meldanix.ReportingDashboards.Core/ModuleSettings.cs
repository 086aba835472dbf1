/*
 * Wraps a rptsettings data object and exposes its values as read-only typed properties behind
 * IModuleSettings. The parameterless constructor fills a new object with defaults, while the other
 * constructor wraps a caller-supplied object without changing it. The int properties narrow the
 * stored value with Convert.ToInt32, which throws rather than truncating when a numeric value
 * falls outside the int range.
 */
using FenteLor;
using System;

namespace Meldanix.ReportingDashboards.Core
{
    public class ModuleSettings : RDCoreDataObjectContainer<rptsettings>, IModuleSettings
    {
        internal ModuleSettings() : base( new rptsettings() )
        {
            // Defaults for a fresh settings object: timeout 5, empty data source, row-limit
            // override -1, both cache TTLs 0, and 3 concurrent requests.
            dataObject.databasetimeout = 5;
            dataObject.reportingdatasource = string.Empty;
            dataObject.overridemaxrowlimit = -1;
            dataObject.overridecachettl = 0;
            dataObject.sqlselectlistcachettl = 0;
            dataObject.maxconcurrentrequests = 3;
        }

        /// <summary>
        /// Used as given, with no defaults applied, so its values are whatever the caller's object
        /// holds.
        /// </summary>
        internal ModuleSettings( rptsettings settings ) : base( settings )
        {
        }

        public int DbTimeoutMinutes
        {
            get { return Convert.ToInt32( dataObject.databasetimeout ); }
        }

        public string ReportingDataSource
        {
            get { return dataObject.reportingdatasource; }
        }

        public long OverrideMaxRowLimit
        {
            get { return dataObject.overridemaxrowlimit; }
        }

        public long OverrideCacheTTLMinutes
        {
            get { return dataObject.overridecachettl; }
        }

        public int SQLSelectListCacheTTLMinutes
        {
            get { return Convert.ToInt32( dataObject.sqlselectlistcachettl ); }
        }

        public int MaxConcurrentDataRequests
        {
            get { return Convert.ToInt32( dataObject.maxconcurrentrequests ); }
        }
    }
}
