namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning {
	/// <summary>
	/// Constant names for the fully qualified names for the scan queue script executor classes.
	/// These are the names of the classes that we attach to the scan queue scripts
	/// </summary>
	public static class EventExecutorNames {
		/// <summary>
		/// Constant of the script executor name for PreScan Scripts
		/// </summary>
		public static readonly string IScanQueuePreScanEventScript = typeof(PreScanEventExecutor).FullName;

		/// <summary>
		/// Constant of the script executor name for PostScan Scripts
		/// </summary>
		public static readonly string IScanQueuePostScanEventScript = typeof(PostScanEventExecutor).FullName;

		/// <summary>
		/// Constant of the script executor name for ProcessInputFileList Scripts
		/// </summary>
		public static readonly string IScanQueueProcessInputFileListEventScript = typeof(ProcessInputFileListEventExecutor).FullName;

		/// <summary>
		/// Constant of the script executor name for SecondSweep Scripts
		/// </summary>
		public static readonly string IScanQueuePostSweepEventScript = typeof(PostSweepEventExecutor).FullName;

		/// <summary>
		/// Constant of the script executor name for Custom Processing
		/// </summary>
		public static readonly string IScanQueueCustomProcessingScript = typeof(CustomProcessingEventExecutor).FullName;
	}
}
