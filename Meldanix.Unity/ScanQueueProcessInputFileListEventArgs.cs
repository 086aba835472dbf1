using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for the <see cref="ScanQueue.ProcessInputFileList">ScanQueue.ProcessInputFileList</see> event.
	/// </summary>
	public class ScanQueueProcessInputFileListEventArgs : EventArgs, IStatusMessageEventArgs
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueueProcessInputFileListEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">ScanQueue.</param>
		/// <param name="keywordPanel">IndexKeywordPanel.</param>
		/// <param name="fileInfoList">File names.</param>
		internal ScanQueueProcessInputFileListEventArgs(ScanQueue scanQueue, IndexKeywordPanel keywordPanel, IList<FileInfo> fileInfoList)
		{
			this.ScanQueue = scanQueue;
			this.KeywordPanel = keywordPanel;
			// The list is held by reference, and the setter lets a script replace it. The service
			// reads whatever list is here after the event.
			this.FileInfoList = fileInfoList;
			this.StatusMessage = new StatusMessage();
			// Keyword changes go into Results rather than onto the panel itself.
			this.Results = new ScanQueueProcessInputFileListEventResults(keywordPanel);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the FileInfoList.
		/// </summary>
		public IList<FileInfo> FileInfoList { get; set; }

		/// <summary>
		/// Gets the KeywordPanel.
		/// </summary>
		public IndexKeywordPanel KeywordPanel { get; }

		/// <summary>
		/// Gets the results.
		/// </summary>
		public ScanQueueProcessInputFileListEventResults Results { get; }

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; }

		/// <summary>
		/// Gets the StatusMessage. Changes to this will not be seen on the UI.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		#endregion
	}
}
