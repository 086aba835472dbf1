using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for the <see cref="ScanQueue.PostSweep">ScanQueue.PostSweep</see> event.
	/// </summary>
	public class ScanQueuePostSweepEventArgs : EventArgs, IStatusMessageEventArgs
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePostSweepEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">The scan queue.</param>
		/// <param name="unindexedDocument">The unindexed document.</param>
		/// <param name="sweepFiles">The sweep files.</param>
		internal ScanQueuePostSweepEventArgs(ScanQueue scanQueue, UnindexedDocument unindexedDocument, IEnumerable<FileInfo> sweepFiles)
		{
			// Stored without checks. FileInfos may be null if the caller passes null.
			this.ScanQueue = scanQueue;
			this.UnindexedDocument = unindexedDocument;
			// The sequence is kept as given, not copied. If it is lazy, each enumeration runs it
			// again.
			this.FileInfos = sweepFiles;
			this.StatusMessage = new StatusMessage();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the file infos.
		/// </summary>
		public IEnumerable<FileInfo> FileInfos { get; }

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; }

		/// <summary>
		/// Gets the unindexed document.
		/// </summary>
		public UnindexedDocument UnindexedDocument { get; }

		/// <summary>
		/// Gets the status message.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		#endregion
	}
}
