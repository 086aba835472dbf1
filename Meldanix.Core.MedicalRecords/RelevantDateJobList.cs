using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A list of RelevantDateJob objects.
    /// </summary>
    public class RelevantDateJobList : DataObjectList<RelevantDateJob>
    {
        /// <summary>
        /// Initializes a new instance of the RelevantDateJobList class.
        /// </summary>
        public RelevantDateJobList() : base() { }

        /// <summary>
        /// Initializes a new instance of the RelevantDateJobList class.
        /// </summary>
        /// <param name="dataSourceName">The data source name</param>
        public RelevantDateJobList(string dataSourceName) : base ()
        {
            // Only lists built with this constructor have a datasource, so SaveAll works only for
            // them.
            this.DataSourceName = dataSourceName;
        }

        private string DataSourceName { get; }

        /// <summary>
        /// Saves every job in the list in one data access call, using the list's datasource.
        /// </summary>
        internal void SaveAll()
        {
            RelevantDateJobDataAccess relevantDateJobDA = new RelevantDateJobDataAccess(this.DataSourceName);
            relevantDateJobDA.SaveRelevantDateJobList(this);
        }
    }
}
