namespace Meldanix.Unity
{
	/// <summary>
	/// Specifies what the execution status was for the schedulable event.
	/// </summary>
	public class SchedulableStatus
	{
		#region Private Fields

		private readonly InternalSchedulableStatus _status;

		#endregion

		#region Internal Properties

		/// <summary>
		/// The enum is backed by long, so this cast never loses data.
		/// </summary>
		internal long InternalStatus => (long)this._status;

		#endregion

		/// <summary>
		/// Unknown is value 0, the default, but no public property creates it.
		/// </summary>
		internal enum InternalSchedulableStatus : long
		{
			/// <summary>
			/// Unknown.
			/// </summary>
			Unknown,

			/// <summary>
			/// Success.
			/// </summary>
			Success,

			/// <summary>
			/// Error.
			/// </summary>
			Error
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SchedulableStatus"/> class.
		/// </summary>
		/// <param name="status">The status.</param>
		internal SchedulableStatus(InternalSchedulableStatus status)
		{
			this._status = status;
		}

		#region Static Properties

		/// <summary>
		/// Gets the schedulable event execution resulted in an error.
		/// </summary>
		/// <value>
		/// The error status.
		/// </value>
		public static SchedulableStatus Error => new SchedulableStatus(InternalSchedulableStatus.Error);

		/// <summary>
		/// Gets the schedulable event execution succeeded.
		/// </summary>
		/// <value>
		/// The success status.
		/// </value>
		public static SchedulableStatus Success => new SchedulableStatus(InternalSchedulableStatus.Success);

		#endregion
	}
}
