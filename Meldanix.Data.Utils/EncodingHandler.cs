using System.Globalization;
using System.Linq;
using System.Text;

namespace Meldanix.Data.Utils
{
    internal static class EncodingHandler
    {
        /// <summary>
        /// The flag is not synchronised. Concurrent first calls may each run the check, which at
        /// worst registers the provider more than once.
        /// </summary>
        private static bool _checkEncodingsOnce = false;

        /// <summary>
        /// Checks to see if the system's Default encoding is registered with the Encoding class. If it's not registered, it registers it
        /// </summary>
        internal static void RegisterEncoding()
        {
            if (!_checkEncodingsOnce)
            {
                // SingleOrDefault throws if two entries report the same code page. A null result
                // means the current culture's ANSI code page is unavailable, so the code-pages
                // provider is registered.
                var encodingInfo = Encoding.GetEncodings().SingleOrDefault(z => z.CodePage == CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
                if (encodingInfo?.GetEncoding() is null)
                {
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                }

                _checkEncodingsOnce = true;
            }
        }
    }
}
