/*
 * Adds no behaviour; all dependency handling is inherited from WVDependencyServiceBase.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ModifyObjectClass {

    class DependencyService : WVDependencyServiceBase {

		public DependencyService(ConfigurationModule module) : base(module) {}
	}
}
