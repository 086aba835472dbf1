/*
 * Read-only view of one row that ties a lifecycle to a window and a title; it does nothing beyond
 * the constructor's argument checks.
 */
using Schema = FenteLor;
using Meldanix.Core;
using FenteLor;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core
{
    internal class LifeCycleXTitle : WFCoreDataObjectContainer<Schema.lifecyclextitle>, ILifeCycleXTitle
    {
        public LifeCycleXTitle(string dataSourceName, Schema.lifecyclextitle dbLifeCycleXTitle)
            : base(dataSourceName, dbLifeCycleXTitle)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dbLifeCycleXTitle, nameof(dbLifeCycleXTitle));
        }

        #region ILifeCycleXTitle Members

        /// <summary>
        /// ID returns the lifecycle number column, the same value LifeCycleXQueue exposes as
        /// LifeCycleID.
        /// </summary>
        public long ID
        {
            get { return dataObject.lcnum; }
        }

        public long WindowID
        {
            get { return dataObject.windownum; }
        }

        public long TitleID
        {
            get { return dataObject.titlenum; }
        }
        #endregion
    }
}
