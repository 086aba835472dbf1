/*
 * Gives chart work items one fixed type class: a case with ID 0, icon 0 and empty names, matching
 * the class ID 0 that ChartWorkItem reports.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Workflow;

namespace Meldanix.Core.MedicalRecords.WorkflowWrapper
{
    public class ChartWorkItemTypeClass : IWorkItemTypeClass
    {
        #region IWorkItemTypeClass Members

        public WorkItemType WorkItemType
        {
            get { return WorkItemType.Case; }
        }

        public long ID
        {
            get { return 0; }
        }

        /// <summary>
        /// Name and NameLocalized are both empty strings rather than null.
        /// </summary>
        public string Name
        {
            get { return String.Empty; }
        }

        public long IconID
        {
            get { return 0; }
        }

        #endregion

        #region INameLocalized Members

        public string NameLocalized
        {
            get { return String.Empty; } 
        }
        #endregion
    }
}
