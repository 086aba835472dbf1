/*
 * Base for non-page classes that gives derived types static access to the shared SOA, localization
 * and JSON singletons, plus a Localize shortcut that escapes for HTML by default.
 */
using System.Web.UI;
using System.Web;
using Meldanix.Unity;
using Meldanix.Types;
namespace Meldanix.Applications.Web
{
    public class MeldanixWebBase
    {
        #region Protected Properties

        protected static MeldanixWebUtility.SoaAccessor Soa { get { return MeldanixWebUtility.SoaAccessor.Instance; } }
        
        protected static MeldanixWebUtility.LocalizeStrings Localization { get { return MeldanixWebUtility.LocalizeStrings.Instance; } }

        protected static MeldanixWebUtility.JSON Json { get { return MeldanixWebUtility.JSON.Instance; } }

        protected static string Localize(string StringToLocalize, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
        {
            return Localization.Localize(StringToLocalize, escapeType, formatValues);
        }

        #endregion
    }
}
