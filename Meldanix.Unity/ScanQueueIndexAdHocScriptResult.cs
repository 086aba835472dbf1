namespace Meldanix.Unity
{
	/// <summary>
	/// The outcomes a ad hoc indexing script can hand back. Each property read returns a new object;
	/// compare by ExecutionStatus.
	/// </summary>
	public class ScanQueueIndexAdHocScriptResult
	{
		private readonly InternalExecutionStatus _status;

		internal long ExecutionStatus
		{
			get { return (long)this._status; }
		}

		private ScanQueueIndexAdHocScriptResult(InternalExecutionStatus status)
		{
			this._status = status;
		}

		public static ScanQueueIndexAdHocScriptResult Cancel
		{
			get { return new ScanQueueIndexAdHocScriptResult(InternalExecutionStatus.Cancel); }
		}

		public static ScanQueueIndexAdHocScriptResult Continue
		{
			get { return new ScanQueueIndexAdHocScriptResult(InternalExecutionStatus.Continue); }
		}
	}
}
