using Meldanix.Workflow.WorkItemMeta;

namespace Meldanix.ContentComposer
{
	/// <summary>
	/// The work item meta of Content Composer bundles, registered under its own name.
	/// </summary>
	public interface IContentComposerBundleWorkItemMeta : IWorkItemMeta
	{
	}
}
