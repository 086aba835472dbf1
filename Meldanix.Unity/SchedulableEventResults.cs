namespace Meldanix.Unity
{
	/// <summary>
	/// Represents the results of a schedulable event.
	/// </summary>
	public class SchedulableEventResults
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="SchedulableEventResults"/> class.
		/// </summary>
		internal SchedulableEventResults()
		{
			// Starts at zero. Status and Message stay null until a script sets them.
			this.ItemsProcessed = 0;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the number of items processed in the most recent event execution.
		/// </summary>
		public long ItemsProcessed { get; set; }

		/// <summary>
		/// Gets or sets a message detailing the execution results.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// Gets or sets the execution status.
		/// </summary>
		public SchedulableStatus Status { get; set; }

		#endregion
	}
}
