/*
 * Iterates the work items in a workflow queue. InitializeIteration finds the queue and opens its
 * result cursor. GetNextObject then returns one WorkView object or document per call, and null
 * once the cursor is exhausted. The queue ID is taken only from a ReportableItem source whose
 * _type is "Queue" and whose queuenum holds the ID, which matches the items produced by
 * IterateWorkflowQueus. ShutdownIteration has nothing to release.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateWorkflowQueueItems : IterativeTemplateBlock
    {
        /// <summary>
        /// The cursor shared by the iteration methods; InitializeIteration must set it before
        /// GetNextObject is called.
        /// </summary>
        private IWorkItemResults _results;

        internal IterateWorkflowQueueItems(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.IterateWFQueueItems, blockParameters)
        {
            _blockDetail = _blockDetail.Trim();
        }

        protected override bool InitializeIteration(object sourceObject) //StartIterating() wrapper
        {
            //Check to see if the source object specifies a queue
            string queueName = _settingValue;
            long queueID = 0;
            ReportableItem rptItem = sourceObject as ReportableItem;
            // When _settingValue is not empty, this lookup is skipped, queueID stays 0 and the
            // exception below is thrown.
            if (StringUtils.IsNullOrEmpty(queueName) && sourceObject is ReportableItem)
            {
                object type = rptItem["_type"];
                if (type != null && type.ToString() == "Queue")
                {
                    var queueNameTmp = rptItem["queuename"].ToString();
                    // queuenum is converted to a long, so a missing or non-numeric value fails at
                    // this point.
                    queueID = Convert.ToInt64(rptItem["queuenum"]);
                }
            }

            //Finally, get the queue
            IQueue queue = null;
            if (queueID != 0)
            {
                queue = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(Session.DataSourceName, queueID);
            }
            else
            {
                throw new Exception("QueueID not specified in source object - required for IterateWorkflowQueueItems.");
            }

            //Get the items from the queue
            _results = queue.GetWorkItems(Session);
            return true;
        }

        protected override object GetNextObject()
        {
            // A false MoveNext returns null, which ends the iteration.
            if (!_results.MoveNext())
            {
                return null;
            }
            IWorkItem work = _results.Current;

            object toRet = null;
            if (work is IWorkViewWorkItem)
            {
                toRet = (work as IWorkViewWorkItem).Object;
            }
            else if (work is Meldanix.IDocument)
            {
                toRet = work as Meldanix.IDocument;
            }
            else
            {
                // Any work item that is neither a WorkView item nor a document stops the iteration
                // with an exception.
                throw new Exception("WorkItemType of " + work.GetType()?.ToString() + " is not implemented in IterateWorkflowQueueItems.");
            }

            return toRet;
        }

        protected override bool ShutdownIteration()
        {
            return true;
        }
    }
}
