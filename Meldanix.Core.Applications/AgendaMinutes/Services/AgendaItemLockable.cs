using System;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    /// <summary>
    /// The lock on an agenda item while it is edited, keyed by the item's ID in its element.
    /// </summary>
    public class AgendaItemLockable : ILockable
    {
        private readonly AgendaItem _item;

        public AgendaItemLockable(Element agendaItem)
        {
            _item = new AgendaItem(agendaItem);
            LockTime = DateTime.Now;
        }

        public long LockKeyID
        {
            get { return _item.Id; }
        }

        public LockType LockType
        {
            get { return LockType.AgendaItem; }
        }

        /// <summary>When the lockable was made, which is when the lock is asked for.</summary>
        public DateTime LockTime { get; private set; }
    }
}
