/*
 * Custom batch processing configs per node ID: read them in order, delete them, insert a list, and
 * check whether add-to-workflow is configured for a step.
 */
using Meldanix.Core.Scanning;

namespace Meldanix.Core.Data
{
    public interface ICustomBatchProcessConfigDataAccess
    {
        CustomBatchProcessingConfigList GetCustomProcessConfigsByIDInOrder(long nodeID);

        void DeleteCustomProcessConfigsByStatusStepID(long nodeID);

        void InsertCustomProcessConfigs(CustomBatchProcessingConfigList configs);

        bool IsAddToWorkflowConfiguredForCustomProcessStep(long customProcessStepID);
    }
}
