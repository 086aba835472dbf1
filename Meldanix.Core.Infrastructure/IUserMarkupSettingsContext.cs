using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Data access for per-user markup settings, keyed by markup type and user. The single-item
    /// lookup and the count take the same pair, so the count can show whether a row exists before
    /// choosing Insert or Update.
    /// </summary>
    public interface IUserMarkupSettingsContext
    {
        /// <summary>
        /// Gets the markup settings by identifier.
        /// </summary>
        /// <param name="userId">Unique identity of user.</param>
        IEnumerable<usermarkupsettings> GetMarkupSettings(long userId);
        /// <summary>
        /// Gets the markup settings by type and user
        /// </summary>
        /// <param name="imageMarkupType">Unique identifier of markup.</param>
        /// <param name="userId">Unique identity of user.</param>
        usermarkupsettings GetMarkupSettings(long imageMarkupType, long userId);
        /// <summary>
        /// Gets the count of the markup.
        /// </summary>
        /// <param name="markupType">Unique identifier of markup type.</param>
        /// <param name="userId">Unique identity of user.</param>
        long GetCountForUserAndMarkup(long markupType, long userId);
        /// <summary>
        /// Inserts the specified usermarkup settings.
        /// </summary>
        /// <param name="usermarkupsettings">The usermarkup settings.</param>
        bool Insert(usermarkupsettings usermarkupsettings);
        /// <summary>
        /// Updates the specified usermarkup settings.
        /// </summary>
        /// <param name="usermarkupsettings">The usermarkup settings.</param>
        long Update(usermarkupsettings usermarkupsettings);
    }
}
