using System;

namespace Meldanix.Core
{
	/// <summary>
	/// Event data passed before a document editor in a batch is executed.
	/// </summary>
	/// <typeparam name="T">Type of the key identifying the editor in the batch</typeparam>
	public class BeforeEditorInBatchExecutedArgs<T> : EventArgs
	{
		/// <summary>
		/// Gets the key of the editor in the batch.
		/// </summary>
		public T Key { get; private set; }

		/// <summary>
		/// Gets the document editor about to be executed.
		/// </summary>
		public PageBasedDocumentEditor DocumentEditor { get; private set; }

		/// <summary>
		/// Built only inside the assembly. The handler sees the editor before it runs and can
		/// change its properties.
		/// </summary>
		internal BeforeEditorInBatchExecutedArgs(T key, PageBasedDocumentEditor editor)
		{
			this.Key = key;
			this.DocumentEditor = editor;
		}
	}
}
