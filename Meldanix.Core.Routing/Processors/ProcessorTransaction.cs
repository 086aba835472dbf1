/*
 * Runs tasks in order and stops at the first one that returns false or throws, then rolls back
 * that task and every earlier one in reverse order. Task failures and rollback errors are logged,
 * not thrown, so a failed run still returns normally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Logging;

namespace Meldanix.Core.Routing.Processors
{
    /// <summary>
    /// A processor transaction handles running through a sequence of <see cref="IProcessorTask"/>.
    /// If any tasks fail then each task executed is rolled back
    /// </summary>
    public class ProcessorTransaction : IProcessorTransaction
    {
        /// <inheritdoc/>
        public string Name { get; set; } = "ProcessorTransaction";

        /// <inheritdoc/>
        public void Execute(IEnumerable<IProcessorTask> tasks)
        {
            Guard.VerifyArgumentNotNull(tasks);
            Guard.VerifyArgumentNotFalse(tasks.Any(), nameof(tasks));

            // Index of the task being run. On failure it points at the failing task, which is
            // rolled back too: with tasks A, B and C where B fails, Rollback runs on B and then on
            // A.
            int iteration = -1;
            var isError = false;

            foreach (var task in tasks)
            {
                iteration++;
                try
                {
                    if (!task.Execute())
                    {
                        isError = true;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    DiagnosticsLogger.WriteErrorMessage($"Task failed while executing {Name}:{Environment.NewLine}{ex}");
                    isError = true;
                    break;
                }
            }

            if (isError)
            {
                for (var i = iteration; i >=0; i--)
                {
                    try
                    {
                        // ElementAt enumerates tasks again, so the sequence must yield the same
                        // tasks in the same order on every pass.
                        tasks.ElementAt(i).Rollback();
                    }
                    catch (Exception iex)
                    {
                        DiagnosticsLogger.WriteErrorMessage($"Rollback of task failed while executing {Name}:{Environment.NewLine}{iex}");
                    }
                }
            }
        }
    }
}
