/*
 * A typed list of AgendaOutline wrappers that adds nothing to DataObjectList except a public
 * parameterless constructor.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaOutlineList : DataObjectList<AgendaOutline>
    {
        #region Public Constructors

        public AgendaOutlineList()
        {
        }

        #endregion
    }
}
