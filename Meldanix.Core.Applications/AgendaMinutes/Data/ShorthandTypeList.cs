using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents a list of shorthand type objects
    /// </summary>
    public class ShorthandTypeList : DataObjectList<ShorthandType>
    {
        #region Public Static Methods

        /// <summary>
        /// This method gets the shorthand types.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <returns>A ShorthandTypeList</returns>
        public static ShorthandTypeList GetShorthandTypes(Session session)
        {
            // Returns the full set of shorthand entries from the data layer.
            DataAccess access = new DataAccess(session);
            return access.GetShorthandTypes();
        }

        /// <summary>
        /// This method updates the shorthand types.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="shorthandTypes">A list of shorthand types to update</param>
                public static void UpdateShorthandTypes(Session session, List<ShorthandType> shorthandTypes)
        {
            // The whole list is handed to the data layer in one call; the Deleted and Altered
            // markers on each entry tell it what to do with that entry.
            DataAccess access = new DataAccess(session);
            access.UpdateShorthandTypes(shorthandTypes);
        }

        #endregion
    }
}
