namespace Meldanix.Unity
{
	/// <summary>
	/// The results of the <see cref="ScanQueue.PointAndShootIndexing">ScanQueue.PointAndShootIndexing</see> event.
	/// </summary>
	public class ScanQueuePointAndShootIndexingEventResults
	{
		#region Internal Properties

		/// <summary>
		/// Read by the service after the event to get the value the script chose. It starts as the
		/// loaded text.
		/// </summary>
		internal string FieldText { get; private set; }

		#endregion

		#region Internal ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePointAndShootIndexingEventResults"/> class.
		/// </summary>
		/// <param name="fieldText">Field text.</param>
		internal ScanQueuePointAndShootIndexingEventResults(string fieldText)
		{
			this.FieldText = fieldText;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Sets the field text.
		/// </summary>
		/// <param name="value">The value.</param>
		public void SetFieldText(string value)
		{
			// No check is made here. Any value, including null or an empty string, replaces the
			// field text.
			this.FieldText = value;
		}

		#endregion
	}
}
