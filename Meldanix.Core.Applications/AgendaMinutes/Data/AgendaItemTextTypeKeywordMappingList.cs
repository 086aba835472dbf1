/*
 * Typed list of AgendaItemTextTypeKeywordMapping objects that adds nothing beyond DataObjectList.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaItemTextTypeKeywordMappingList : Meldanix.Data.Legacy.DataObjectList<AgendaItemTextTypeKeywordMapping>
    {
        public AgendaItemTextTypeKeywordMappingList()
        {
        }
    }
}
