/*
 * Settings for creating a share: the base holds expiry, password, access code, recipients and
 * email text, and two sealed subclasses add permission flags for documents and for folders, the
 * folder one also a share type. Unset flags are false and unset nullable expiry fields are null.
 */
using System;

namespace Meldanix.ShareBaseSdk.Models
{
	public sealed class SharedDocumentOptions : ShareOptions
	{
		public bool AllowView { get; set; }

		public bool AllowDownload { get; set; }

		public bool AllowEdit { get; set; }

		public SharedDocumentOptions() : base()
		{
		}
	}


	public sealed class SharedFolderOptions : ShareOptions
	{
		public bool AllowView { get; set; }

		public bool AllowDownload { get; set; }

		public bool AllowUpload { get; set; }

		public ShareType ShareType { get; set; }

		public SharedFolderOptions() : base()
		{
		}
	}

	public class ShareOptions
	{
		public ExpireStyle? ExpireStyle { get; set; }

		public long? ExpirationValue { get; set; }

		public DateTime? ExpiresOn { get; set; }

		public string Password { get; set; }

		public bool AccessCodeRequired { get; set; }

		public string[] Recipients { get; set; }

		public string CustomEmailText { get; set; }
	}
}
