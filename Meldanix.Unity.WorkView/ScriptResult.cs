using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents the return value of a script global action.
	/// </summary>
	/// <remarks>Use the CancelEvent property to cancel the event that invoked the script. For
	/// example, if a script global action is invoked due to a delete event, specifying the
	/// CancelEvent property as true would cancel the delete action.
	/// Use the ReturnMessage property to specify the message that is returned to the WorkView user.</remarks>
	public sealed class ScriptResult
	{
		/// <summary>
		/// Starts empty; the setter never leaves it null or empty, since it puts a default message
		/// in their place.
		/// </summary>
		private string _returnMessage;
		/// <summary>
		/// Gets or sets a value indicating whether the current event is canceled.
		/// </summary>
		/// <value>If CancelEvent is <see langword="true"/>, the event that invoked the script gets canceled.</value>
		public bool CancelEvent { get; set; }

		/// <summary>
		/// Gets or sets the return message.
		/// </summary>
		/// <value>Gets the return message.</value>
		public string ReturnMessage
		{
			get { return _returnMessage; }
			set
			{
				_returnMessage = value;
				// Assigning null or an empty string stores the default cancel message instead, so
				// the getter returns "" only before the first assignment.
				if (String.IsNullOrEmpty(value))
				{
					_returnMessage = "The unity script event has been canceled. Please contact your WorkView administrator for more information.";
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptResult"/> class.
		/// </summary>
		public ScriptResult()
		{
			this.CancelEvent = false;
			_returnMessage = String.Empty;
		}
	}
}
