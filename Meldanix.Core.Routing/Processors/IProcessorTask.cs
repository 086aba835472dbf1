/*
 * A unit of processor work: Execute reports success as a bool, and Rollback undoes the task.
 */
namespace Meldanix.Core.Routing.Processors
{
    public interface IProcessorTask
    {
        bool Execute();
        void Rollback();
    }
}
