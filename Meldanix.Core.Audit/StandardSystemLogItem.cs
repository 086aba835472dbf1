using Meldanix.Common;

namespace Meldanix.Core.Audit
{
	/// <summary>
	/// Creates a standard system log item for a System Log Action.  This class will automatically
	/// populate the Message Text based on a simple string message.
	/// </summary>
	public abstract class StandardSystemLogItem : SystemLogAuditEntry
	{
		#region Base Class Overrides
		/// <summary>
		/// Formats the message that should be logged to the database.
		/// </summary>
		protected abstract string FormatMessage();

		/// <summary>
		/// Derived classes supply only the text; it is stored before the base class writes the
		/// action fields.
		/// </summary>
		protected override void OnBeforeSave()
		{
			DataObject.messagetext = FormatMessage();

			base.OnBeforeSave();
		}
		#endregion
	}
}
