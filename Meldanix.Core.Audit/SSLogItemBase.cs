/*
 * Base for subscription server log entries that fills messagetext from the subclass's
 * FormatMessage before the inherited save step.
 */
using Meldanix.Common.Core.SubscriptionServer;

namespace Meldanix.Core.Audit
{
	internal abstract class SSLogItemBase : SubscriptionServerLogAuditEntry
	{
		public string ErrorMessage { get; set; }

		public SSLogItemBase(SSLogEvent logEvent) : base(logEvent)
		{
		}

		protected override void OnBeforeSave()
		{
			// This is set first, so base.OnBeforeSave runs with the text already in place.
			DataObject.messagetext = FormatMessage();

			base.OnBeforeSave();
		}

		protected internal abstract string FormatMessage();
	}
}
