/*
 * Exposes a processclassxit row as typed properties that tie a process class to an item type,
 * distribution flags, a delivery-info record, a statement and a statement format. Every property
 * reads and writes the wrapped row directly.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Core.Data;

namespace Meldanix.Core.Statement
{
    public class ProcessClassxIt : CoreDataObjectContainerSessionBased<processclassxit>
    {
        /// <summary>
        /// This property is read-only, so the owning process class cannot be changed through this
        /// object.
        /// </summary>
        public long ProcessClassID
        {
            get { return dataObject.processclassnum; }
        }
        public long ItemTypeID
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }
        public long DistributionFlags
        {
            get { return dataObject.distributionflags; }
            set { dataObject.distributionflags = value; }
        }
        public long StatementDeliveryInfoID
        {
            get { return dataObject.stmtdelivinfonum; }
            set { dataObject.stmtdelivinfonum = value; }
        }
        public long StatementID
        {
            get { return dataObject.statementnum; }
            set { dataObject.statementnum = value; }
        }
        public long StatementFormatID
        {
            get { return dataObject.stmtformatnum; }
            set { dataObject.stmtformatnum = value; }
        }
    }
}
