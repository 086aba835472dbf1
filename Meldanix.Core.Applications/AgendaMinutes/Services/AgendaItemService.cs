/*
 * Loads agenda items with their virtual data, one id at a time, in the order given. Ids that
 * cannot be found are logged as warnings and skipped, so the result can be shorter than the input
 * list.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
using Meldanix.Logging;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public class AgendaItemService
    {
        private Session _session;

        /// <summary>
        /// Initializes a new instance of the <see cref="AgendaItemService"/> class.
        /// </summary>
        /// <param name="session">The agenda session.</param>
        public AgendaItemService(Session session)
        {
            _session = session;
        }

        public AgendaItemList GetAgendaItemsById(List<long> agendaItemIdList)
        {
            AgendaItemList agendaItemList = new AgendaItemList();

            // A null id list throws when enumerated. A duplicate id is looked up again and, if
            // found, added again.
            foreach (long agendaItemId in agendaItemIdList)
            {
                AgendaItem agendaItem;

                if (AgendaItem.TryGetItemWithVirtualDataById(_session, agendaItemId, out agendaItem))
                {
                    agendaItemList.Add(agendaItem);
                }
                else
                {
                    // Failures are only logged, and no exception reaches the caller.
                    DiagnosticsLogger.WriteWarning("Item could not be found with the requested id. Agenda Item ID " + agendaItemId);
                }
            }

            return agendaItemList;
        }
    }
}
