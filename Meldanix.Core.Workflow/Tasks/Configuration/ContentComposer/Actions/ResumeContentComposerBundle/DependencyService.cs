/*
 * Dependency service for the resume-bundle action. It adds nothing to DependencyServiceBase, so
 * all dependency reporting comes from the base class.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base( module ) { }
	}
}
