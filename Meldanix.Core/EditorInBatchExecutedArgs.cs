using System;

namespace Meldanix.Core
{
	/// <summary>
	/// Event data passed after a document editor in a batch has been executed.
	/// </summary>
	/// <typeparam name="T">Type of the key identifying the editor in the batch</typeparam>
	public class EditorInBatchExecutedArgs<T> : EventArgs
	{
		/// <summary>
		/// Gets the key of the editor in the batch.
		/// </summary>
		public T Key { get; private set; }

		/// <summary>
		/// Gets the rendition that was stored.
		/// </summary>
		public Rendition Rendition { get; private set; }

		/// <summary>
		/// Built only inside the assembly once an editor in a batch has stored its rendition.
		/// </summary>
		internal EditorInBatchExecutedArgs(T key, Rendition rendition)
		{
			this.Key = key;
			this.Rendition = rendition;
		}
	}
}
