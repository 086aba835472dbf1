namespace Meldanix.Unity
{
	/// <summary>
	/// Represents a message that can be shown on the index scanning status window.
	/// </summary>
	/// <remarks>
	/// Every event arguments object that derives from <see cref="IStatusMessageEventArgs">IStatusMessageEventArgs</see>
	/// has a <see cref="StatusMessage"/> property.
	/// </remarks>
	public class StatusMessage
	{
		private string _message;

		#region Public ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusMessage"/> class.
		/// </summary>
		public StatusMessage()
		{
			this.Enabled = true;
			// Starts empty rather than null, so the Length check in the getter works for a new
			// message.
			this._message = string.Empty;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="Message"/> is shown in the index scanning status window.
		/// </summary>
		/// <value>
		/// True if the message is enabled; false if the message is disabled.
		/// </value>
		public bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>
		/// The message.
		/// </value>
		/// <remarks>The message has a maximum size of 255 characters.</remarks>
		public string Message
		{
			get
			{
				// Longer text is kept in full but cut on read. A 300-character message returns its
				// first 255 characters.
				return this._message == null || this._message.Length <= 255 ? this._message : this._message.Substring(0, 255);
			}

			set
			{
				// Stored as given, with no truncation. Only the getter applies the 255-character
				// limit.
				this._message = value;
			}
		}
		#endregion
	}
}
