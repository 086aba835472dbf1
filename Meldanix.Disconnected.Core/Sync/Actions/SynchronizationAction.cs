/*
 * Base for sync actions: Execute runs the subclass's ExecuteCore against the current data context,
 * and the timestamp is fixed at DisconnectedUtility.TimeZero with writes ignored.
 */
using System.Data.Linq;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Sync.Actions
{
	public abstract class SynchronizationAction : DisconnectedObject
	{
		protected abstract void ExecuteCore(OnBaseDataContext context);

		protected SynchronizationAction(string type)
			: base(type)
		{
		}

		protected sealed override Binary Timestamp
		{
			get { return DisconnectedUtility.TimeZero; }
			set { /* Timestamp is not used for a generic synchronization action. */ }
		}

		public void Execute()
		{
			ExecuteCore(OnBaseDataContext.Current);
		}
	}
}
