/*
 * Wraps a record that links one physician group to one user. Two cover directions are read from
 * that same record: CoverForOthers from coverforothers and viewforothers, and CoveredByOthers from
 * coveredbyothers and viewbyothers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Data.Legacy;
    using FenteLor;

    internal class PhysicianGroupUser : CoreDataObjectContainerSessionBased<physmedgroupxuser>
    {
        #region Public Properties

        public long PhysicianGroupID
        {
            get { return (long)this.dataObject.physmedgroupnum; }
            set { this.dataObject.physmedgroupnum = value; }
        }

        public long UserID
        {
            get { return (long)this.dataObject.usernum; }
            set { this.dataObject.usernum = value; }
        }

        public CoverType CoverForOthers
        {
            get
            {
                // Only a flag of exactly 1 enables covering. In that case viewforothers is cast to
                // CoverType as stored; otherwise the result is CoverType.None.
                if (this.dataObject.coverforothers == 1)
                    return (CoverType)this.dataObject.viewforothers;
                return CoverType.None;
            }
        }

        public CoverType CoveredByOthers
        {
            get
            {
                // Mirrors CoverForOthers for the opposite direction: it is gated by
                // coveredbyothers and takes its value from viewbyothers.
                if (this.dataObject.coveredbyothers == 1)
                    return (CoverType)this.dataObject.viewbyothers;
                return CoverType.None;
            }
        }
        #endregion
    }
}
