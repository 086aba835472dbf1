using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.InterfaceServices.Services
{
    /// <summary>
    /// Service class for generating a title for an object based on a screen.
    /// </summary>
    public class ObjectTitleService
    {
        /// <summary>
        /// Gets an object's title based on a screen.
        /// </summary>
        /// <param name="wvObject"><see cref="IObject"/> instance.</param>
        /// <param name="screen"><see cref="IScreen"/> instance.</param>
        /// <returns>The title.</returns>
        public static string GetObjectTitle(IObject wvObject, IScreen screen)
        {
            // An object title falls back from the screen display name with its macros resolved, to
            // the object name, to the class display name.
            return _getObjectTitle(wvObject, screen);
        }

        /// <summary>
        /// Gets an object's title based on a screen.
        /// </summary>
        /// <param name="wvObject"><see cref="IObject"/> instance.</param>
        /// <param name="screen"><see cref="IScreen"/> instance.</param>
        /// <returns>The title.</returns>
        private static string _getObjectTitle(IObject wvObject, IScreen screen)
        {
            string title = string.Empty;

            // Only DisplayName is checked for emptiness, but the localized name is the one
            // resolved.
            if (screen != null && StringUtils.IsNotNullOrEmpty(screen.DisplayName))
            {
                var macroStringManager = ServiceProvider.GetRequiredService<IMacroStringManagerFactory>().CreateMacroStringManager(wvObject);
                // Masking is forced so that masked field values never show up unmasked in a title.
                macroStringManager.ForceMaskingToBeApplied = true;
                title = macroStringManager.ResolveMacros(screen.DisplayNameLocalized);
            }
            // A display name whose macros resolve to empty also falls through to the object name.
            if (string.IsNullOrEmpty(title))
            {
                title = wvObject.Name;
            }
            if (string.IsNullOrEmpty(title))
            {
                title = wvObject.Class.DisplayNameLocalized;
            }

            return title;
        }
    }
}
