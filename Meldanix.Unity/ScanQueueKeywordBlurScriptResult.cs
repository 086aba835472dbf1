namespace Meldanix.Unity
{
	/// <summary>
	/// The outcomes a keyword blur script can hand back. Each property read returns a new object;
	/// compare by ExecutionStatus.
	/// </summary>
	public class ScanQueueKeywordBlurScriptResult
	{
		private readonly InternalExecutionStatus _status;

		internal long ExecutionStatus
		{
			get { return (long)this._status; }
		}

		private ScanQueueKeywordBlurScriptResult(InternalExecutionStatus status)
		{
			this._status = status;
		}

		public static ScanQueueKeywordBlurScriptResult Continue
		{
			get { return new ScanQueueKeywordBlurScriptResult(InternalExecutionStatus.Continue); }
		}

		public static ScanQueueKeywordBlurScriptResult KeepFocus
		{
			get { return new ScanQueueKeywordBlurScriptResult(InternalExecutionStatus.KeepFocus); }
		}
	}
}
