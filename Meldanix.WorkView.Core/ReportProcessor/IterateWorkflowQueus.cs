/*
 * Iterates the queues of the lifecycle named by _settingValue and produces one "queue"
 * ReportableItem per queue. Each item holds the queue's name, ID and current work item count, plus
 * the lifecycle name and ID. InitializeIteration loads the queue list and resets the cursor
 * _iQueue, and GetNextObject advances the cursor until it returns null at the end. The "_type"
 * value "Queue" and the "queuenum" key are what IterateWorkflowQueueItems reads to find the queue.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateWorkflowQueus : IterativeTemplateBlock
    {
        private ICoreObjectList<IQueue> _queues;
        /// <summary>
        /// Index of the next queue to return.
        /// </summary>
        private long _iQueue = 0;

        internal IterateWorkflowQueus(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.IterateWFQueues, blockParameters)
        {
            _blockDetail = _blockDetail.Trim();
        }

        protected override bool InitializeIteration(object sourceObject) //StartIterating() wrapper
        {
            //Get the lifecycle with the name specified
            var wf = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
            // The lifecycle is found by the name in _settingValue among the lifecycles visible to
            // the session.
            ILifeCycle lifeCycle = wf.GetLifeCycles(Session).Find(_settingValue);

            //Get the set of queues for that lifecycle
            _queues = lifeCycle.GetQueues(Session);
            _iQueue = 0;
            return true;
        }

        protected override object GetNextObject()
        {
            if (_queues == null)
            {
                return null;
            }
            // The cursor is reset in InitializeIteration, so each iteration on this instance
            // starts from the first queue.
            if (_iQueue >= _queues.Count)
            {
                return null;
            }
            // The cursor is advanced after it is read, so successive calls return queues 0, 1, 2
            // and so on.
            IQueue queue = _queues[(int)_iQueue++];

            ReportableItem outputItem = new ReportableItem("queue");
            outputItem["queuename"] = queue.Name;
            outputItem["queuenum"] = queue.ID;
            // The count is requested from the queue when each item is built.
            outputItem["itemcount"] = queue.GetWorkItemCount(Session);
            outputItem["lifecyclename"] = _settingValue;
            outputItem["lifecycleid"] = queue.LifeCycleID;
            outputItem["_type"] = "Queue";

            return outputItem;
        }

        protected override bool ShutdownIteration()
        {
            return true;
        }
    }
}
