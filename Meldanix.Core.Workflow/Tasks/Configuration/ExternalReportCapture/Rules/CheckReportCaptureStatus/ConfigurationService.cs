using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Rules.CheckReportCaptureStatus
{
  /// <summary>
  /// The base class supplies all the behaviour; the setting keys are the strings used by the
  /// validation and report services.
  /// </summary>
  internal class ConfigurationService :
    ConfigurationServiceBase<Configuration>
  {
    /// <summary>
    /// Initializes a ConfigurationService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    /// <param name="taskTypeService">
    /// The instance of the task type service.
    /// </param>
    public
      ConfigurationService
        (ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
    {
    }
  }
}
