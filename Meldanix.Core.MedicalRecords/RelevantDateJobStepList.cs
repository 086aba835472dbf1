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
    /// A list of RelevantDateJobStep objects.
    /// </summary>
    public class RelevantDateJobStepList : DataObjectList<RelevantDateJobStep>
    {
        /// <summary>
        /// Initializes a new instance of the RelevantDateJobStepList class.
        /// </summary>
        public RelevantDateJobStepList() : base() { }

        /// <summary>
        /// Initializes a new instance of the RelevantDateJobStepList class.
        /// </summary>
        /// <param name="dataSourceName">The data source name</param>
        public RelevantDateJobStepList(string dataSourceName) : base()
        {
            // Only lists built with this constructor have a datasource, so SaveAll works only for
            // them.
            this.DataSourceName = dataSourceName;
        }

        private string DataSourceName { get; }

        internal void SaveAll()
        {
            RelevantDateJobStepDataAccess relevantDateJobStepDA = new RelevantDateJobStepDataAccess(DataSourceName);
            // All steps in the list are saved in one call through the step data access.
            relevantDateJobStepDA.SaveRelevantDateJobList(this);
        }
    }
}
