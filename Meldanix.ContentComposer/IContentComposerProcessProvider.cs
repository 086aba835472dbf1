/*
 * Loads stored processes through a session by database ID, by composer process ID, by work item,
 * or by work item and bundle. Create builds one from a composer process ID, a work item and a
 * bundle.
 */
using System.Collections.Generic;
using Meldanix.Workflow;

namespace Meldanix.ContentComposer
{
	public interface IContentComposerProcessProvider
	{
		IContentComposerProcess FromID( ISession session, long id );

		IContentComposerProcess FromProcessID( ISession session, string processID );

		IEnumerable<IContentComposerProcess> FromWorkItem( ISession session, IWorkItem workItem );

		IEnumerable<IContentComposerProcess> FromWorkItemAndBundle( ISession session, IWorkItem workItem, string bundleId );

		IContentComposerProcess Create( string composerPID, IWorkItem workItem, string bundleId );
	}
}
