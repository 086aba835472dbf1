/*
 * Supplies fixed text: getValue returns StaticText as set, or an empty string when it is null.
 */
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer {
	internal class StaticPlaceholderData : PlaceholderData, IStaticPlaceholderData {
		public StaticPlaceholderData(ISession session) {
			Session = session;
		}

		public string StaticText { get; set; }

		public override PlaceholderContents PlaceholderContents { get { return PlaceholderContents.StaticText; } }

		protected override object getValue() {
			if (StaticText != null)
				return StaticText;
			else
				return string.Empty;
		}
	}
}
