/*
 * A typed list of AgendaOutlineSection wrappers that adds only a public parameterless constructor
 * to DataObjectList.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaOutlineSectionList : DataObjectList<AgendaOutlineSection>
    {
        #region Public Constructors

        public AgendaOutlineSectionList()
        {
        }

        #endregion
    }
}
