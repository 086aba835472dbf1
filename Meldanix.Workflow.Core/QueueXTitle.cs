/*
 * Reads a queue-to-title link row: the state number exposed as ID, plus the window and title
 * numbers.
 */
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Workflow.Core
{
    internal class QueueXTitle : WFCoreDataObjectContainer<queuextitle>, IQueueXTitle
    {
        public QueueXTitle(string dataSourceName, queuextitle dbQueueTitle)
          : base(dataSourceName, dbQueueTitle)
        {
            // These checks run after the base constructor, which has already received both values
            // unchecked.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbQueueTitle, nameof(dbQueueTitle));
        }

        public long ID => dataObject.statenum;

        public long WindowID => this.dataObject.windownum;

        public long TitleID => this.dataObject.titlenum;
    }
}
