/*
 * Lists the document property names a send-notification configuration depends on, yielding each
 * one lazily. Blank or whitespace-only names are never yielded.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SendNotification {
    internal class DependencyService : DependencyServiceBase {

		public DependencyService (ConfigurationModule module) : base (module) {
		}

		public override IEnumerable<string> GetPropertyNames (ITaskConfiguration configuration) {

			// Because the method is an iterator, this null check runs on the first MoveNext, not
			// when GetPropertyNames is called.
			Guard.VerifyArgumentNotNull (configuration, "configuration");

			// The notification property is yielded whenever it is non-blank, without checking
			// IsNotificationFromProp. The language and distribution names below also need their
			// enabling flag to be true.
			if (configuration.TryGetValue ("NotificationPropertyName", out string notificationProperty) && !string.IsNullOrWhiteSpace (notificationProperty)) {
				yield return notificationProperty;
			}

			if (configuration.TryGetValue ("IsLangFromProperty", out bool isLangFromProperty) && isLangFromProperty && configuration.TryGetValue ("LangPropertyName", out string langProperty) && !string.IsNullOrWhiteSpace (langProperty)) {
				yield return langProperty;
			}

			if (configuration.TryGetValue ("SaveDistributionID", out bool saveDistributionID) && saveDistributionID && configuration.TryGetValue ("PropertyNameKey", out string distPropertyName) && !string.IsNullOrWhiteSpace (distPropertyName)) {
				yield return distPropertyName;
			}
		}
	}
}
