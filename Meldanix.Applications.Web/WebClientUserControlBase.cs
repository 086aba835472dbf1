
namespace Meldanix.Applications.Web
{
	/// <summary>
	/// The class used for all user controls in OnBase Web Client.
	/// </summary>
	public class WebClientUserControlBase : System.Web.UI.UserControl
	{
		#region public properties

		/// <summary>
		/// These static accessors give every user control the same process-wide singletons.
		/// </summary>
		protected static MeldanixWebUtility.SoaAccessor Soa
		{
			get
			{
				return MeldanixWebUtility.SoaAccessor.Instance;
			}
		}

		protected static MeldanixWebUtility.LocalizeStrings Localization
		{
			get
			{
				return MeldanixWebUtility.LocalizeStrings.Instance;
			}
		}

		protected static MeldanixWebUtility.JSON Json
		{
			get
			{
				return MeldanixWebUtility.JSON.Instance;
			}
		}

		protected static WebClientConfig WebConfiguration
		{
			get
			{
				return WebClientConfig.Instance;
			}
		}

		#endregion

		/// <summary>
		/// Returns a localized version of the specified string
		/// </summary>
		/// <param name="StringToLocalize">String to localize</param>
		/// <returns>Localized string</returns>
		protected static string Localize(string StringToLocalize, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
		{
			// The escapeType and formatValues arguments are passed to the localizer unchanged.
			return Localization.Localize(StringToLocalize, escapeType, formatValues);
		}
	}
}
