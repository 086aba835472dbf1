using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	/// <summary>
	/// Common base for scan routing steps. Each step declares its status and category, an entry
	/// test, a process action, and an exit test.
	/// </summary>
	public abstract class ScanStepBase : BatchDocumentStep, IProcessStep
	{
		public abstract BatchStatusCategory StatusCategory{ get; }
		public abstract BatchStatus BatchStatus{ get; }

		public abstract bool ExecutePreProcessing( Session session, BatchScan batch );
		public abstract void Process( Session session, BatchScan batch );
		public abstract bool ExecutePostProcessing( Session session, BatchScan batch );
		public abstract void ForceTransitionAndReset();

		/// <summary>
		/// Steps whose work is done by a plug-in close and route the batch here; other steps have
		/// nothing to evaluate.
		/// </summary>
		public virtual void EvaluateResults( Session session, BatchScan batch, bool result )
		{
		}

		protected ScanStepBase()
		{
		}
	}
}
