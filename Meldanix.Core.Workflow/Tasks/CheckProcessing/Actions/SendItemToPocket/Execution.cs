/*
 * Sets the pocket number on the check record of a work item. When that record's batch has a
 * batch-forward row, it first turns that row into one individual-forward row for each check in the
 * batch. Execute builds three data access objects from registries for the session's data source,
 * accepts only documents of type 28 or 29, and reads the pocket number as text from the task
 * configuration. MoveItemsToIndForward does the batch conversion. A missing or empty pocket number
 * gives False, and otherwise the result is True, even when the item has no check record.
 */
using Meldanix.Common;
using Meldanix.Core.Check21;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.CheckProcessing.Actions.SendItemToPocket
{
    using Meldanix.Core.Workflow.Tasks.Configuration.CheckProcessing.Actions.SendItemToPocket;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Implementation of the Execution component of task Send Item to Pocket.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        public Execution() { }

        /// <summary>
        /// See <see cref="IBatchTask.Execute"/> for details.
        /// </summary>
        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Session session = (Session)sessionIn;
            // Each data access object is created on every call for this session's data source.
            ICheck21DataAccess check21DataAccess = Check21DataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            ICheck21BatForwardDataAccess check21batforwardData = Check21BatForwardDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            ICheck21IndForwardAccess check21indForwardAccess = Check21IndForwardAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            args.LastExecutionStatus = LastExecutionStatus.Failed;
            // This flag records whether a usable pocket number was configured. It is not the
            // returned ExecutionResult.
            bool retVal = true;

            //Checking for WorkItem type Images or Key Data
            Document docOut = item as Document;
            // Any other item, including one that is not a Document, throws
            // InvalidOperationException naming the item.
            if (docOut == null || (docOut.DocumentTypeID != 28 && docOut.DocumentTypeID != 29))
            {
                throw new InvalidOperationException(String.Format("The Send Item to Pocket task does not support the work item type: {0}", item.IdentificationStringShort));
            }

            string pocketnum = string.Empty;
            long PocketnumInt = 0;
            // A missing key and an empty string both clear the flag, and the record is then left
            // untouched.
            if (configuration.TaskConfiguration.TryGetValue("SendItemToPocketProperty", out pocketnum))
            {
                if (pocketnum != String.Empty)
                {
                    // Convert.ToInt64 throws FormatException for non-numeric text such as "A1" or
                    // a single space, and OverflowException beyond the long range. For example,
                    // "7" gives 7.
                    PocketnumInt = Convert.ToInt64(pocketnum);
                }
                else
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = false;
            }

            if (retVal)
            {
                //Get the check21 record data associated with the work item. We need this to get the batch number associated with it.
                check21data check21data = check21DataAccess.SelectCheck21ForItem(docOut.ID);
                // An item with no check record is left alone but still reports Success and True.
                if (check21data != null)
                {
                    //The check has been processed already (all checks that have been processed will have a record in the check21batforward table).
                    check21batforward check21BatforwardData = check21batforwardData.SelectCheck21BatForward(check21data.batchnum);
                    // The batch row is converted before the pocket number is written, so every
                    // check in the batch, this one included, gets an individual-forward row.
                    if (check21BatforwardData != null)
                    {
                        MoveItemsToIndForward(check21BatforwardData, check21DataAccess, check21batforwardData, check21indForwardAccess);
                    }
                    // Only the pocket number is changed on the record that was fetched above
                    // before it is saved.
                    check21data.pocketnum = PocketnumInt;
                    check21DataAccess.UpdateCheck21ForItem(check21data);
                }
            }


            if (retVal)
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            else
            {
                args.LastExecutionStatus = LastExecutionStatus.Failed;
            }

            if (!retVal)
            {
                return ExecutionResult.False;
            }
            return ExecutionResult.True;
        }

        private void MoveItemsToIndForward(check21batforward batforwarddata, ICheck21DataAccess dataAccess, ICheck21BatForwardDataAccess batforwarddataAccess, ICheck21IndForwardAccess indforwarddataAccess)
        {
            // One row is inserted for each check record in the batch. The item number comes from
            // the record, and the process date, user and log number come from the batch row.
            foreach (check21data listItem in dataAccess.SelectCheck21ForItems(batforwarddata.batchnum))
            {
                check21indforward indforwarddata = new check21indforward();
                indforwarddata.itemnum = listItem.itemnum;
                indforwarddata.processdate = batforwarddata.processdate;
                indforwarddata.usernum = batforwarddata.usernum;
                indforwarddata.c21lognum = batforwarddata.c21lognum;
                indforwarddataAccess.Insert(indforwarddata);
            }
            // The batch row is deleted only after every insert has run, so if an insert throws,
            // the row remains.
            batforwarddataAccess.Delete(batforwarddata.batchnum);
        }
    }
}
