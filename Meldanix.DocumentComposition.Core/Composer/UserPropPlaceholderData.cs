/*
 * Fills a placeholder with a property of the session's current user, chosen by matching
 * UserProperty against a fixed set of resource keys. Each matched key also supplies, through
 * Strings, the localized label that goes into the placeholder's comment.
 */
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.Localization;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer {
	internal class UserPropPlaceholderData : PlaceholderData, IUserPropPlaceholderData {
		public UserPropPlaceholderData(ISession session) {
			Session = session;
		}

		public override PlaceholderContents PlaceholderContents {
			get {
				return PlaceholderContents.UserPropertySelection;
			}
		}
		public string UserProperty { get; set; }

		protected override object getValue() {
			var val = string.Empty;
			var comments = string.Empty;
			// Matching ignores case under the invariant culture. Example:
			// 'str_rc_dc_currentuserid' selects the user ID. A null or unknown UserProperty
			// matches no branch and yields an empty string.
			if (string.Compare(UserProperty, "STR_RC_DC_CURRENTUSERDISPLAYNAME", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
				val = Session.User.DisplayName;
				comments = Strings.GetString("STR_RC_DC_CURRENTUSERDISPLAYNAME");
			} else if (string.Compare(UserProperty, "STR_RC_DC_CURRENTUSEREMAILADDRESS", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
				val = Session.User.EmailAddress;
				comments = Strings.GetString("STR_RC_DC_CURRENTUSEREMAILADDRESS");
			} else if (string.Compare(UserProperty, "STR_RC_DC_CURRENTUSERID", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
				val = Session.User.ID.ToString();
				comments = Strings.GetString("STR_RC_DC_CURRENTUSERID");
			} else if (string.Compare(UserProperty, "STR_RC_DC_CURRENTUSERELOCALE", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
				// The locale comes from the thread's current culture, not from the session user.
				val = System.Globalization.CultureInfo.CurrentCulture.Name;
				comments = Strings.GetString("STR_RC_DC_CURRENTUSERELOCALE");
			} else if (string.Compare(UserProperty, "STR_RC_DC_CURRENTUSERNAME", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
				val = Session.User.Name;
				comments = Strings.GetString("STR_RC_DC_CURRENTUSERNAME");
			}
			else if (string.Compare(UserProperty, "STR_RC_DC_CURRENTUSERREALNAME", true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
				val = Session.User.RealName;
				comments = Strings.GetString("STR_RC_DC_CURRENTUSERREALNAME");
			}

		    // A comment is added even when nothing matched, with an empty label.
		    Comments.Add(new DocCompComments(Strings.GetString("STR_DC_UserProp_Placeholder"), comments));

			return val;
		}
	}
}
