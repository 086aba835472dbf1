/*
 * Scheduler task settings keyed by task ID, which can be cloned or serialized to any class type.
 */
namespace Meldanix.Workflow.Scheduler {
    public interface IWFSchedulerTaskConfiguration {
        long TaskID {
            get;
        }

        IWFSchedulerTaskConfiguration Clone();
        T Serialize<T>() where T : class;
    }
}
