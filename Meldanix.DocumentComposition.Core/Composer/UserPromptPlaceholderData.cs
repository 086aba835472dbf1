/*
 * Represents a user prompt placeholder: it carries PromptQuestion, and its getValue returns null.
 */
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer {
	internal class UserPromptPlaceholderData : PlaceholderData, IUserPromptPlaceholderData {
		public UserPromptPlaceholderData() { }

		public override PlaceholderContents PlaceholderContents {
			get {
				return PlaceholderContents.UserPrompt;
			}
		}

		protected override object getValue() {
			return null;
		}

		public string PromptQuestion { get; set; }
	}
}
