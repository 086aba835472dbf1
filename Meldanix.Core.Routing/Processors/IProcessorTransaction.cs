/*
 * Executes a sequence of IProcessorTask items, each of which offers Execute and Rollback.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Routing.Processors
{
    public interface IProcessorTransaction
    {
        void Execute(IEnumerable<IProcessorTask> tasks);
    }
}
