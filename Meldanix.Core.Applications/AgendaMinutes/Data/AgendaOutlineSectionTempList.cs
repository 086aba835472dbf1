/*
 * A typed list of AgendaOutlineSectionTemp wrappers that adds only a public parameterless
 * constructor to DataObjectList.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaOutlineSectionTempList : DataObjectList<AgendaOutlineSectionTemp>
    {
        #region Public Constructors

        public AgendaOutlineSectionTempList()
        {
        }

        #endregion
    }
}
