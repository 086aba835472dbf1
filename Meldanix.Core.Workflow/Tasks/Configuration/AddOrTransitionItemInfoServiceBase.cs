/*
 * Gives task types a default answer to which items a task adds to or transitions to: both methods
 * yield nothing unless a subclass overrides them, and the configuration module passed to the
 * constructor is exposed through Module.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    internal class AddOrTransitionItemInfoServiceBase : ITaskTypeAddOrTransitionItemInfoService
    {
        private ConfigurationModule _module;
        private ITaskTypeService _tasktypeService;

        public AddOrTransitionItemInfoServiceBase(ConfigurationModule module, ITaskTypeService taskTypeService) 
        {
            _tasktypeService = taskTypeService;
            _module = module;
        }

        public ConfigurationModule Module
        {
            get
            {
                return this._module;
            }
        }

        /// <summary>
        /// Uses yield break, so callers get an empty sequence rather than null; GetTransitionsTo
        /// below behaves the same way.
        /// </summary>
        public virtual IEnumerable<ItemID> GetAddsTo(ConfigurationArgs args)
        {
            yield break;
        }
        public virtual IEnumerable<ItemID> GetTransitionsTo(ConfigurationArgs args)
        {
            yield break;
        }
    }
}
