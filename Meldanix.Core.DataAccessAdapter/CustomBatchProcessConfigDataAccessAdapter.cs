/*
 * Passes custom batch processing configuration reads and writes through to a context, converting
 * between the schema's sqbatchcustom rows and CustomBatchProcessingConfig objects. Reads are
 * converted using the session's data source name and the session itself; writes are converted one
 * by one and then sent in a single call.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.DataAccessAdapter
{
    internal class CustomBatchProcessConfigDataAccessAdapter : ICustomBatchProcessConfigDataAccess
    {
        private Session _session;
        private ICustomBatchProcessConfigContext _context;

        internal CustomBatchProcessConfigDataAccessAdapter(Session session, ICustomBatchProcessConfigContext context)
        {
            _session = session;
            _context = context;
        }


        public CustomBatchProcessingConfigList GetCustomProcessConfigsByIDInOrder(long nodeID)
        {
            return _context.GetCustomProcessConfigsByIDInOrder(nodeID).ConvertTo<sqbatchcustom, CustomBatchProcessingConfigList>(_session.DataSourceName, _session);
        }

        public void DeleteCustomProcessConfigsByStatusStepID(long nodeID)
        {
            _context.DeleteCustomProcessConfigsByStatusStepID(nodeID);
        }

        public void InsertCustomProcessConfigs(CustomBatchProcessingConfigList configs)
        {
            var schemaConfigs = new List<sqbatchcustom>();
            // An empty list still reaches the context as an empty list rather than being skipped.
            foreach (var config in configs)
            {
                schemaConfigs.Add(config.As<CustomBatchProcessingConfig, sqbatchcustom>());
            }

            _context.InsertCustomProcessConfigs(schemaConfigs);
        }

        public bool IsAddToWorkflowConfiguredForCustomProcessStep(long customProcessStepID)
        {
            // The custom process type is fixed to AddDocsToWorkflow, passed to the context as its
            // numeric value together with the step ID.
            return _context.IsAddToWorkflowConfiguredForCustomProcessStep(customProcessStepID, (long)Meldanix.Core.Batch.Routing.CustomProcessType.AddDocsToWorkflow);
        }
    }
}
