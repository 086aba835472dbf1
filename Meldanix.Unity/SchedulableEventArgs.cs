using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides the base class from which all scheduled event execution data classes derive.
	/// </summary>
	public class SchedulableEventArgs : EventArgs
	{
		#region Private Properties

		/// <summary>
		/// Held so IsCanceled reads the live state on each access rather than a copy.
		/// </summary>
		private ICancelExecuteProxy CancelExecuteProxy { get; }

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="SchedulableEventArgs"/> class.
		/// </summary>
		/// <param name="proxyObject">A <see cref="ICancelExecuteProxy">ICancelExecuteProxy</see> from which to retrieve the cancellation state.</param>
		internal SchedulableEventArgs(ICancelExecuteProxy proxyObject)
		{
			this.CancelExecuteProxy = proxyObject;
			// Each event starts with zero items processed, and with no message or status set.
			this.Results = new SchedulableEventResults();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a value indicating whether the event should terminate processing and exit.
		/// </summary>
		public bool IsCanceled => this.CancelExecuteProxy.IsCanceled;

		/// <summary>
		/// Gets the execution results.
		/// </summary>
		public SchedulableEventResults Results { get; internal set; }

		#endregion
	}
}
