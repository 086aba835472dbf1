/*
 * A typed list of AgendaSection wrappers that adds only a public parameterless constructor to
 * DataObjectList.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaSectionList : DataObjectList<AgendaSection>
    {
        #region Public Constructors

        public AgendaSectionList()
        {
        }

        #endregion
    }
}
