/*
 * Exposes a static Version string: the mobile API version constant followed by a slash.
 */
using Meldanix.WebComponents;

namespace Meldanix.WorkView.Services.Core.Configuration
{
    public class Settings
    {

        public static string Version = string.Format("{0}/",ComponentStreamLoader.WORKVIEW_MOBILE_API_VERSION);


        public Settings()
        {
        }
    }


}
