using System.Collections.Generic;
using System.IO;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for a <see cref="ScanQueue.PostSweepFullIndex">ScanQueue.PostSweepFullIndex</see> event.
	/// </summary>
	public class ScanQueuePostSweepFullIndexEventArgs : DocumentEventArgs, IStatusMessageEventArgs
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePostSweepFullIndexEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">The scan queue.</param>
		/// <param name="document">The document.</param>
		/// <param name="sweepFiles">The sweep files.</param>
		internal ScanQueuePostSweepFullIndexEventArgs(ScanQueue scanQueue, Document document, IEnumerable<FileInfo> sweepFiles)
			: base(document)
		{
			this.ScanQueue = scanQueue;
			// Held as given. A lazy sequence is evaluated again each time it is enumerated.
			this.FileInfos = sweepFiles;
			// A new message per event, so handlers start with an empty, enabled message.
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
		/// Gets the status message.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		#endregion
	}
}
