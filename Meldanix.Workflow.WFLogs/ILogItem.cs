/*
 * Read-only lifecycle, queue and content identifiers of a logged work item, together with its exit
 * time.
 */
using System;

namespace Meldanix.Workflow.WFLogs
{
    public interface ILogItem
    {
        long LifeCycleID 
        { 
            get;
        }

        long QueueID    
        { 
            get;
        }

        long ContentID
        { 
            get;
        }

        long ClassID
        { 
            get;
        }

        WorkItemType ContentType
        { 
            get;
        }

        /// <summary>
        /// ExitTime is the only settable member, so it can be assigned after the item exists.
        /// </summary>
        DateTime ExitTime 
        { 
            get; 
            set;
        }
    }
}
