using Meldanix.Core.Notifications;
using Meldanix.Common.Core;
using Meldanix.Logging;


namespace Meldanix.Core.DocumentTracking
{
	/// <summary>
	/// Class containing all the fragments to use in the notification
	/// </summary>
	public class DocTrackNotificationFragment
	{
		internal DocTrackNotification Notification { get; set; }
		internal DocTrackStatusInfo DocStatus { get; set; }
	}


	/// <summary>
	/// Base class for all Document Track related notifications
	/// </summary>
	public abstract class DocTrackNotifierBase : NotifierBase
	{
		/// <summary>
		/// Internal constructor, so only types in this assembly can derive.
		/// </summary>
		internal DocTrackNotifierBase(Session session)
		{
			_session = session;
		}

		/// <summary>
		/// Fills objects for use by the notifier class
		/// </summary>
		public override bool PopulateTokenMap()
		{
			// Nothing to fill in at this level; returning true reports success.
			return true;
		}

		/// <summary>
		/// Text tokens to be used in the notification
		/// </summary>
		internal class DocTrackNotificationTokens
		{
			/// <summary>
			/// Tokens are static and not readonly, so any code in this assembly can change them for
			/// every notifier. "%KP", "%KC" and "%KD" all start with "%K", so a replacement must
			/// match the full token, not a prefix.
			/// </summary>
			public static string ParentFolderName = "%N";
			public static string ParentFolderStatus = "%S";
			public static string ChildFolderName = "%C";
			public static string DocumentName = "%D";
			public static string DocumentTypeName = "%T";
			public static string DueDate = "%U";
			public static string Fragments = "%F";
			public static string ParentFolderKeywords = "%KP";
			public static string ChildFolderKeywords = "%KC";
			public static string DocumentKeywords = "%KD";
			public static string Mask = "%M";
		}

		internal Session _session { get; set; }
	}


}
